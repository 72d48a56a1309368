/*
 * Get-up state: it plays the get-up clip along a 25-frame timeline while the character carries no
 * collision clip, and requests WalkAndStance once the timeline reaches its end.
 */
namespace SkinningSample.CharacterSpecific
{
	class FireAndIceGetUpState : FireAndIceCharacterState
	{
		private FrameTimeline moveTimeline;
		
		// ------------------------------------------------
		// Constructor
		// ------------------------------------------------
        public FireAndIceGetUpState()
        {
			int framesInMove = 25;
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
			// Hits queued before entering are cleared so they do not act on the rising character.
			this.ClearLastHitsQueue();
        }

        public override void Update()
        {
			// -----------------------------------
			//	Local Variables
			// -----------------------------------
			FireAndIceCharacterController ourCharacterController		= base.GetCharacterController();

			// -----------------------------------
			//	Model Animation
			// -----------------------------------
			ourCharacterController.GetUpClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
			ourCharacterController.animModelController.BlendAnimClipsOverwrite(ourCharacterController.GetUpClip);
			ourCharacterController.SetCurrentCollisionClip_ToNull();

			// The transition is checked before moveTimeline.Update. IsAtEnd therefore sees the
			// timeline as it stood before this frame's advance, and this state calls its own check
			// from Update rather than overriding CheckTransition.
			this.CheckForTransitionConditions();

			// ----------------------------------
			// Update our model and our input variables.
			// ----------------------------------
			this.moveTimeline.Update();
        }


		/// <summary>
		/// Copy and paste this CheckTransition into every inheriting state class
		/// </summary>
		public void CheckForTransitionConditions()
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
	}
}
