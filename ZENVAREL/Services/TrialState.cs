namespace ZENVAREL.Services
{
    /// <summary>
    /// Indicates the Evaluation State of the current instance.
    /// </summary>
    public enum TrialState
    {
        /// <summary>
        /// Trial State not determined
        /// </summary>
        Invalid,
        /// <summary>
        /// Trial has not been activated yet, it will be when we reach state @ref (TrialState.TrialActive)
        /// </summary>
        TrialInactive,
        /// <summary>
        /// The trial period is active
        /// </summary>
        TrialActive,
        /// <summary>
        /// The trial period has expired and we are in TrialExpired state and not registered
        /// </summary>
        TrialExpired,
        /// <summary>
        /// The product has been registered - has bypassed the trial
        /// </summary>
        Registered,
        /// <summary>
        /// The internal registration validity check failed.
        /// </summary>
        InvalidRegistration,
    }
}
