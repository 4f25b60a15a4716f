// The program's managers (MEF container, hotkeys, settings) are single instances: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
