using Xunit;

// The tests share the one Device_t.Instance and the WinForms message loop: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
