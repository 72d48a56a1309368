/*
 * Drives the finite state machine base classes through logging states, so the order of the Enter,
 * Update, Check and Exit calls can be asserted. It then checks the frame-counted helpers: a timer
 * counting at 60 frames per second, a counter that stops at its end, a text fader and a cycling
 * float. The machine and its states share one log list, passed to each state when it is built.
 * Every test creates fresh objects, so no state carries over between tests.
 */
using System.Collections.Generic;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using Xunit;

namespace SkinningSample.Tests
{
    public class StateMachineAndTimerTests
    {
        // A state that logs its calls and runs an action in its Update.
        class LogState : FSMState
        {
            readonly string name;
            readonly List<string> log;
            /// <summary>
            /// Lets a test run code, such as state change requests, from inside a state's Update.
            /// </summary>
            public System.Action<LogState> OnUpdate;

            public LogState(string name, List<string> log) { this.name = name; this.log = log; }
            public override void Enter() { log.Add(name + ".Enter"); }
            public override void Exit() { log.Add(name + ".Exit"); }
            public override void Update() { log.Add(name + ".Update"); OnUpdate?.Invoke(this); }
            public override void CheckTransition() { log.Add(name + ".Check"); }
        }

        // Like the game's machines: the base constructor runs BuildDerivedStateMachine, which adds
        // the states and requests the start state. (Field initialisers run before it.)
        class LogMachine : FSMFiniteStateMachine
        {
            /// <summary>
            /// If Log were assigned in a constructor body, it would still be null when the base
            /// constructor builds the states, because C# runs a derived constructor body after the
            /// base constructor.
            /// </summary>
            public readonly List<string> Log = new List<string>();
            public LogState A, B, C;

            protected override void BuildDerivedStateMachine()
            {
                AddState(0, A = new LogState("A", Log));
                AddState(1, B = new LogState("B", Log));
                AddState(2, C = new LogState("C", Log));
                // The request is only queued here: the machine reports NoState until its first
                // update enters state 0.
                RequestStateChange(0);
            }
        }

        [Fact]
        public void Requested_change_happens_on_next_update_exit_before_enter_and_last_request_wins()
        {
            var m = new LogMachine();
            List<string> log = m.Log;
            Assert.Equal((int)FSMStates_Default.NoState, m.GetCurrentStateID());
            // Adding a state sets its parentMachine to the machine.
            Assert.Same(m, m.A.parentMachine);

            // Two requests in one frame, from the state: neither happens during this update.
            m.A.OnUpdate = s => { s.RequestStateChange(1); s.RequestStateChange(2); };
            m.Update_ForMoveStates();
            // The first update enters A and then runs its Update and Check. Both requests made in
            // A's Update stay pending.
            Assert.Equal(new[] { "A.Enter", "A.Update", "A.Check" }, log);
            Assert.Equal(0, m.GetCurrentStateID());
            Assert.True(m.A.IsStateChangePending);

            log.Clear();
            m.Update_ForMoveStates();
            // The later request, for state 2, replaced the earlier one, so B is never entered.
            Assert.Equal(new[] { "A.Exit", "C.Enter", "C.Update", "C.Check" }, log);
            Assert.Equal(2, m.GetCurrentStateID());
            Assert.False(m.IsStateChangePending);
        }

        [Fact]
        public void Change_requested_with_run_next_runs_the_new_state_in_the_same_update()
        {
            var m = new LogMachine();
            List<string> log = m.Log;
            // This first update enters A; the log is cleared after it.
            m.Update_Version2_ForAIMachine();
            m.A.OnUpdate = s => s.RequestStateChange(1, true);

            log.Clear();
            m.Update_Version2_ForAIMachine();
            // With the run-next flag, the switch follows A.Check within the same update, and C is
            // not involved. B then gets Enter, Update and Check before the update returns.
            Assert.Equal(new[] { "A.Update", "A.Check", "A.Exit", "B.Enter", "B.Update", "B.Check" }, log);
            Assert.Equal(1, m.GetCurrentStateID());
        }

        [Fact]
        public void Counter_timer_counts_frames_at_60_per_second_only_while_counting()
        {
            // Built with false, the timer is not counting, so Update leaves it at the beginning.
            var t = new CounterTimer(false);
            t.Update();
            Assert.True(t.IsAtBeginning());

            t.RestartFromBeginning();
            // 90 frames at 60 per second is 1.5 s. At exactly frame 90, IsAtTime holds and
            // IsPastTime does not; at frame 91 the reverse holds.
            for (int i = 0; i < 90; i++) t.Update();
            Assert.Equal(90, t.Frame);
            Assert.Equal(1.5f, t.Time_Seconds);
            Assert.True(t.IsAtTime(1.5f));
            Assert.False(t.IsPastTime(1.5f));
            t.Update();
            Assert.True(t.IsPastTime(1.5f));
            Assert.False(t.IsAtTime(1.5f));

            // Stop goes back to the beginning, so a later Start sees IsAtBeginning again.
            t.Stop();
            t.Update();
            Assert.True(t.IsAtBeginning());
            t.Start();
            Assert.True(t.IsAtBeginning());
            // Start counts from the beginning, so one update lands on frame 1.
            t.Update();
            Assert.True(t.IsAtFrame(1));
        }

        [Fact]
        public void Counter_stop_at_end_reaches_end_still_counting_then_stops()
        {
            var c = new CounterStopAtEnd(10);
            Assert.False(c.IsAtEnd);

            // Position is the fraction of the 20 frames done, so 10 frames give 0.5.
            c.Initialise(20);
            c.Start();
            for (int i = 0; i < 10; i++) c.Update();
            Assert.Equal(0.5f, c.Position);
            for (int i = 0; i < 10; i++) c.Update();
            Assert.True(c.IsAtEnd);
            Assert.True(c.IsCounting);
            Assert.Equal(1f, c.Position);
            // On the 21st update, one past the end, counting stops while IsAtEnd still holds.
            c.Update();
            Assert.False(c.IsCounting);
            Assert.True(c.IsAtEnd);
        }

        [Fact]
        public void Text_fader_rises_holds_and_falls_over_the_frames_given()
        {
            var f = new TextFader(4, 2);
            Assert.Equal(0f, f.Alpha);
            f.Start();
            var alphas = new List<float>();
            var middle = new List<bool>();
            while (f.IsPlaying)
            {
                alphas.Add(f.Alpha);
                middle.Add(f.IsInMiddle());
                f.Update();
            }
            // Alpha rises by 1/4 a frame over 4 frames, then holds at 1 for two frames with
            // IsInMiddle true. It shows 1 once more with IsInMiddle false, falls back through
            // 0.75, 0.5 and 0.25, and stops playing on reaching 0.
            Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1f, 1f, 1f, 0.75f, 0.5f, 0.25f }, alphas);
            Assert.Equal(new[] { false, false, false, false, true, true, false, false, false, false }, middle);
            Assert.Equal(0f, f.Alpha);

            // Held in the middle until pushed past it, then it fades out.
            f.Start();
            for (int i = 0; i < 4; i++) f.Update();
            Assert.True(f.IsInMiddle());
            // Pushed one frame past the middle, the fader's next update begins the fall at 0.75.
            f.HackOneFramePastMiddle_IfInMiddle();
            Assert.False(f.IsInMiddle());
            f.Update();
            Assert.Equal(0.75f, f.Alpha);

            // The continuous flash starts again instead of stopping.
            f.Start();
            for (int i = 0; i < 10; i++) f.Update_ContinuousFlash();
            Assert.True(f.IsPlaying);
            // After 10 frames a full cycle is over but playback has restarted, so the 11th update
            // gives 0.25, the first rise step of a new cycle.
            f.Update_ContinuousFlash();
            Assert.Equal(0.25f, f.Alpha);
        }

        [Fact]
        public void Cycle_float_turns_at_its_bounds_as_its_loop_type_says()
        {
            // Builds a cycle over 0..1 with the given step and records the value after each
            // update.
            float[] Run(LoopType type, float step, int n)
            {
                var c = new CycleFloat(0f, 1f, step, type);
                var values = new float[n];
                for (int i = 0; i < n; i++) { c.Update(); values[i] = c.currentValue; }
                return values;
            }

            // The value reaches 1 exactly, and the next step jumps straight to the lower bound, 0.
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f, 0f, 0.25f }, Run(LoopType.ForwardsThenJump, 0.25f, 6));
            // With a step of 0.375, the value after 0.75 would be 1.125, so it clamps to 1 and
            // turns back. On the way down it clamps at 0 and turns up again.
            Assert.Equal(new[] { 0.375f, 0.75f, 1f, 0.625f, 0.25f, 0f, 0.375f }, Run(LoopType.PingPong, 0.375f, 7));
            // An overshoot is reflected instead: 1.125 becomes 0.875, and on the way down -0.25
            // becomes 0.25.
            Assert.Equal(new[] { 0.375f, 0.75f, 0.875f, 0.5f, 0.125f, 0.25f }, Run(LoopType.Mirror, 0.375f, 6));

            var r = new CycleFloat(0f, 1f, 0.375f, LoopType.PingPong);
            for (int i = 0; i < 4; i++) r.Update();
            // After 4 updates r is at 0.625 and heading down. The next value of 0.375 shows that
            // the reset also turns the direction upwards.
            r.ResetToLowerBound();
            r.Update();
            Assert.Equal(0.375f, r.currentValue);
        }
    }
}
