using System.Collections.Generic;

namespace EddsXNAPatternsV2.FiniteStateMachines
{
    /// <summary>
    /// Holds states by integer id. The constructor builds them (BuildDerivedStateMachine) and then
    /// picks the start state (SetDefaultState). A state change is only requested; the machine
    /// carries it out at its next update (old state's Exit, then new state's Enter), and when
    /// several are requested before that, the last one stands. Each update runs the current
    /// state's Update, then its CheckTransition. When the change standing after them was asked for
    /// with runNextStateAfterThisOne, it is carried out at once and the new state is run in the
    /// same update.
    /// </summary>
    public abstract class FSMFiniteStateMachine
    {
        Dictionary<int, FSMState> states;
        int firstStateID;

        FSMState currentState;
        int currentStateID;

        bool stateChangePending;
        int requestedStateID;
        bool runRequestedStateThisUpdate;

        protected FSMFiniteStateMachine()
        {
            states = new Dictionary<int, FSMState>();
            firstStateID = (int)FSMStates_Default.NoState;
            ResetToNoStateSet();

            BuildDerivedStateMachine();
            SetDefaultState();
        }

        protected virtual void BuildDerivedStateMachine() { }

        /// <summary>
        /// When building requested no state, the first state added is requested.
        /// </summary>
        protected virtual void SetDefaultState()
        {
            if (!stateChangePending && states.Count > 0)
            {
                RequestStateChange(firstStateID);
            }
        }

        public void AddState(int stateID, FSMState state)
        {
            if (states.Count == 0)
            {
                firstStateID = stateID;
            }
            states[stateID] = state;
            state.SetParentMachine(this);
        }

        public bool IsStateChangePending { get { return stateChangePending; } }

        public void RequestStateChange(int stateID)
        {
            RequestStateChange(stateID, false);
        }

        public void RequestStateChange(int stateID, bool runNextStateAfterThisOne)
        {
            stateChangePending = true;
            requestedStateID = stateID;
            runRequestedStateThisUpdate = runNextStateAfterThisOne;
        }

        /// <summary>
        /// Forgets the current state (without its Exit) and any pending request.
        /// </summary>
        public void ResetToNoStateSet()
        {
            currentState = null;
            currentStateID = (int)FSMStates_Default.NoState;
            stateChangePending = false;
            runRequestedStateThisUpdate = false;
        }

        public int GetCurrentStateID()
        {
            return currentStateID;
        }

        public string DebugHelper_GetCurrentStatesClassName()
        {
            if (currentState == null)
            {
                return FSMStates_Default.NoState.ToString();
            }
            return currentState.GetType().Name;
        }

        /// <summary>
        /// Run by Update_Version2_ForAIMachine before the state, so the AI machine can update its
        /// target and request a state for it.
        /// </summary>
        public virtual void HackForAIMachine_UpdateHumanTargetInfo() { }

        public void Update_ForMoveStates()
        {
            UpdateStates();
        }

        public void Update_Version2_ForAIMachine()
        {
            HackForAIMachine_UpdateHumanTargetInfo();
            UpdateStates();
        }

        void UpdateStates()
        {
            ChangeStateIfRequested();
            if (currentState == null)
            {
                return;
            }
            currentState.Update();
            currentState.CheckTransition();

            if (stateChangePending && runRequestedStateThisUpdate)
            {
                ChangeStateIfRequested();
                currentState.Update();
                currentState.CheckTransition();
            }
        }

        void ChangeStateIfRequested()
        {
            if (!stateChangePending)
            {
                return;
            }
            int stateID = requestedStateID;
            stateChangePending = false;
            runRequestedStateThisUpdate = false;

            if (currentState != null)
            {
                currentState.Exit();
            }
            currentStateID = stateID;
            currentState = states[stateID];
            currentState.Enter();
        }
    } // end class
}
