/*
 * Leroy's state while held in a grab. Each frame it handles hits first, then reads the grab
 * coupling's message. A throw, or a knockdown headbutt, goes to the shared throw handler with
 * KnockDown as the landing state. A plain headbutt starts a 10-frame recoil on the knock-back
 * clip. If the coupling ends without a toss, he leaves for KnockedDead or WalkAndStance depending
 * on energy. Outside a recoil the knock-back clip plays at half speed, and the collision clip is
 * held at frame 0 of the walk clip.
 */
#define release

using Microsoft.Xna.Framework;

using EddsXNAPatternsV2;


namespace SkinningSample
{
    class LeroyGrabbedState : LeroyCharacterState
    {
        /// <summary>
        /// moveTimeline counts 60 frames from each Enter. headbuttBackTimeline paces the 10-frame
        /// recoil and holds once it passes its end.
        /// </summary>
        private FrameTimeline moveTimeline;
        private FrameTimeline headbuttBackTimeline;
        private bool hitByHeadbutt;

        public LeroyGrabbedState()
        {
            moveTimeline = new FrameTimeline(60);
            headbuttBackTimeline = new FrameTimeline(10, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);

            Reset();
        }


        #region Standard FSM functions

        /// <summary>
        /// Leaves headbuttBackTimeline alone; that timeline is reset each time a headbutt arrives.
        /// </summary>
        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            hitByHeadbutt = false;
        }

        /// <summary>
        /// Stop followed by Play restarts the knock-back clip for each new grab.
        /// </summary>
        public override void Enter()
        {
            Reset();

            LeroyCharacterController cont = GetLeroyCharacterController();

            cont.KnockBackClip.timeline.Stop();
            cont.KnockBackClip.timeline.Play();
        }

        public override void Exit()
        {
            LeroyCharacterController cont = GetLeroyCharacterController();
        }


        public override void Update()
        {
            // The headbutt flag is a field, so the recoil plays on until its timeline ends.
            bool tossPlayer = false;

            LeroyCharacterController cont = GetLeroyCharacterController();
            Collision.GrabCouplingMessage girlMesssage = cont.grabCoupling.GetMessage();

            #region Hit - back only for now

            // Hits are handled after the coupling message has been read but before the release
            // check. A hit that leaves him dead decouples, and the release check sees that in this
            // same frame.
            HandleHitMessages();

            #endregion 

            if (girlMesssage == Collision.GrabCouplingMessage.Thrown)
            {
                // Both throw kinds pass the coupling, whether it was a headbutt, the move id and
                // the knock-down state (where the throw lands him) to the shared handler.
                UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(cont.grabCoupling,
                    false, GlobalIdentifiers.MoveIDs.Ian_Throw, (int)LeroyCharacterStates.KnockDown);

                // tossPlayer keeps the release check below from also requesting a state after a
                // throw.
                tossPlayer = true;
            }
            else if (girlMesssage == Collision.GrabCouplingMessage.HeadButtNormal)
            {
                // A plain headbutt only restarts the recoil; the grab continues.
                hitByHeadbutt = true;
                headbuttBackTimeline.Reset(FrameTimelineState.Playing);
            }
            else if (girlMesssage == Collision.GrabCouplingMessage.HeadbuttKnockdown)
            {
                UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(cont.grabCoupling,
                    true, GlobalIdentifiers.MoveIDs.Ian_HeadbuttThrow, (int)LeroyCharacterStates.KnockDown);

                hitByHeadbutt = true;
                tossPlayer = true;

                // A knockdown headbutt both throws and plays the recoil.
                headbuttBackTimeline.Reset(FrameTimelineState.Playing);
            }

            
            // Released without being thrown: go to KnockedDead if energy is gone, otherwise back to
            // walking.
            if (!tossPlayer && !cont.grabCoupling.IsCoupled)
            {
                if (Energy_IsDead() == true)
                {
                    RequestStateChange((int)LeroyCharacterStates.KnockedDead);    //This erased the message                
                }
                else
                {
                    RequestStateChange((int)LeroyCharacterStates.WalkAndStance);    //This erased the message                
                }
            }


            if (hitByHeadbutt)
            {
                // Mapping 0..1 onto 0..1 leaves the recoil's progress as it is, so it drives the
                // clip position directly.
                float knockbackPercent = headbuttBackTimeline.PositionInPercentage0To1;
                knockbackPercent = GeneralMathsHelpers.MapTo(0, 1,  0, 1, knockbackPercent);

                cont.KnockBackClip.timeline.MoveToPosition(knockbackPercent);
                cont.animModelController.BlendAnimClipsOverwrite(cont.KnockBackClip);

                // The timeline advances after the pose is set, so the first recoil frame shows the
                // clip at its start.
                headbuttBackTimeline.Update();

                if (headbuttBackTimeline.IsAtEnd())
                {
                    hitByHeadbutt = false;
                }
            }
            else
            {
                // Outside a recoil the clip advances at half the normal per-frame rate.
                float scale = 0.5f;

                cont.KnockBackClip.timeline.Update(scale);
                cont.animModelController.BlendAnimClipsOverwrite(cont.KnockBackClip);
            }

            #region Update Collision Clip / repair of the acion....

            // Pinning the walk collision clip to frame 0 each frame gives the grabbed body one
            // fixed collision shape.
            cont.WalkCollisionClip.timeline.MoveToFrame(0);

            cont.SetCurrentCollisionClip(cont.WalkCollisionClip);

            #endregion

            moveTimeline.Update();
        }

        #endregion


        #region Script Functions
        /// <summary>
        /// Only the dead-after-hit-back result acts: it breaks the grab, so the release check in
        /// Update sends him to KnockedDead when energy is gone.
        /// </summary>
        private void HandleHitMessages()
        {
            UPHandleHitPriority g = this.UniversalHandleHitMessages(0, 1f, 0, 1f, true, false);

            if (g == UPHandleHitPriority.HitBack)
            {
                return;
            }

            if (g == UPHandleHitPriority.HitBackDead)
            {
                LeroyCharacterController cont = GetLeroyCharacterController();

                cont.grabCoupling.DeCouple();
                return;
            }
        }
        #endregion 
    }
}
