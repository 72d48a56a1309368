using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// Airborne knocked-down state: falls under gravity, can itself strike others once the
    /// animation is past 40%, and hands over to Grounded on touching the floor.
    /// </summary>
    class ThrowerKnockDownState : ThrowerCharacterState
    {
        // Constants
        private const int DoNotKnockDown = 1;
        /// <summary>
        /// Frame indices into KnockDownCollisionClip: frame 0 carries the knock-down hit, frame 1
        /// does not.
        /// </summary>
        private const int DoKnockDown = 0;

        // Fields
        private FrameTimeline moveTimeline;      
        public float thrownDir;
        /// <summary>
        /// Incremented on every Enter, so each separate knock-down gets a new move ID while all
        /// frames of one fall share it; a ushort wraps to 0 after 65535.
        /// </summary>
        ushort individualMoveCounter;

        // instead of just using the last hit "info" to get props, i edi something
        // that passes it along to many hits, so that a cascade can occour and isntance effects only.. bleh, its hard
        private MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
        private int ifThrownThrowerID;
        private int playSoundOnlyOnce;

        public ThrowerKnockDownState()
        {
            thrownDir = 0;
            moveTimeline = new FrameTimeline(30);
			individualMoveCounter = 0;
            // Reset leaves individualMoveCounter alone so the ID keeps climbing across entries.
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            knockDownPropertiesToTransferToPossibleFurtherCollisions = MiscMoveProperty.None;
            ifThrownThrowerID = 0;
            playSoundOnlyOnce = 0;
        }

        public override void Enter()
        {
            Reset();
            // Henceforth, this will be our individual move's ID. This means, that multiple hits, 
            // but all the same move will only cause 1 collision, BUT, that the same move at different
            // times from THE SAME source will cause multiple collisions, because the individual move 
            // number will be different.
            individualMoveCounter ++;

            // Plays once per entry because Enter runs once per knock-down.
            AudioManager.PlaySound(SoundNames.Hurt03Military);
        }

        public override void Update()
        {
            // Hits are handled before movement so any property or thrower ID taken from this
            // frame's hits is used by SetCollisionCapabilities below.
            HandleHitMessages();

            bool changingToGroundedState = false;

            ThrowerCharacterController throwerController = GetCharacterController();
            throwerController.KnockDownClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            throwerController.animModelController.BlendAnimClipsOverwrite(throwerController.KnockDownClip);
            SetCollisionCapabilities(throwerController, moveTimeline.PositionInPercentage0To1);

            // UPDTE POSITION
            Vector3 m_Pos = throwerController.axes.GetPosition();
            // Velocity is per frame, so gravity is taken off once per Update before the position
            // step.
            globalHitVelocityVector -= new Vector3(0, HitResponses.GravityAcceleration, 0);
            m_Pos += globalHitVelocityVector;

            // Clamping Y here stops the body going below the floor for the one frame before the
            // state change.
            if (m_Pos.Y < 0)
            {
                changingToGroundedState = true;
                m_Pos.Y = 0;
            }

            // THUD DOWN ON FLOORING TIME
            if (m_Pos.Y < 0.4f &&
                globalHitVelocityVector.Y < 0 &&
                playSoundOnlyOnce == 0)
            {
                // The counter is only reset on Enter, so the crumple sound plays at most once per
                // fall, when moving down below 0.4.
                playSoundOnlyOnce++;
                AudioManager.PlaySound(SoundNames.Crumple);
            }

            // Set Pos
            throwerController.axes.SetPosition(ref m_Pos);

            // Y is forced to 0 a second time to be sure the character lands exactly on the floor
            // before Grounded takes over.
            if (changingToGroundedState)
            {
                Vector3 get_position_local = throwerController.axes.GetPosition();
                throwerController.axes.SetPosition(
                    get_position_local.X,
                    0,
                    get_position_local.Z);
                // On Hit Floor... but different if the person drops themselves..
                RequestStateChange(ThrowerCharacterStates.Grounded);
            }

            moveTimeline.Update();
        }


        /// <summary>
        /// Before 40% of the animation the falling body has no collision; after that it uses the
        /// knock-down clip with the frame picked from the carried properties.
        /// </summary>
        private void SetCollisionCapabilities(ThrowerCharacterController cc, float modelAnimPosition)
        {
            // frame number
            int frame = DoNotKnockDown;
            // set the collision timeline to clip in the correct position for animation
            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions,
                                     MiscMoveProperty.KnockDown))
            {
                frame = DoKnockDown;
            }

            if (modelAnimPosition < 0.4f)
            {
                cc.SetCurrentCollisionClip_ToNull();
            }
            else
            {
                cc.KnockDownCollisionClip.timeline.MoveToFrame(frame);
                cc.SetCurrentCollisionClip(
                    individualMoveCounter,
                    knockDownPropertiesToTransferToPossibleFurtherCollisions,
                    ifThrownThrowerID,
                    cc.KnockDownCollisionClip);
            }
        }

        /// <summary>
        /// With TransferKnockDownAbility the properties pass on unchanged; if they already had
        /// NoFurtherOffensiveCollisions the ignore flags are removed and MakeSureWeOveride added;
        /// otherwise NoFurtherOffensiveCollisions is added so the cascade stops after one more hit.
        /// </summary>
        protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
        {
            if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_TransferKnockDownAbility))
            {
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty;
            }
            else
            {
                if (EnumHelper.IsFlagSet(moveProperty, MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
                {
                    // the ignore flag..
                    MiscMoveProperty shuff = (
                        MiscMoveProperty.KDFlag_NoPropertiesButThisOne |
                        MiscMoveProperty.KDFlag_IgnoreWeakness);
                    knockDownPropertiesToTransferToPossibleFurtherCollisions = 
                        EnumHelper.RemoveFlag(moveProperty, shuff) | MiscMoveProperty.MakeSureWeOveride;
                }
                else
                {
                    knockDownPropertiesToTransferToPossibleFurtherCollisions = 
                        moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
                }
            }
        }

        private void HandleHitMessages()
        {
            // The properties and thrower ID are passed by ref so a new hit can replace what this
            // body passes on.
            UPHandleHitPriority result = UniversalHandleHitMessages(
                0, 1f, 0, 1f, 
                allowDamage: true, 
                processKnockDownAsKnockBack: false,
                changeMoveProperties: ref knockDownPropertiesToTransferToPossibleFurtherCollisions,
                allowChangeMoveProperties: true,
                if_Thrown_ThrowerID: ref ifThrownThrowerID);
        }
    }
}
