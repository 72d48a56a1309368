/*
 * Drives a zombie enemy. The controller installs its own state machine and loads zombie walk,
 * stance, lurch, knock-back and knock-down animation clips, plus walk and lurch collision clips.
 * Each frame it advances a capped counter and copies the character's axes into the animation
 * controller before updating it. States can call SetZombieWalkStanceCollisionClip to pick one of
 * two frames of the walk collision clip and make it the current collision clip under this
 * character's move number.
 */
using EddsXNAPatternsV2.FiniteStateMachines;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample.CharacterSpecific
{
	public class ZombieCharacterController : CharacterController
	{
		public AnimClip WalkClip;
		public AnimClip StanceClip;
		public AnimClip KnockBackClip;
		public AnimClip KnockDownClip;
		public AnimClip LurchClip;

		public CharacterCollisionClip WalkCollisionClip;
		public CharacterCollisionClip LurchCollisionClip;

		int cycleBodyHitCollisionClip_IndividualMoveCounter;
		ushort individualMoveNumber;

		public int GaryGetsBoredCounter;

		public ZombieCharacterController( CharacterNames characterTypeName,
						WorldCharacterSpecialProperty special ) : 
										base( characterTypeName, special )
        {
			// Every clip stays null until the animation and collision initialise override fills
			// it, so SetZombieWalkStanceCollisionClip must not run before that override.
			WalkClip = null;
			StanceClip = null;
			KnockBackClip = null;
			KnockDownClip = null;
			LurchClip = null;
			WalkCollisionClip = null;
			LurchCollisionClip = null;

			individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
			cycleBodyHitCollisionClip_IndividualMoveCounter = 1;
            GaryGetsBoredCounter = 0;
            customTextureName = "ZombieClothing";
        }

	//----- INITIALISATION CODE -----------------------
		
        #region I N I T I A L I S E    -------------

       

        protected override void InitialiseCharacterSpecific_StateMachine()
        {
            this.moveStates = new ZombieCharacterStateMachine(this);
        }


		protected override void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
		{
            // The controller and the model come from the same model ID, so each clip ID below must
            // belong to that model.
            animModelController =
              AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.LeroyWaistcoat);

            animModel = 
                AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.LeroyWaistcoat);

		    WalkClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_ZombieWalk);
			StanceClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_ZombieStance);
            LurchClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_ZombieLurch);
			KnockBackClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_KnockBack);
			KnockDownClip = animModelController.GetAnimClip(AnimClipID.LeroyWaistcoat_KnockDown);

			WalkCollisionClip = BuildBaddieCollisionClips.Clip_ZombieWalkAndStanceClip();
            LurchCollisionClip = BuildBaddieCollisionClips.Clip_ZombieLurchAttackClip();
		}
        #endregion 

		/// <summary>
		///  Initialise instance
		/// </summary>
		public override void RefreshConstruct( WorldCharacterSpecialProperty special )
		{
			// Does the same reset as the constructor but keeps the loaded clips, and the special
			// argument is not used here.
			individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
			cycleBodyHitCollisionClip_IndividualMoveCounter = 1;
            GaryGetsBoredCounter = 0;
		}


        //------------- P R O T E C T E D    M E T H O D S -------------
		#region P R O T E C T E D   ------ M E T H O D S --------------

		protected override void CharacterSpecificUpdate()
        {
            // The cap stops the counter at 100000 so it can never overflow, however long the
            // zombie lives.
            if ( GaryGetsBoredCounter < 100000 )
            {
                GaryGetsBoredCounter++;
            }
        }

		protected override void UpdateAnimControllers()
        {
            // The axes are copied first so the animation update uses this frame's position and
            // orientation.
            animModelController.positionAndOrientation = axes.GetAxes();
            animModelController.Update();
        }


		#endregion


        //-------------P R I V A T E   -------- M E T H O D S -----------
        #region I N T E R N A L   ----- M E T H O D S -----------

        public void SetZombieWalkStanceCollisionClip( bool isDangerousToTouch )
        {
			cycleBodyHitCollisionClip_IndividualMoveCounter++;

            // Frame 0 is used for a dangerous touch and frame 4 otherwise, so changing the walk
            // clip's frame layout changes this choice.
            if ( isDangerousToTouch )
            {
                WalkCollisionClip.timeline.MoveToFrame(0);

            }
            else
            {
                WalkCollisionClip.timeline.MoveToFrame(4);
            }

			// The move number is drawn once per construct or refresh, so every call in one life
			// reuses the same number.
			SetCurrentCollisionClip(
                individualMoveNumber,
                WalkCollisionClip);
        }

        #endregion 

    }
}
