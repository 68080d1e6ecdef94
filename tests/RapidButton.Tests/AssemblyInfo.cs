using Xunit;

// The tests share process-wide state (environment variables, the registry under HOME, the
// configuration), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
