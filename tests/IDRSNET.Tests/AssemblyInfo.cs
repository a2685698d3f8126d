// Some tests change engine-wide state (the CIDRSSetup logger, the registered barcode engines and image
// plugins, the process's standard output): the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
