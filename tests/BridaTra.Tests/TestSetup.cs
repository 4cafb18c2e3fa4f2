using Xunit;

// The tests share one database file and the configured folders, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
