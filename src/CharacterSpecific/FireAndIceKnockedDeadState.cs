/*
 * Dead knockback state. On Enter it builds a launch velocity pointing opposite the character's
 * facing, raised by the light hit elevation and scaled by the light hit speed. Each Update
 * subtracts gravity from that velocity, moves the character by it, and clamps the height at zero.
 * On reaching the floor it requests Grounded. The knockdown clip plays while no collision clip is
 * set, so the falling body cannot hit anyone.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
	class FireAndIceKnockedDeadState : FireAndIceCharacterState
	{
		private FrameTimeline moveTimeline;
		/// <summary>
		/// Used as the per-frame velocity: set once in Enter, then reduced by gravity each frame.
		/// </summary>
		private Vector3	deathFallDirection;
		
		// ------------------------------------------------
		// Constructor
		// ------------------------------------------------
        public FireAndIceKnockedDeadState()
        {
			this.deathFallDirection = new Vector3();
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
		}

		public override void Enter()
        {
			this.Reset();

			// Get our backwards direction
			CharacterController CC = base.GetCharacterControllerBaseClass();
			// Negating the facing vector makes the body fall backwards.
			this.deathFallDirection = -CC.AIReport_GetDirectionVector();

			// Get our hit vector based on light hit response.
			const float velocityScalePerFrame = 0.016683334f;
			int hitElevation;
			float hitVectorSpeed;
			HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out hitElevation, out hitVectorSpeed);

			this.deathFallDirection = MiscHelpers.HitElevationHelper(ref this.deathFallDirection, hitElevation);
			// hitVectorSpeed is multiplied by the per-frame factor to give the launch velocity's
			// length.
			this.deathFallDirection *= velocityScalePerFrame * hitVectorSpeed;
		}

        public override void Update()
        {
			bool atFloor = false;

			// -----------------------------------
			//	Local Variables
			// -----------------------------------
			FireAndIceCharacterController ourCharacterController		= base.GetCharacterController();

			// -----------------------------------
			//	Model Animation
			// -----------------------------------
			ourCharacterController.KnockDownClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
			ourCharacterController.animModelController.BlendAnimClipsOverwrite(ourCharacterController.KnockDownClip);
			ourCharacterController.SetCurrentCollisionClip_ToNull();

			Vector3 pos = ourCharacterController.axes.GetPosition();

			// Gravity lowers the velocity before it is applied, so the very first frame already
			// rises less than the launch value.
			this.deathFallDirection -= new Vector3(0.0f,HitResponses.GravityAcceleration,0.0f);
			pos += this.deathFallDirection;

			// ----------------------------------
			// See if character is finally on the ground.
			// ----------------------------------
			if (pos.Y < 0.0f) {
				atFloor = true;
				pos.Y = 0.0f;
			}

			// ---------------------------------
			// Write our position back to WorldCharacter
			ourCharacterController.axes.SetPosition(ref pos);

			// ----------------------------------
			// Transition / Exit Conditions
			// ----------------------------------
			if ( atFloor )
			{
				// Y is zeroed again through the axes after the write, before handing over to
				// Grounded.
				ourCharacterController.axes.SetPosition_YtoZero();
				this.RequestStateChange(FireAndIceCharacterStates.Grounded);
			}

			// ----------------------------------
			// Update our model and our input variables.
			// ----------------------------------
			this.moveTimeline.Update();
        }
	}
}
