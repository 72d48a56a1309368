/*
 * Plays a 35-frame turning kick with no movement. The kick animation and its collision clip are
 * kept at the same timeline position each frame, and the state returns to WalkAndStance once the
 * timeline reaches its end.
 */
using System;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
	internal class WomanTurningKickState : WomanCharacterState
	{

		private FrameTimeline moveTimeline;
		private UInt16 individualMoveNumber;
		
		
		public WomanTurningKickState()
		{
			individualMoveNumber = 0;
			moveTimeline = new FrameTimeline(35);
			Reset();
		}
		
		private void Reset()
		{
			moveTimeline.Reset(FrameTimelineState.Playing);
		}
		
		public override void Enter()
		{
			Reset();
			// Incrementing gives each kick a new ID for SetCurrentCollisionClip. Being UInt16, it
			// wraps to 0 after 65535.
			individualMoveNumber++;
			AudioManager.PlaySound(SoundNames.WomanAttack_Haa);
		}
		
		public override void Update()
		{
			// A true result means a collision message took this frame, so the kick neither
			// animates nor advances.
			if(UniversalCollisionMessagesDispatcher_General(2, 1))
			{
				return;
			}
			WomanCharacterController con = GetCharacterController();
			
			con.TurningKickClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
			con.animModelController.BlendAnimClipsOverwrite(con.TurningKickClip);
			
			con.TurningKickCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
			
			con.SetCurrentCollisionClip(
				this.individualMoveNumber, 
				MiscMoveProperty.Kick1,
				con.TurningKickCollisionClip);
			
			moveTimeline.Update();
			return;
		}
		

		public override void CheckTransition()
		{
			if(moveTimeline.IsAtEnd())
			{
				RequestStateChange((int)WomanCharacterStates.WalkAndStance);
				return;
			}
		}
	}
}
