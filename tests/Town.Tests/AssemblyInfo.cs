using Xunit;

// The engine stand-in is one static host: tests share it, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
