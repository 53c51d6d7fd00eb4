// The engine stand-in is one process-wide scene, as Unity's is: tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
