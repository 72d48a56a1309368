/*
 * Knocks the test dummy down with a fixed launch. Enter resets the fall values, plays a hurt sound
 * and launches the dummy in a fixed elevated direction at speed 10.5. It also turns the dummy to
 * face the hit and removes 600 energy. Each update handles hits, plays the knock-down clip, keeps
 * a knock-down collision clip active and applies gravity. The height is tracked in its own field
 * until it drops below zero and the state requests Grounded. Hits taken while falling can change
 * the properties and thrower id carried by the collision clip.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample
{
    /// <summary>
    /// A character enters this state if it has been knocked down from it's feet
    /// </summary>
    class TestDummyTestKnockDownAmountsClipState : TestDummyState
    {
        /// <summary>
        /// Frame indices into the knock-down collision clip: 0 when the carried properties include
        /// KnockDown, 1 otherwise.
        /// </summary>
        const int DoNotKnockDown = 1;
        const int DoKnockDown = 0;

        FrameTimeline moveTimeline;
        bool isAirborn;
        /// <summary>
        /// Bumped on every Enter and never reset by Reset, which gives each fall its own id for the
        /// collision clip.
        /// </summary>
        UInt16 individualMoveCounter;

        MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
        int ifThrownThrowerID;

        int playSoundOnlyOnce;
        /// <summary>
        /// Height above the ground, built up from the velocity's Y steps since Enter; it replaces
        /// the position's Y each frame.
        /// </summary>
        float heightInAir;

        public TestDummyTestKnockDownAmountsClipState()
            : base()
        {
            moveTimeline = new FrameTimeline(30);
            individualMoveCounter = 0;
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            isAirborn = false;
            knockDownPropertiesToTransferToPossibleFurtherCollisions =
                MiscMoveProperty.None;

            ifThrownThrowerID = 0;

            playSoundOnlyOnce = 0;
            heightInAir = 0;
        }

        #region Enter state
        public override void Enter()
        {
            Reset();

            individualMoveCounter++;
            AudioManager.PlaySound(SoundNames.IanHurtHeavy);

            Vector3 hitDirection = HitResponses.HitVector_Light();
            // The light hit vector is replaced by the helper's result for 70, then normalised, and
            // its X and Z are swapped before it is used as the launch direction.
            hitDirection = MiscHelpers.HitForwardElevationHelper(70);
            hitDirection.Normalize();
            float sw = hitDirection.X;
            hitDirection.X = hitDirection.Z;
            hitDirection.Z = sw;
            float hitSpeed = 10.5f;
            SetVelocityVector(hitDirection, hitSpeed);
            this.TurnToFaceHitDirection();
            heightInAir = 0;
            Energy_ReduceEnergy(600);
        }
        #endregion

        #region Exit state
        public override void Exit()
        {
            TestDummyCharacterController cc = GetTestDummyCharacterController();
        }
        #endregion

        #region Update
        public override void Update()
        {
            HandleHitMessages();


            bool StopBecausWeHitGround = false;

            TestDummyCharacterController cc = GetTestDummyCharacterController();
            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);

            SetCollisionCapabilities(cc);


            #region "Gravity"
            Vector3 position = cc.axes.GetPosition();
            // Gravity lowers the velocity's Y by GravityAcceleration every frame; the full
            // velocity moves X and Z, while Y is tracked through heightInAir.
            globalHitVelocityVector -=
                new Vector3(0,
                    HitResponses.GravityAcceleration,
                    0);

            position += globalHitVelocityVector;

            heightInAir += globalHitVelocityVector.Y;
            if (!isAirborn)
            {
                isAirborn = true;
            }
            // Landing is when the accumulated height goes below 0; the height is clamped to 0, and
            // the Grounded request follows after the position is written.
            if (heightInAir < 0)
            {
                StopBecausWeHitGround = true;
                heightInAir = 0;
            }

            // Plays the crumple sound once per fall, on the first frame below 0.4 while the dummy
            // is still descending.
            if (heightInAir < 0.4f
                && globalHitVelocityVector.Y < 0
                && playSoundOnlyOnce == 0)
            {
                playSoundOnlyOnce++;
                AudioManager.PlaySound(SoundNames.Crumple);
            }

            CalculateKnockDownCentreOfGravityOffset(moveTimeline.PositionInPercentage0To1);
            CalculateKnockDownCentreOfGravityOffset(moveTimeline.PositionInPercentage0To1 + 0.01f);

            // The Y read from the controller is overwritten, so the height is measured from 0
            // wherever the dummy stood when it entered.
            position.Y = heightInAir;
            cc.axes.SetPosition(ref position);
            if (StopBecausWeHitGround)
            {
                Vector3 axesPosAfter = cc.axes.GetPosition();
                cc.axes.SetPosition(axesPosAfter.X, 0, axesPosAfter.Z);
                RequestStateChange(TestDummyCharacterStates.Grounded);
            }
            #endregion

            moveTimeline.Update();



        }

        private float CalculateKnockDownCentreOfGravityOffset(float t_anim)
        {
            float offset = 0;

            offset = -GeneralMathsHelpers.Curve_Bell(t_anim) * 0.5f;
            return offset;
        }

        private void SetCollisionCapabilities(
            TestDummyCharacterController cc)
        {
            // The collision clip is set on every update of the fall, with its frame chosen by the
            // KnockDown flag and tagged with the fall's id, properties and thrower id.
            int currentFrame = DoNotKnockDown;

            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions, MiscMoveProperty.KnockDown))
            {
                currentFrame = DoKnockDown;
            }
            cc.KnockDownCollisionClip.timeline.MoveToFrame(currentFrame);
            cc.SetCurrentCollisionClip(
                    individualMoveCounter,
                    knockDownPropertiesToTransferToPossibleFurtherCollisions,
                ifThrownThrowerID,
                cc.KnockDownCollisionClip);
        }

        protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
        {
            // Three cases: with the transfer flag, the properties are kept as they are; with the
            // no-further-offence flag, the listed flags are removed and MakeSureWeOveride is
            // added; otherwise KDFlag_NoFurtherOffensiveCollisions is added.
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
            // Zero knock-back amounts mean hits taken while falling don't move the dummy; they
            // only update the carried properties and thrower id through the ref arguments.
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
