/*
 * Makes the woman fall under gravity after a knock-down, playing the knock-down clip over a
 * 30-frame timeline until she reaches the ground and switches to Grounded. Hits received while she
 * falls can change the move properties and thrower id. SetCollisionCapabilities hands those to her
 * own collision clip, so a falling body can strike others. Enter resets the values for each fall
 * and bumps a counter that tags each fall's collision. Leaving this state depends on landing, not
 * on the timeline ending.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// A character enters this state if it has been knocked down from it's feet
    /// </summary>
    class WomanKnockDownState : WomanCharacterState
    {
        /// <summary>
        /// Frame indices into the knock-down collision clip: frame 0 is used when the carried
        /// properties include KnockDown, and frame 1 otherwise.
        /// </summary>
        const int DoNotKnockDown = 1;
        const int DoKnockDown = 0;

        FrameTimeline moveTimeline;
        public float thrownDir;
        /// <summary>
        /// Incremented on every Enter and untouched by Reset, so each fall passes a different move
        /// id with its collision clip.
        /// </summary>
        UInt16 individualMoveCounter;

        /// <summary>
        /// Updated by reference in HandleHitMessages and read each frame when the collision clip is
        /// chosen and tagged.
        /// </summary>
        MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
        int ifThrownThrowerID;
        /// <summary>
        /// Stays zero until the crumple sound plays, which limits that sound to once per fall.
        /// </summary>
        int playSoundOnlyOnce;
        public WomanKnockDownState()
            : base()
        {
            thrownDir = 0;
            moveTimeline = new FrameTimeline(30);
            individualMoveCounter = 0;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);

            knockDownPropertiesToTransferToPossibleFurtherCollisions =
                MiscMoveProperty.None;

            ifThrownThrowerID = 0;

            playSoundOnlyOnce = 0;
        }
        #region StateControl
        public override void Enter()
        {
            Reset();

            individualMoveCounter++;
            AudioManager.PlaySound(SoundNames.WomanHurtHeavy);
        }

        #endregion

        #region Update
        public override void Update()
        {
            HandleHitMessages();


            bool StopBecausWeHitGround = false;

            WomanCharacterController cc = GetCharacterController();
            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);

            SetCollisionCapabilities(cc, moveTimeline.PositionInPercentage0To1);


            #region "Gravity"
            Vector3 position = cc.axes.GetPosition();
            // The inherited globalHitVelocityVector loses GravityAcceleration in Y every frame and
            // is added to the position, so upward speed turns into a fall.
            globalHitVelocityVector -=
                new Vector3(0,
                    HitResponses.GravityAcceleration,
                    0);
            position += globalHitVelocityVector;
            if (position.Y < 0)
            {
                StopBecausWeHitGround = true;
                position.Y = 0;
            }

            // Plays the crumple sound once, on the first frame where she is below 0.4 and still
            // moving down.
            if (position.Y < 0.4f
                && globalHitVelocityVector.Y < 0
                && playSoundOnlyOnce == 0)
            {
                playSoundOnlyOnce++;
                AudioManager.PlaySound(SoundNames.Crumple);
            }

            cc.axes.SetPosition(ref position);
            if (StopBecausWeHitGround)
            {
                Vector3 axesPosAfter = cc.axes.GetPosition();
                cc.axes.SetPosition(axesPosAfter.X, 0, axesPosAfter.Z);
                RequestStateChange(WomanCharacterStates.Grounded);
            }
            #endregion

            moveTimeline.Update();
        }

        private void SetCollisionCapabilities(
            WomanCharacterController cc,
            float modelAnimPosition)
        {
            int currentFrame = DoNotKnockDown;

            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions, MiscMoveProperty.KnockDown))
            {
                currentFrame = DoKnockDown;
            }
            // For the first 30% of the animation she carries no collision clip, so the fall can't
            // strike anything yet; after that, the clip frame follows the KnockDown flag.
            if (modelAnimPosition < 0.3f)
            {
                cc.SetCurrentCollisionClip_ToNull();
            }
            else
            {
                cc.KnockDownCollisionClip.timeline.MoveToFrame(currentFrame);
                cc.SetCurrentCollisionClip(
                    individualMoveCounter,
                    knockDownPropertiesToTransferToPossibleFurtherCollisions,
                    ifThrownThrowerID,
                    cc.KnockDownCollisionClip);
            }
        }

        protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
        {
            // With the transfer flag, the hit's properties are kept unchanged. With the
            // no-further-offence flag, the flags listed below are stripped and MakeSureWeOveride
            // is added. Otherwise KDFlag_NoFurtherOffensiveCollisions is added.
            if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_TransferKnockDownAbility))
            {
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty;
            }
            else if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
            {
                MiscMoveProperty flagsWeCantKeep =
                            MiscMoveProperty.Attached_PlayerGrapple
                            | MiscMoveProperty.KnockDown
                            | MiscMoveProperty.Verge_SP_Dazed_Stars_knockUp
                             | MiscMoveProperty.Verge_SP_knockAway
                             | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions
                             | MiscMoveProperty.KDFlag_TransferKnockDownAbility
                             | MiscMoveProperty.HG_LightPunch
                             | MiscMoveProperty.HG_Kick
                             | MiscMoveProperty.HG_HeavyPunch
                             | MiscMoveProperty.HG_SiefHeavyPunch
                             | MiscMoveProperty.HG_HeadButt;

                knockDownPropertiesToTransferToPossibleFurtherCollisions = (EnumHelper.RemoveFlag(moveProperty, flagsWeCantKeep)) | MiscMoveProperty.MakeSureWeOveride;
            }
            else // if we don't want to keep it then it's one-hit-completely (i.e.no offences until you've been on the floor)
            {
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
            }
        }
        #endregion
        #region check exit conditions
        #endregion

        #region Receive messages
        private void HandleHitMessages()
        {
            // Both knock-back amounts are 0, so hits taken while falling don't push her further;
            // they only update the carried properties and thrower id through the ref arguments.
            const int maximumAmountToKnockBack = 0;
            const int minimumAmountToKnockBack = 0;

            UPHandleHitPriority handleHitPriority =
                UniversalHandleHitMessages(
                minimumAmountToKnockBack,
                1.0f,
                maximumAmountToKnockBack,
                1.0f,
                true, false,
                ref knockDownPropertiesToTransferToPossibleFurtherCollisions,
                true,
                ref ifThrownThrowerID);

        }
        #endregion




    }
}
