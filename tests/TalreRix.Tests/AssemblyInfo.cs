using Xunit;

// The agent and the GUI tests share the process's statics (data folders, Remoting channels): run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
