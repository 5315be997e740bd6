using Xunit;

// The engine stand-in's world is one per process, as Unity's is, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
