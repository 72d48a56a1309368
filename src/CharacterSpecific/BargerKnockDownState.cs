/*
 * Runs an airborne knock-down. Each Update handles hits, places KnockDownClip by a 30-step
 * timeline and sets the falling body's collision clip. It then moves the character by the
 * inherited globalHitVelocityVector while gravity pulls it down. Reaching the ground ends the fall
 * and requests Grounded. Hits received while falling can rewrite the knock-down properties and the
 * thrower ID that the body's collision clip then carries.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    class BargerKnockDownState : BargerCharacterState
    {
        /// <summary>
        /// These are frame indexes into KnockDownCollisionClip, picked in SetCollisionCapabilities,
        /// not true or false values.
        /// </summary>
        const int DoNotKnockDown = 1;
        const int DoKnockDown = 0;

        FrameTimeline moveTimeline;
        public float thrownDir;
        /// <summary>
        /// As a UInt16 it wraps from 65535 back to 0 under C#'s default unchecked arithmetic.
        /// </summary>
        UInt16 individualMoveCounter; // used to distinquish between moves in separate animation. Campare to player individual to detect move change (if we blend animations, we'll jump back to player 1 when a player 2 occurs, unless we store and test (make different) the two moves

        MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
        /// <summary>
        /// Filled by hit handling through a ref argument and passed on together with the collision
        /// clip.
        /// </summary>
        int ifThrownThrowerID;
        int playSoundOnlyOnce;

        public BargerKnockDownState()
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
            // Bumped after Reset, so the value survives re-entry and only grows.
            individualMoveCounter++;
            if (IsCharactersNamed(CharacterNames.ScareD))
            {
                AudioManager.PlaySound(SoundNames.Hurt04Karate);
            }
            else
            {
                AudioManager.PlaySound(SoundNames.Hurt01m);
            }
        }

        public override void Update()
        {
            HandleHitMessages();

            bool isFinished = false;

            BargerCharacterController cc = GetCharacterController();

            cc.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);

            SetCollisionCapabilities(cc, moveTimeline.PositionInPercentage0To1);

            // PHYSICS
            Vector3 currPosition = cc.axes.GetPosition();
            // The velocity is inherited and Reset does not touch it, so whatever was set before
            // entry carries in; with gravity g per update, an upward speed of 5g reaches its peak
            // after five updates.
            globalHitVelocityVector -= new Vector3(0.0f, HitResponses.GravityAcceleration, 0.0f);
            currPosition += globalHitVelocityVector;

            if (currPosition.Y < 0.0f)
            {
                // Dropping below zero ends the fall this frame, and Y is clamped so the body rests
                // at ground height.
                isFinished = true;
                currPosition.Y = 0.0f;
            }

            // The crumple sound plays once per entry, when the body is within 0.4 of the ground
            // and still moving down.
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
                RequestStateChange(BargerCharacterStates.Grounded);
            }

            // The timeline steps last, so this frame used the position from before the step.
            moveTimeline.Update();
        }

        private void SetCollisionCapabilities(BargerCharacterController cc, float modelAnimPosition)
        {
            int KnockDownClipFrameNumber = DoNotKnockDown;

            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions, MiscMoveProperty.KnockDown))
            {
                KnockDownClipFrameNumber = DoKnockDown;
            }

            // Before 40% of the timeline, about 12 of the 30 steps, the body has no collision clip
            // at all.
            const float activeLowerLimit = 0.4f;
            if (modelAnimPosition < activeLowerLimit)
            {
                cc.SetCurrentCollisionClip_ToNull();
                return;
            }

            cc.KnockDownCollisionClip.timeline.MoveToFrame(KnockDownClipFrameNumber);
            // Frame 0 is chosen only when the stored properties carry KnockDown; the counter and
            // the thrower ID are passed alongside it.
            cc.SetCurrentCollisionClip(individualMoveCounter, knockDownPropertiesToTransferToPossibleFurtherCollisions, ifThrownThrowerID, (cc.KnockDownCollisionClip));
        }

        protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
        {
            // There are three cases. With TransferKnockDownAbility, the value is stored unchanged.
            // Otherwise, with NoFurtherOffensiveCollisions, it is stored without
            // TransferKnockDownAbility and with MakeSureWeOveride added. Otherwise,
            // NoFurtherOffensiveCollisions is added, so KnockDown alone becomes KnockDown plus
            // that flag.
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

            // Hit handling runs first in Update, and the ref arguments let it rewrite the
            // properties and thrower ID that SetCollisionCapabilities then reads in the same
            // frame.
            hp = UniversalHandleHitMessages(0,  // these parameters not used in state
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
