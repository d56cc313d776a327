using Xunit;

// The Unity stand-in is one global player, as Unity is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
