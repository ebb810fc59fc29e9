using Xunit;

// The editor and the runtime keep global state (the default repo, open windows), as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
