using Xunit;

// The update client is a process-wide singleton with one settings file: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
