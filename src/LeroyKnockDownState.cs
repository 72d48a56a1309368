/*
 * Drives Leroy's knock-down each frame in a fixed order: handle hits, place KnockDownClip from a
 * 30-step timeline, choose the body's collision clip, then integrate the flight. Hit handling can
 * rewrite the stored knock-down properties and the thrower ID before they are passed on with the
 * collision clip. Enter plays one hurt sound and advances a per-entry counter; touching the ground
 * clamps Y to zero and requests Grounded.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Collision;

namespace SkinningSample
{
    /// <summary>
    /// Knock-down reaction: the character flies under gravity along globalHitVelocityVector until
    /// it reaches the ground, then hands over to Grounded.
    /// </summary>
    class LeroyKnockDownState : LeroyCharacterState
    {
        /// <summary>
        /// Frame indexes into KnockDownCollisionClip, chosen in SetCollisionCapabilities: 0 when
        /// the stored properties carry KnockDown, 1 otherwise.
        /// </summary>
        const int DoNotKnockDown = 1;
        const int DoKnockDown = 0;

        FrameTimeline moveTimeline;
        public float thrownDir;
        /// <summary>
        /// As a UInt16 it wraps from 65535 to 0 under C#'s default unchecked arithmetic.
        /// </summary>
        UInt16 individualMoveCounter; // used to distinquish between moves in separate animation. Campare to player individual to detect move change (if we blend animations, we'll jump back to player 1 when a player 2 occurs, unless we store and test (make different) the two moves

        MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
        /// <summary>
        /// Written by hit handling through a ref argument and reset to 0 on each entry.
        /// </summary>
        int ifThrownThrowerID;
        int playSoundOnlyOnce;

        public LeroyKnockDownState()
        {
            thrownDir = 0;

            moveTimeline = new FrameTimeline(30);
            individualMoveCounter = 0;

            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            knockDownPropertiesToTransferToPossibleFurtherCollisions = MiscMoveProperty.None;
            ifThrownThrowerID = 0;
            playSoundOnlyOnce = 0;
        }

        public override void Enter()
        {
            Reset();
            // Incremented after Reset, so it keeps growing across entries rather than restarting.
            individualMoveCounter++;
            AudioManager.PlaySound(SoundNames.BadguyHurtHeavy);
        }

        public override void Exit()
        {
            LeroyCharacterController cc = GetLeroyCharacterController();
        }

        public override void Update()
        {
            HandleHitMessages();

            bool isFinished = false;

            LeroyCharacterController cc = GetLeroyCharacterController();

            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);

            SetCollisionCapabilities(cc, moveTimeline.PositionInPercentage0To1);

            // PHYSICS
            Vector3 currPosition = cc.axes.GetPosition();
            // globalHitVelocityVector is inherited and Reset leaves it alone, so the velocity from
            // before entry is used; subtracting gravity g each update means an upward speed of 5g
            // peaks after five updates.
            globalHitVelocityVector -= new Vector3(0.0f, HitResponses.GravityAcceleration, 0.0f);
            currPosition += globalHitVelocityVector;

            if (currPosition.Y < 0.0f)
            {
                // The first frame below zero ends the fall, with Y clamped to ground height.
                isFinished = true;
                currPosition.Y = 0.0f;
            }

            // Plays once per entry: the counter must still be 0, and the body must be within 0.4
            // of the ground and moving down.
            if (currPosition.Y < 0.4f && globalHitVelocityVector.Y < 0.0f && playSoundOnlyOnce == 0)
            {
                playSoundOnlyOnce++;
                AudioManager.PlaySound(SoundNames.Crumple);
            }

            cc.axes.SetPosition(ref currPosition);

            if (isFinished)
            {
                Vector3 p = cc.axes.GetPosition();
                cc.axes.SetPosition(p.X, 0.0f, p.Z);
                // RequestStateChange here takes the state as an int.
                RequestStateChange((int)LeroyCharacterStates.Grounded);
            }

            // The timeline steps last, so this frame used the position from before the step.
            moveTimeline.Update();
        }

        private void SetCollisionCapabilities(LeroyCharacterController cc, float modelAnimPosition)
        {
            int KnockDownClipFrameNumber = DoNotKnockDown;

            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions, MiscMoveProperty.KnockDown))
            {
                KnockDownClipFrameNumber = DoKnockDown;
            }

            // This is lower than the 0.4 used for Barger: collision switches on after 30% of the
            // timeline, about 9 of the 30 steps.
            const float activeLowerLimit = 0.3f;
            if (modelAnimPosition < activeLowerLimit)
            {
                cc.SetCurrentCollisionClip_ToNull();
                return;
            }

            cc.KnockDownCollisionClip.timeline.MoveToFrame(KnockDownClipFrameNumber);
            // The counter, the property flags and the thrower ID are passed together with the
            // chosen frame.
            cc.SetCurrentCollisionClip(individualMoveCounter, knockDownPropertiesToTransferToPossibleFurtherCollisions, ifThrownThrowerID, (cc.KnockDownCollisionClip));
        }

        protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
        {
            // With TransferKnockDownAbility, the value is kept as given. With
            // NoFurtherOffensiveCollisions instead, TransferKnockDownAbility is stripped and
            // MakeSureWeOveride is added. With neither, NoFurtherOffensiveCollisions is added, so
            // KnockDown alone becomes KnockDown plus that flag.
            if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_TransferKnockDownAbility))
            {
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty;

            }
            else if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
            {
                const MiscMoveProperty propertiesWeDoNotWantToCheck = MiscMoveProperty.KDFlag_TransferKnockDownAbility;
                knockDownPropertiesToTransferToPossibleFurtherCollisions = EnumHelper.RemoveFlag(moveProperty, propertiesWeDoNotWantToCheck);
                knockDownPropertiesToTransferToPossibleFurtherCollisions |= MiscMoveProperty.MakeSureWeOveride;
            }
            else
            {
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
            }

        }

        // =================================================================================================
        // UTILITY FUNCTIONS
        // =================================================================================================

        void HandleHitMessages()
        {
            UPHandleHitPriority hp;

            // Runs before SetCollisionCapabilities in Update, so changes made through the ref
            // arguments apply to this frame's collision clip.
            hp = UniversalHandleHitMessages(0,
                                            1.0f,
                                            0,
                                            1.0f,
                                            true,
                                            false,
                                            ref knockDownPropertiesToTransferToPossibleFurtherCollisions,
                                            true,
                                            ref ifThrownThrowerID
                                            );
        }

    }
}
