using Xunit;

// WinForms under Mono is not safe with forms created on several threads at once (a native crash in the
// text renderer was seen), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
