using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// Airborne knockdown with gravity. After 40% of the animation this body becomes a collision
    /// that can knock down others.
    /// </summary>
    class FireAndIceKnockDownState : FireAndIceCharacterState
    {
		/// <summary>
		/// These are knockdown collision clip frame indices, not booleans. Only frame 0 is used.
		/// </summary>
		private const int DoNotKnockDown = 1;
		private const int DoKnockDown = 0;

        private FrameTimeline	moveTimeline;
		public	float			thrownDir; // Passed from another state.
		private ushort			individualMoveCounter;
		private MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;
		private int				ifThrownThrowerID;
		private int playSoundOnlyOnce = 0;

        public FireAndIceKnockDownState()
        {
			this.thrownDir = 0.0f;
			int framesInMove = 30;
			this.moveTimeline = new FrameTimeline(framesInMove);
			this.individualMoveCounter = 0;
            this.Reset();
        }
        
		// ------------------------------------------------
        // CMoveState: Virtual Functions
        // ------------------------------------------------
		private void Reset()
		{
			// timeline
			this.moveTimeline.Reset( FrameTimelineState.Playing);

			this.knockDownPropertiesToTransferToPossibleFurtherCollisions = MiscMoveProperty.None;
			this.ifThrownThrowerID = 0;
			this.playSoundOnlyOnce = 0;
		}

		public override void Enter()
        {
			this.Reset();
			this.individualMoveCounter++;
			// Gives each knockdown a fresh id, so a target hit by this flight is treated as one
			// move. The increment before it is overwritten.
			this.individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
			AudioManager.PlaySound(SoundNames.FireAndIceKnockDown);
        }

        public override void Update()
        {
			if (this.HandleHitMessagesAndDispatchIfNecessary()) {
				return;		// no need to update anymore in this frame.
			}

			bool atFloor = false;

			// -----------------------------------
			//	Local Variables
			// -----------------------------------
			FireAndIceCharacterController ourCharacterController = base.GetCharacterController();

			// -----------------------------------
			//	Model Animation
			// -----------------------------------
			ourCharacterController.KnockDownClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
			ourCharacterController.animModelController.BlendAnimClipsOverwrite(ourCharacterController.KnockDownClip);
	
			// ----------------------------------
			// Collision Management
			// ----------------------------------
			this.SetCollisionCapabilities(ourCharacterController, this.moveTimeline.PositionInPercentage0To1);

			// ----------------------------------
			// Fall Management
			// ----------------------------------
			Vector3 pos = ourCharacterController.axes.GetPosition();
			// Gravity is subtracted once per frame. The per-frame velocity is then added straight
			// to the position.
			this.globalHitVelocityVector -= new Vector3(0.0f,HitResponses.GravityAcceleration,0.0f);
			pos += this.globalHitVelocityVector;

			// ----------------------------------
			// See if character is finally on the ground.
			// ----------------------------------
			{
				if (pos.Y < 0.0f) {
					atFloor = true;
					pos.Y = 0.0f;
				}

				// The crumple sound plays once while falling below 0.4 height, so it leads the
				// landing slightly.
				if ((pos.Y < 0.4f) && (this.globalHitVelocityVector.Y < 0.0f) && (playSoundOnlyOnce == 0))
				{
					this.playSoundOnlyOnce++;
	                AudioManager.PlaySound(SoundNames.Crumple);
				}
			}

			// ---------------------------------
			// Write our position back to character controller
			ourCharacterController.axes.SetPosition( ref pos );

			// ----------------------------------
			// Transition / Exit Conditions
			// ----------------------------------
			if ( atFloor )
			{
				Vector3 basePos = ourCharacterController.axes.GetPosition();
				// Y is already clamped above, so this re-zeroing is redundant but harmless.
				ourCharacterController.axes.SetPosition(basePos.X, 0.0f, basePos.Z);
				this.RequestStateChange(FireAndIceCharacterStates.Grounded);
			}

			// ----------------------------------
			// Update our model and our input variables.
			// ----------------------------------
			this.moveTimeline.Update();
        }

		// -------------------------------------------------------------
		// -------------------------------------------------------------
		//	Message Handling Specific to knockdowns.
		// -------------------------------------------------------------
		// -------------------------------------------------------------
		private void SetCollisionCapabilities(FireAndIceCharacterController cc, float modelAnimPosition)
		{
			int currentKnockDownFrame = DoKnockDown;

			const float firstAnimPartThreshold_NoCollision = 0.4f;		// No Hit possible before this position

			// Below 0.4 of the animation the body carries no hit. After that it carries KnockDown
			// plus "no further" plus "transfer" flags, and the fire and ice clash for its partner.
			if (modelAnimPosition < firstAnimPartThreshold_NoCollision)
			{
				cc.SetCurrentCollisionClip_ToNull();
				return;
			}

			this.knockDownPropertiesToTransferToPossibleFurtherCollisions =
				(  MiscMoveProperty.KnockDown | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions | MiscMoveProperty.KDFlag_TransferKnockDownAbility | MiscMoveProperty.FireAndIce ) ;
			cc.KnockDownCollisionClip.timeline.MoveToFrame(currentKnockDownFrame);
			cc.SetCurrentCollisionClip(this.individualMoveCounter, this.knockDownPropertiesToTransferToPossibleFurtherCollisions, this.ifThrownThrowerID, cc.KnockDownCollisionClip);
		}

		protected void ChangeKnockDownPropertiesForOurCollisions(MiscMoveProperty moveProperty)
		{
			if (moveProperty.IsFlagSet(MiscMoveProperty.KDFlag_TransferKnockDownAbility))
			{
				// Do not change the move properties.  Everything is fine.	(Starting move from player.)
				this.knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty;
			}
			else if (moveProperty.IsFlagSet(MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions))
			{
				// Remove dominoeffect 
				MiscMoveProperty removeThese = MiscMoveProperty.KnockDown | MiscMoveProperty.KnockBack;
				this.knockDownPropertiesToTransferToPossibleFurtherCollisions = (moveProperty.RemoveFlag( removeThese)) | MiscMoveProperty.MakeSureWeOveride;
			}
			else
			{
				this.knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
			}

		}

		/// <summary>
		///  If the collision messages contain a fire and ice collision than change the state to SplashApart
		/// </summary>
		/// <returns>True if the collision message for this state was processed or should be terminated.</returns>
		private bool HandleHitMessagesAndDispatchIfNecessary()
		{
			UPHandleHitPriority hit_Response_Priority = this.FireAndIce_HandleHitMessages(
				0, (float)1.0f,
				0, (float)1.0f,
				true, false,
				ref this.knockDownPropertiesToTransferToPossibleFurtherCollisions, true,
				ref this.ifThrownThrowerID);

			// Only a clash ends the flight early. Ordinary hits have already changed velocity
			// inside the handler, so the fall continues on the new vector.
			if (hit_Response_Priority == UPHandleHitPriority.FireAndIceCollisionHack)
			{
				this.RequestStateChange(FireAndIceCharacterStates.SplashApart);
				return true;
			}

			return false;
		}

    }
}
