using Xunit;

// WinForms under Mono starts its X connection once per process: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
