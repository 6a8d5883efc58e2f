// The parts keep process-wide state (Configuration, project cache, log folder): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
