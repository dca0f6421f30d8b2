using Xunit;

// The engine stand-in is one process-wide player, as Unity is: tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
