/*
 * Plays a 45-frame back-flip kick. Each frame it drives both the animation and its collision clip
 * in reverse and slides the character backward early in the move. It returns to WalkAndStance when
 * the timeline ends.
 */
using System;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
	internal class WomanBackFlipState : WomanCharacterState
	{

		private FrameTimeline moveTimeline;
		private UInt16 individualMoveNumber;
		
		
		public WomanBackFlipState()
		{
			individualMoveNumber = 0;
			moveTimeline = new FrameTimeline(45);
			Reset();
		}
		
		private void Reset()
		{
			moveTimeline.Reset(FrameTimelineState.Playing);
		}
		
		public override void Enter()
		{			
			Reset();
			// A new number per entry tags this flip's collision clip. Being UInt16, it wraps to 0
			// after 65535.
			individualMoveNumber++;

			AudioManager.PlaySound(SoundNames.WomanAttack_Hiy);
		}
		
		public override void Update()
		{
			WomanCharacterController con = GetCharacterController();
			
			// Both clips are scrubbed with 1 minus the timeline position, so they play from end to
			// start.
			con.BackFlipClip.timeline.MoveToPosition(1.0f - moveTimeline.PositionInPercentage0To1);
			con.animModelController.BlendAnimClipsOverwrite(con.BackFlipClip);
			
			
			con.BackFlipKickCollisionClip.timeline.MoveToPosition(1.0f - moveTimeline.PositionInPercentage0To1);
			con.SetCurrentCollisionClip(
				this.individualMoveNumber, 
				MiscMoveProperty.Kick1, 
				con.BackFlipKickCollisionClip);
			
			float multiply = 1.5f;
			
			float movePosEnd = 0.525f;
			// The character moves only during the first 52.5% of the timeline. Each such frame
			// moves -0.037290588 × 1.5 ≈ -0.0559 along local Z.
			if(moveTimeline.PositionInPercentage0To1 < movePosEnd)
			{
				con.axes.MoveInLocalAxes(0.0f, 0.0f, -0.037290588f*multiply);
			}
			
			moveTimeline.Update();
			return;
		}

		
		public override void CheckTransition()
		{
			CheckTransitionAI();
		}
		
		private void CheckTransitionAI()
		{
			if(moveTimeline.IsAtEnd())
			{
				RequestStateChange((int)WomanCharacterStates.WalkAndStance);
				return;
			}
		}
	}
}
