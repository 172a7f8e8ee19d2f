using Xunit;

// The engine stand-in, the content store and the Lua environment are process-wide, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
