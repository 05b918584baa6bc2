using Xunit;

// The Unity stand-in is one engine for the whole process: tests that run frames must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
