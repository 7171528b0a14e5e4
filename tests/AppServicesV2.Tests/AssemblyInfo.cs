using Xunit;

// Windows Forms under Mono runs on one UI thread: the tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
