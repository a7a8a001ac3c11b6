using Xunit;

// The library keeps static state (g_Map, the solver hold) and the tests read the trace log, so
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
