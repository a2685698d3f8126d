// The first native call of a process sets the library's DllImport resolver (WrapperGlue.SetDllImportResolver),
// which is not meant to run on several threads at once: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
