namespace TWS_Constants
{
    /// <summary>
    /// What a colleague sees of a user's rule: its name, the number it forwards to (empty when not shown) and its state.
    /// </summary>
    public struct SRuleState
    {
        public string Guid;
        public string Name;
        public string ForwardNumber;
        public ERuleActivationState ActivationState;

        public SRuleState(string guid, string name, string forwardNumber, ERuleActivationState activationState)
        {
            Guid = guid;
            Name = name;
            ForwardNumber = forwardNumber;
            ActivationState = activationState;
        }
    }
}
