namespace EddsXNAPatternsV2.FiniteStateMachines
{
    /// <summary>
    /// One state of an FSMFiniteStateMachine. The machine sets parentMachine when the state is
    /// added, then calls Enter when it becomes current, Update and CheckTransition each update,
    /// and Exit when it is left.
    /// </summary>
    public abstract class FSMState
    {
        public FSMFiniteStateMachine parentMachine;

        public virtual void Enter() { }
        public virtual void Update() { }
        public virtual void CheckTransition() { }
        public virtual void Exit() { }

        /// <summary>
        /// Called once parentMachine is set, so a derived state can keep a typed link to its machine.
        /// </summary>
        protected virtual void AddDerivedClassesParentLink() { }

        internal void SetParentMachine(FSMFiniteStateMachine machine)
        {
            parentMachine = machine;
            AddDerivedClassesParentLink();
        }

        /// <summary>
        /// True once any change has been requested and not yet carried out by the machine.
        /// </summary>
        public bool IsStateChangePending { get { return parentMachine.IsStateChangePending; } }

        public void RequestStateChange(int stateID)
        {
            parentMachine.RequestStateChange(stateID);
        }

        public void RequestStateChange(int stateID, bool runNextStateAfterThisOne)
        {
            parentMachine.RequestStateChange(stateID, runNextStateAfterThisOne);
        }
    } // end class
}
