namespace SkinningSample.CharacterSpecific
{
	/// <summary>
	/// A 20-frame knockback. A further knockback restarts it, a knockdown or clash interrupts it,
	/// and death moves to KnockedDead.
	/// </summary>
	class FireAndIceKnockBackState : FireAndIceCharacterState
	{
		private FrameTimeline moveTimeline;
		
		// ------------------------------------------------
		// Constructor
		// ------------------------------------------------
        public FireAndIceKnockBackState()
        {
			int framesInMove = 20;
			this.moveTimeline = new FrameTimeline(framesInMove);
            this.Reset();
        }
        
        // ------------------------------------------------
        // CMoveState: Virtual Functions
        // ------------------------------------------------

		private void Reset()
		{
			this.moveTimeline.Reset(FrameTimelineState.Playing);
		}

		public override void Enter()
        {
			this.Reset();
        }

        public override void Update()
        {

			this.HandleHitMessages();

			FireAndIceCharacterController CC = base.GetCharacterController();
			// Pose is driven from the state's own timeline percentage, not by letting the clip
			// play.
			CC.KnockBackClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
			CC.animModelController.BlendAnimClipsOverwrite(CC.KnockBackClip);

            this.moveTimeline.Update();
        }

		/// <summary>
		/// Copy and paste this CheckTransition into every inheriting state class
		/// </summary>
		public override void CheckTransition()
		{
			// ------------------------------------------------
			// Exit Conditions
			// ------------------------------------------------
			bool isMoveFinished = this.moveTimeline.IsAtEnd();

			// --------------------
			if (isMoveFinished)
			{
				this.RequestStateChange(FireAndIceCharacterStates.WalkAndStance);
			}
		}
		
		// ------------------------------------------------
		// Internal Functions
		// ------------------------------------------------
		private void HandleHitMessages()
		{
			//
			// Note the bool returned is whether or not to handle the HitBack at this point,
			// or whether the calling base class should handle the hitmessages via HandleHitMessages()
			//
			if (this.FI_UniversalCollisionMessagesDispatcher_KnockDownOnly(FireAndIceCharacterStates.KnockDown))
			{
			}
			else
			{
				UPHandleHitPriority hitPriority = this.FireAndIce_HandleHitMessages(
					0, (float)1.0f,
					0, (float)1.0f,
					true, false );

				if (hitPriority == UPHandleHitPriority.HitBack)
				{
					// A new knockback during the stagger restarts the 20 frames from the
					// beginning.
					this.moveTimeline.Reset(FrameTimelineState.Playing);
				}
				else if (hitPriority == UPHandleHitPriority.HitBackDead)
				{
					this.RequestStateChange(FireAndIceCharacterStates.KnockedDead);
				}
			}
		}

	}
}
