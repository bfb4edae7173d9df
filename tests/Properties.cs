using Xunit;

//Message boxes are shown and closed on one thread at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
