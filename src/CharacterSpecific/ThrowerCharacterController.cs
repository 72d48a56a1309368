/*
 * Controls a character used under both the Thrower and Blocker names. The constructor picks a
 * clothing texture, and the overridden initialisation hooks build its state machine and fetch its
 * animation and collision clips. Each frame, the animation controller is given the character's
 * current axes before it updates. The public clip fields are only filled once
 * InitialiseCharacterSpecific_AnimationAndCollisionDetection has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using SkinningSample.Collision;
using EddsXNAPatternsV2.CollisionPrimitives;

using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
	public class ThrowerCharacterController : CharacterController
	{
		
#region Animation
		/// <summary>
		/// Animation clips are looked up by ID through the anim model controller, and each stays
		/// null until the animation initialisation hook runs.
		/// </summary>
		public AnimClip WalkClip;
		public AnimClip WalkSidewayLeftClip;
		public AnimClip StanceClip;
		public AnimClip KnockBackClip;
		public AnimClip KnockDownClip;
		public AnimClip GetUpClip;
		public AnimClip TauntClip;
		public AnimClip BlockClip;
		public AnimClip ThrowClip;
		public AnimClip HeadbuttClip;

		
		/// <summary>
		/// Collision clips come from BuildBaddieCollisionClips and also stay null until that same
		/// hook runs.
		/// </summary>
		public CharacterCollisionClip WalkCollisionClip;
		public CharacterCollisionClip BlockingCollisionClip;
		public CharacterCollisionClip KnockDownCollisionClip;
		public CharacterCollisionClip KickCollisionClip;
		public CharacterCollisionClip HeadbuttCollisionClip;
#endregion
		
#region OtherStuff
		
		/// <summary>
		/// Starts true and is set back to true by RefreshConstruct, so a refreshed controller
		/// begins with it on again.
		/// </summary>
		public  bool Block = true;
		
#endregion
		
		public ThrowerCharacterController(CharacterNames characterTypeName, WorldCharacterSpecialProperty special) : base(characterTypeName, special)
		{

			// Thrower and any unlisted name share the first clothing texture; only Blocker gets
			// the second, so one controller class can appear as two characters.
			switch(characterTypeName)
			{
				case(CharacterNames.Thrower):
				{
					this.customTextureName = "SvenClothing1";
				}
				break;
				
				case(CharacterNames.Blocker):
				{
					this.customTextureName = "SvenClothing2";
				}
				break;
				
			default:
				{
					this.customTextureName = "SvenClothing1";
				}
				break;
			}
		}

		
		override protected void InitialiseCharacterSpecific_StateMachine()
		{
			this.moveStates = new ThrowerCharacterStateMachine(this);
			
		}
		
		override protected void InitialiseCharacterSpecific_AnimationAndCollisionDetection()
		{
			// Both the controller and the model use the Thrower ID for every character name. The
			// clip lookups below go through this controller, so it must be assigned first.
			this.animModelController = AnimationModelManager.GetNewInstanceOfAnimModelController(AnimModelID.Thrower);
			this.animModel = AnimationModelManager.GetNewInstanceOfAnimationModel(AnimModelID.Thrower);
			
			this.WalkClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Walk);
			this.WalkSidewayLeftClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_WalkSideways_Left);
			this.StanceClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Stance);
			this.KnockBackClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_KnockBack);
			this.KnockDownClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_KnockDown);
			this.GetUpClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_FlipBackUp);
			this.TauntClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Taunt);
			this.BlockClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Block);
			this.ThrowClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Throw);
			this.HeadbuttClip = this.animModelController.GetAnimClip(AnimClipID.Thrower_Headbutt);
			
			
			this.WalkCollisionClip = BuildBaddieCollisionClips.Clip_WalkAndStanceClip();
			this.BlockingCollisionClip = BuildBaddieCollisionClips.Clip_BackFlipKick();
			this.KnockDownCollisionClip = BuildBaddieCollisionClips.Clip_KnockDown();
			this.KickCollisionClip = BuildBaddieCollisionClips.Clip_TurningKick();

			this.HeadbuttCollisionClip = BuildBaddieCollisionClips.Clip_Headbutt_Clip();
			

		}
		
		/// <summary>
		/// Ignores the special property; its only work is turning Block back on.
		/// </summary>
		public override void RefreshConstruct(WorldCharacterSpecialProperty special)
		{
			Block = true;
		}
		
		override protected void CharacterSpecificUpdate()
		{
		}
		
		override protected void UpdateAnimControllers()
		{
			// Copies the current position and orientation in before Update, so the pose is placed
			// where the character is this frame.
			this.animModelController.positionAndOrientation = this.axes.GetAxes();
			this.animModelController.Update();
		}
		
	}
}
