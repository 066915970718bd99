using Xunit;

// Mono's Windows Forms is not safe for controls created on several threads at once (test classes
// that show forms in parallel crash the runtime now and then), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
