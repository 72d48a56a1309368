namespace EddsXNAPatternsV2.FiniteStateMachines
{
    /// <summary>
    /// State ids every machine knows. NoState is below every enum-based id (those start at 0).
    /// </summary>
    public enum FSMStates_Default
    {
        NoState = -1
    }
}
