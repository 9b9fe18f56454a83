using Xunit;

// The tests use fixed ports and the one Unity stand-in scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
