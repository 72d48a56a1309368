/*
 * First punch of the test dummy. A 15-frame timeline drives the punch animation through an easing
 * curve, and drives the punch collision clip linearly. On Enter it builds a move identifier from a
 * fresh move number, the owner's world id and the punch clip, so CheckOurMessages can detect a hit
 * confirm for this swing. Each frame it plays the whoosh and reports the attack to the AI world on
 * frame 0, dispatches incoming hits, checks for a confirm and poses the character, then reads
 * input. A dash in the facing direction switches to Dash or DashingUppercut after 35% of the move.
 * A follow-up PunchPart2 needs a confirmed hit, and at the end a late Attack1 restarts Punch,
 * otherwise WalkAndStance follows.
 */
#define release
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using SkinningSample.Collision;
using SkinningSample.AI;


namespace SkinningSample
{
    class TestDummyPunchState : TestDummyState
    {
        private FrameTimeline moveTimeline;
        private bool haveGotHitConfirm;
        private ushort individualMoveCounter;

        /// <summary>
        /// haveRequestedNextPunch is set by Attack1 at any time. haveRequestedDashingUppercut is
        /// set by the same press. haveRequestedPunchInLastFewFrames is set only when the press
        /// comes past frame 11.
        /// </summary>
        private bool haveRequestedNextPunch;
        private bool haveRequestedDashingUppercut;
        private bool haveRequestedPunchInLastFewFrames;

        /// <summary>
        /// Identifies this swing for hit-confirm lookups; Enter rebuilds it.
        /// </summary>
        private Collision.MoveIndentifier moveIdentifierToCheckForHitConfirm;

        /// <summary>
        /// Maps linear progress to animation position. The clip is already at 0.67 a quarter of the
        /// way in, reaches 0.72 at 0.4, then eases to 1, so the strike pose arrives early. Constant
        /// pre- and post-loops clamp inputs outside the keyed range.
        /// </summary>
        private Curve punchFCurve;

        private bool dashCommandHasBeenGiven;
        private float dashCommandHasBeenGiven_Direction;

        public TestDummyPunchState()
        {
            punchFCurve = new Curve();
            punchFCurve.Keys.Add(new CurveKey(0, 0.0f));
            punchFCurve.Keys.Add(new CurveKey(0.25f, 0.67f));
            punchFCurve.Keys.Add(new CurveKey(0.4f, 0.72f));
            punchFCurve.Keys.Add(new CurveKey(1, 1.0f));
            punchFCurve.PostLoop = CurveLoopType.Constant;
            punchFCurve.PreLoop = CurveLoopType.Constant;

            moveTimeline = new FrameTimeline(15);
            individualMoveCounter = 0;

            haveRequestedNextPunch = false;
            haveRequestedDashingUppercut = false;

            moveIdentifierToCheckForHitConfirm = new MoveIndentifier();

            Reset();
        }

         #region Standard FSM functions

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            haveGotHitConfirm = false;

            haveRequestedNextPunch = false;
            haveRequestedDashingUppercut = false;

            // This default identifier is replaced in Enter once the move number and owner are
            // known.
            moveIdentifierToCheckForHitConfirm = new MoveIndentifier();

            dashCommandHasBeenGiven = false;
            dashCommandHasBeenGiven_Direction = 0;

            haveRequestedPunchInLastFewFrames = false;
        }

        public override void Enter()
        {
            Reset();

            // The increment is overwritten straight away by a new number from
            // MiscHelpers.GenerateIndividualMoveNumberShort.
            individualMoveCounter++;
            individualMoveCounter = MiscHelpers.GenerateIndividualMoveNumberShort();

            TestDummyCharacterController cont = GetTestDummyCharacterController();
            
            int ownerId = cont.GetWorldCharacterIDInteger();
            // The move number, owner id and clip together make the identifier specific to this
            // swing by this character.
            moveIdentifierToCheckForHitConfirm = new MoveIndentifier(
                individualMoveCounter,
                ownerId,
                cont.PunchCollisionClip);

            ChangeDirection();
        }

        public override void Update()
        {
            if (moveTimeline.CurrentFrame == 0)
            {
                AudioManager.PlaySound(SoundNames.PunchWhoosh);

                // The attack is reported to the AI world once per swing, from a point ahead of the
                // character.
                AddMyAIInfoToWorld();
            }

            // Hit reactions take priority over the punch, so the remaining steps are skipped this
            // frame.
            if (UniversalCollisionMessagesDispatcher_General((int)TestDummyCharacterStates.KnockDown, (int)TestDummyCharacterStates.KnockBack))
            {
                return;
            }

            CheckOurMessages();

            #region Animation Update

            TestDummyCharacterController cont = GetTestDummyCharacterController();

            // Animation goes through punchFCurve while collision uses raw progress. For example,
            // at progress 0.25 the pose is at 0.67 but the collision clip is at 0.25.
            cont.PunchClip.timeline.MoveToPosition(punchFCurve.Evaluate(moveTimeline.PositionInPercentage0To1));
            cont.animModelController.BlendAnimClipsOverwrite(cont.PunchClip);

            cont.PunchCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cont.SetCurrentCollisionClip(individualMoveCounter, cont.PunchCollisionClip);

            #endregion

            CharacterInput input = GetPlayerCharacterInput_old();

            if (input.Attack1PressedThisFrame)
            {
                haveRequestedNextPunch = true;   //Buffer up the 2nd punch in a combo - anytime during the punch - "anytime"

                // A press past frame 11 of 15 is kept for a restart at the end, because the
                // PunchPart2 check below also needs a hit confirm.
                if (moveTimeline.IsPastFrame(11))
                {
                    //Hardcode to make up for the fact that input isn't presidently buffered up.
                    haveRequestedPunchInLastFewFrames = true;
                }
            }
            else if (input.Attack3PressedThisFrame)
            {
                // If a power move starts, this frame's handling ends.
                if (TryToPerformPowerMove())
                {
                    return;
                }
            }

            if (input.EasyDashCommandGiven)
            {
                // A dash counts only when the input direction is within 20 of the facing
                // direction. The facing is stored so the later turn uses it.
                if (input.IsDirectionEqualTo(cont.directionFacing, 20))
                {
                    dashCommandHasBeenGiven = true;
                    dashCommandHasBeenGiven_Direction = cont.directionFacing;
                }
            }

            // Any Attack1 press also marks a dashing uppercut, so a dash together with Attack1 at
            // any point during the punch gives DashingUppercut.
            if (input.Attack1PressedThisFrame)
            {
                haveRequestedDashingUppercut = true;
            }

            #region Allow Dashing or DashingUppercut

            // Dashing is allowed once progress passes 0.35. Both branches return at once, so no
            // punch request follows.
            if ((moveTimeline.PositionInPercentage0To1 > 0.35f) &&
                dashCommandHasBeenGiven)
            {
                this.Nav_TurnToDirection(dashCommandHasBeenGiven_Direction);

                if (haveRequestedDashingUppercut)
                {
                    RequestStateChange(TestDummyCharacterStates.DashingUppercut);
                    return;
                }
                else
                {
                    RequestStateChange(TestDummyCharacterStates.Dash);
                    return;
                }
            }

            #endregion

            // PunchPart2 needs all four conditions: past frame 11, a buffered press, a hit confirm
            // for this swing, and no dash given.
            int checkSecondPunchFrame = 11;
            if (moveTimeline.IsPastFrame(checkSecondPunchFrame) && 
                haveRequestedNextPunch && 
                haveGotHitConfirm && 
                !dashCommandHasBeenGiven)
            {
                RequestStateChange((int)TestDummyCharacterStates.PunchPart2);
            }

            if (moveTimeline.IsAtEnd())
            {
                if (haveRequestedPunchInLastFewFrames)
                {
                    RequestStateChange(TestDummyCharacterStates.Punch);    //This isn't supposedly the normal way of doing things - hack
                }
                else
                {
                    RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                }
            }

            moveTimeline.Update();
        }
        #endregion


        #region Script Functions

        /// <summary>
        /// The reported position is one unit ahead of the character along its Z axis, tagged with
        /// its screen side.
        /// </summary>
        private void AddMyAIInfoToWorld()
        {
            TestDummyCharacterController cont = GetTestDummyCharacterController();

            Vector3 pos = cont.axes.GetPosition();
            pos = pos + cont.axes.GetZAxis() * 1.0f;

            AIWorld.AddAISceneInfo_HumanAttack(this.GetCharacterScreenSide(), pos);
        }

        /// <summary>
        /// Acts only on frame 2, adding one particle two units above the reported position.
        /// </summary>
        private void AddParticles()
        {
            if (moveTimeline.CurrentFrame != 2)
            {
                return;
            }

            TestDummyCharacterController cont = GetTestDummyCharacterController();

            Vector3 pos = cont.AIReport_GetPosition();

            pos.Y = pos.Y + 2;

            Particles.ParticleManager.AddParticle(pos);
        }


        /// <summary>
        /// Sets the confirm flag once the queue holds a hit confirm for this swing's identifier.
        /// The flag stays set until the next Reset.
        /// </summary>
        private void CheckOurMessages()
        {
            TestDummyCharacterController cont = GetTestDummyCharacterController();

            CollisionMessagesQueue colQueue = cont.GetCharacterCollisionMessageQueue();

            #region do we hit "target"

            if (colQueue.CheckFor_HitConfirm(moveIdentifierToCheckForHitConfirm))
            {
                haveGotHitConfirm = true;    //Slightly primitive way to buffering up "a hit confirm this punch", but maybe Its because the assumption is that only two punches which are checks for hit confirms
            }

            #endregion
        }

        private void ChangeDirection()
        {
            this.Nav_TurnToJoystickDirectionIfPossible();
        }

        #endregion 

        public override void CheckTransition()
        {

        }
    }
}
