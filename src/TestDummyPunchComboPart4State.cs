/*
 * Runs the final uppercut of the test dummy combo over 25 frames, with a dash cancel. Enter
 * generates the move number and builds a hit-confirm identifier from it, the character's world ID
 * and the uppercut collision clip, so the identifier matches what SetCurrentCollisionClip
 * registers. Each frame checks the message queue for that hit confirm, scrubs the uppercut
 * animation and collision clip, and remembers a dash command given toward the facing direction.
 * Once the timeline is past the 0.6 position, it switches to Dash.
 */
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.Collision;

namespace SkinningSample
{
	internal class TestDummyPunchComboPart4State : TestDummyState
		{
			private FrameTimeline moveTimeline;
			private ushort individualMoveCounter;
			private bool haveGotHitConfirm;
			private bool haveRequestedNextPunch;
			private bool dashCommandHasBeenGiven;
			private float dashCommandHasBeenGiven_Direction;
			
			private MoveIndentifier moveIdentifierToCheckForHitConfirm;
	
			public TestDummyPunchComboPart4State()
			{
				this.moveTimeline = new FrameTimeline(25);
				this.individualMoveCounter = 0;
				
				this.moveIdentifierToCheckForHitConfirm = new MoveIndentifier();
	
				this.Reset();
			}
	
			private void Reset()
			{
				this.moveTimeline.Reset(FrameTimelineState.Playing);
				haveGotHitConfirm = false;
				haveRequestedNextPunch = false;
				
				this.dashCommandHasBeenGiven = false;
				this.dashCommandHasBeenGiven_Direction = 0.0f;	
			}
	
			public override void Enter()
			{
				this.Reset();
				individualMoveCounter++;
				
				// This must come before the identifier below is built, so both use the same
				// number.
				individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();
				
				Nav_TurnToJoystickDirectionIfPossible();
				
				TestDummyCharacterController con = this.GetTestDummyCharacterController();
				int worldCharacterIDInteger = con.GetWorldCharacterIDInteger();
				moveIdentifierToCheckForHitConfirm = 
					new MoveIndentifier(individualMoveCounter, worldCharacterIDInteger, con.DashingUppercutCollisionClip);
			}
	
			public override void Update()
			{
				if (this.moveTimeline.CurrentFrame == 0)
				{
					AudioManager.PlaySound(SoundNames.PunchWhoosh);
				}
				
				if(UniversalCollisionMessagesDispatcher_General(9, 8))
				{
					return;
				}
				
				CheckOurMessages();

				TestDummyCharacterController con = this.GetTestDummyCharacterController();
				
				con.UppercutClip.timeline.MoveToPosition(this.moveTimeline.PositionInPercentage0To1);
				con.animModelController.BlendAnimClipsOverwrite(con.UppercutClip);
				
				con.DashingUppercutCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
				con.SetCurrentCollisionClip(individualMoveCounter, con.DashingUppercutCollisionClip);

				
				CharacterInput con_input = this.GetPlayerCharacterInput();
				
				// The dash is buffered. It needs the easy dash command with the input within 20 of
				// the facing direction, and the facing at that moment is stored for later.
				if(con_input.EasyDashCommandGiven && con_input.IsDirectionEqualTo(con.directionFacing, 20.0f) )
				{
					this.dashCommandHasBeenGiven = true;
					this.dashCommandHasBeenGiven_Direction = con.directionFacing;
				}
				
				// The dash cannot fire until the timeline is past the frame at 0.6. A request made
				// earlier waits until then.
				int dashActivationFrame = this.moveTimeline.GetFrameNumberOfThisPosition(0.6f);
				if(this.moveTimeline.IsPastFrame(dashActivationFrame) && this.dashCommandHasBeenGiven)
				{
					// Turns to the stored direction and returns at once, skipping the end-of-move
					// check and the timeline advance.
					Nav_TurnToDirection(dashCommandHasBeenGiven_Direction);
					this.RequestStateChange((int)TestDummyCharacterStates.Dash);
					return;
				}

				CheckForTransitionConditions();
				this.moveTimeline.Update();
			}

			private void CheckOurMessages()
			{

				TestDummyCharacterController con = this.GetTestDummyCharacterController();
				
				// Sets haveGotHitConfirm once the queue holds a confirm for this move's
				// identifier. It stays set until the next Reset.
				CollisionMessagesQueue messages = con.GetCharacterCollisionMessageQueue();
				
				if(messages.CheckFor_HitConfirm(this.moveIdentifierToCheckForHitConfirm))
				{
					haveGotHitConfirm = true;
				}
			}
			
			
			
			public void CheckForTransitionConditions()
			{
				// Without a dash, the move ends in WalkAndStance.
				if (this.moveTimeline.IsAtEnd())
				{
					this.RequestStateChange((int)TestDummyCharacterStates.WalkAndStance);
				}
			}
			
			
			

		}
}
