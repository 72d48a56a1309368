/*
 * Runs the third punch of the test dummy's combo. Each frame plays the whoosh on frame 0, lets
 * collision messages act first, and scrubs the stomach-punch animation and punch collision clip
 * together. It then checks input before advancing the timeline. An Attack1 press at any point is
 * remembered, so the chain happens on the first frame past the recover frame.
 */
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;

namespace SkinningSample
{
		/// <summary>
		/// Third punch of the test dummy combo, lasting 25 frames. Pressing Attack1 again chains
		/// into PunchPart4 after frame 14.
		/// </summary>
		internal class TestDummyPunchComboPart3State : TestDummyState
		{
			private FrameTimeline moveTimeline;
			private ushort individualMoveCounter;
			private bool haveGotHitConfirm;
			private bool haveRequestedNextPunch;
	
			public TestDummyPunchComboPart3State()
			{
				this.moveTimeline = new FrameTimeline(25);
				this.individualMoveCounter = 0;
	
				this.Reset();
			}
	
			private void Reset()
			{
				this.moveTimeline.Reset(FrameTimelineState.Playing);
				haveGotHitConfirm = false;
				haveRequestedNextPunch = false;
			}
	
			public override void Enter()
			{
				this.Reset();
				individualMoveCounter++;
				
				// A fresh move number on each entry tags this punch's collision clip.
				individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
				
				Nav_TurnToJoystickDirectionIfPossible();
			}
	
			public override void Update()
			{
				if (this.moveTimeline.CurrentFrame == 0)
				{
					AudioManager.PlaySound(SoundNames.PunchWhoosh);
				}
				
				// If collision handling takes the frame, nothing below runs, including the input
				// checks and the timeline advance.
				if(UniversalCollisionMessagesDispatcher_General(9, 8))
				{
					return;
				}
				CheckOurMessages();
				
				TestDummyCharacterController con = this.GetTestDummyCharacterController();
				
				con.StomachPunchClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
				con.animModelController.BlendAnimClipsOverwrite(con.StomachPunchClip);
				
				con.PunchCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
				con.SetCurrentCollisionClip(this.individualMoveCounter, con.PunchCollisionClip);
				


				// Input is checked before Update, so the frame tests use the frame just shown.
				CheckForTransitionConditions();
				this.moveTimeline.Update();

			}
			
			private void CheckOurMessages()
			{
			}

			public void CheckForTransitionConditions()
			{

				CharacterInput input = this.GetPlayerCharacterInput();
				
				// Example: Attack1 pressed at frame 5 sets the flag, and the change is requested
				// once the timeline is past frame 14.
				if(input.Attack1PressedThisFrame)
				{
					haveRequestedNextPunch = true;
				}
				else if(input.Attack3PressedThisFrame)
				{
					// Attack3 only counts when Attack1 was not pressed on the same frame.
					TryToPerformPowerMove();
				}
				
				
				int recoverFrame = 14;
				
				if(this.moveTimeline.IsPastFrame(recoverFrame))
				{
					if(haveRequestedNextPunch == true)
					{
						base.RequestStateChange((int)TestDummyCharacterStates.PunchPart4);
					}
					
				}
			
				if (this.moveTimeline.IsAtEnd())
				{
					this.RequestStateChange((int)TestDummyCharacterStates.WalkAndStance);
				}
			}
			
			

		}
}
