/*
 * Runs a 35-frame slap. Unless a collision message takes the frame, it scrubs the slap animation,
 * scrubs the slap collision clip on a delayed schedule and registers it as the active attack. It
 * returns to WalkAndStance when the timeline ends.
 */
using System;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
	internal class WomanSlapState : WomanCharacterState
	{

		private FrameTimeline moveTimeline;
		private UInt16 individualMoveNumber;
		
		
		public WomanSlapState()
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
			// A fresh number from the shared generator on each entry tags this slap's collision
			// clip in SetCurrentCollisionClip.
			individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();
			
			AudioManager.PlaySound(SoundNames.WomanAttack_Haa);
		}
		
		public override void Update()
		{
			// When the dispatcher returns true, the rest of the frame is skipped, including the
			// timeline advance.
			if(UniversalCollisionMessagesDispatcher_General(2, 1)) 
			{
				return;
			}
			WomanCharacterController con = GetCharacterController();
			
			con.SlapClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
			con.animModelController.BlendAnimClipsOverwrite(con.SlapClip);
			
			float collisionClipDelay = 0.3f;
			// The collision clip is driven from the 0.3-to-1 stretch of the move, so its hit shape
			// trails the animation instead of starting on the first frame.
			float newPos = GeneralMathsHelpers.MapToBetween0And1(collisionClipDelay, 1f, moveTimeline.PositionInPercentage0To1);
			con.SlapCollisionClip.timeline.MoveToPosition(newPos); 
			
			con.SetCurrentCollisionClip(
				this.individualMoveNumber, 
				MiscMoveProperty.Kick1,
				con.SlapCollisionClip);
			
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
