using Xunit;

// The sync code keeps its settings and service locator in statics; the tests set them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
