using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
	/// <summary>
	/// Lying on the floor for 30 frames. Living characters then get up, while dead ones drop items
	/// and are marked for removal once.
	/// </summary>
	class FireAndIceGroundedState : FireAndIceCharacterState
	{
		private FrameTimeline moveTimeline;
		/// <summary>
		/// Guards against repeated removal, because CheckTransition keeps running at the timeline
		/// end while dead.
		/// </summary>
		private bool hack_just_died;
		
		// ------------------------------------------------
		// Constructor
		// ------------------------------------------------
        public FireAndIceGroundedState()
        {
			int framesInMove = 30;
			this.moveTimeline = new FrameTimeline(framesInMove);
            this.Reset();
        }
        
        // ------------------------------------------------
        // CMoveState: Virtual Functions
        // ------------------------------------------------

		private void Reset()
		{
			this.moveTimeline.Reset(FrameTimelineState.Playing);
			this.hack_just_died = false;
		}

		public override void Enter()
        {
			this.Reset();

			// Play crumple noise if dead
			if (this.Energy_IsDead())
            {
                AudioManager.PlaySound(SoundNames.FireAndIceKnockDie);
            }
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
			ourCharacterController.KnockDownClip.timeline.MoveToPosition( this.CrumpleAnim() );
			ourCharacterController.animModelController.BlendAnimClipsOverwrite(ourCharacterController.KnockDownClip);
			ourCharacterController.SetCurrentCollisionClip_ToNull();

            this.moveTimeline.Update();
        }

        /// <summary>
        /// Controls the position of the animation, rather than running through it normally.
        /// </summary>
        private float CrumpleAnim()
        {
            //Crumple amount is the amount the animation is warped
            const float crumpleAmount = 0.22f;

            //How far into the animation before crumpling starts
            const float cutOff = 0.6f;

            //How steep the crumple ascent and descent is
            const float crumpleSteepess = 1.4f;

            float returnFloat = moveTimeline.PositionInPercentage0To1;

            //Map the position
            returnFloat = GeneralMathsHelpers.MapToBetween0And1(0f, cutOff, returnFloat);

            //Use a bell transform to do the super crumple
            returnFloat = 1f - (GeneralMathsHelpers.Curve_Bell(returnFloat, crumpleSteepess) * crumpleAmount);

            //Return the result
            return returnFloat;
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
				if (this.Energy_IsDead() == false) {
					this.RequestStateChange(FireAndIceCharacterStates.GetUp);
				} else {
					if ( ! this.hack_just_died) {
						this.hack_just_died = true;
						Energy_CharacterJustDied_DropItems_MarkForRemoval();
					}
				}
			}
		}
	}
}
