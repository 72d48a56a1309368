/*
 * Runs a two-phase kick. First comes a 22-frame back-step that slides the character backward with
 * no attack shape. Then a 35-frame turning kick lunges forward and hops in a bell-shaped arc. Only
 * the kick timeline decides when the state ends, and Exit puts the character back on the ground.
 */
using System;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
	internal class WomanTurningKickState2 : WomanCharacterState
	{
		
		private FrameTimeline moveTimeline;
		private FrameTimeline backStepTimeline;
		private UInt16 individualMoveNumber;
		
		
		public WomanTurningKickState2()
		{
			
			this.individualMoveNumber = 0;
			
			moveTimeline = new FrameTimeline(35);
			backStepTimeline = new FrameTimeline(22);
			Reset();
		}

		private void Reset()
		{
			this.moveTimeline.Reset(FrameTimelineState.Playing);
			this.backStepTimeline.Reset(FrameTimelineState.Playing);
		}
		
		public override void Enter()
		{
			Reset();
			individualMoveNumber++;
		}
		
		public override void Update()
		{
			if(UniversalCollisionMessagesDispatcher_General(2, 1))
			{
				return;
			}
			
			WomanCharacterController con = GetCharacterController();
			
			// While the back-step runs, the kick timeline stays at frame 0, so CheckTransition
			// cannot end the state during it.
			if(!backStepTimeline.IsAtEnd())
			{
				con.BackStepClip.timeline.MoveToPosition(backStepTimeline.PositionInPercentage0To1);
				con.animModelController.BlendAnimClipsOverwrite(con.BackStepClip);
				
				// Turn off the attack collision timeline, Clip_Walk is all zeros
				con.WalkCollisionClip.timeline.MoveToFrame(0);
				con.SetCurrentCollisionClip(con.WalkCollisionClip);
				
				// This is half the kick's base step, backward: -0.018645294 per frame, about -0.41
				// over the 22 frames.
				con.axes.MoveInLocalAxes(0.0f, 0.0f, -0.018645294f);
				
				backStepTimeline.Update();
				return;
			}
			
			// The sound plays only on the first kick update, because the timeline moves past frame
			// 0 at the end of that update.
			if(this.moveTimeline.CurrentFrame == 0)
			{
				AudioManager.PlaySound(SoundNames.WomanAttack_Hiy);
			}
			
			con.TurningKickClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
			con.animModelController.BlendAnimClipsOverwrite(con.TurningKickClip);

			con.TurningKickCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
			con.SetCurrentCollisionClip(
				this.individualMoveNumber, 
				MiscMoveProperty.Kick1,
				con.TurningKickCollisionClip);
			
			float moveForwardMulti = 1.4f;
			// The character moves 0.037290588 × 1.4 ≈ 0.0522 forward along local Z on every kick
			// frame.
			con.axes.MoveInLocalAxes(0.0f, 0.0f, 0.037290588f*moveForwardMulti);
			
			// The bell curve's input is the 0-to-0.7 stretch of the timeline remapped. Its result,
			// scaled by 0.25, becomes the height set this frame.
			float height = 
				GeneralMathsHelpers.Curve_Bell(GeneralMathsHelpers.MapToBetween0And1(0, 0.7f, this.moveTimeline.PositionInPercentage0To1) )*
				0.25f;
			con.axes.SetPosition_Y(height);
			
			moveTimeline.Update();
			return;
		}


		/// <summary>
		/// Grounds the character however the state is left, including before the kick finishes.
		/// </summary>
		public override void Exit()
		{
			WomanCharacterController con = GetCharacterController();
			con.axes.SetPosition_YtoZero();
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
