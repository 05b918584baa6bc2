using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The Unity stand-in is one engine for the whole process: tests that run frames must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("WorldLast", "Game.Tests")]

// The world's collection runs after every other one, which start the game anew (see World).
public class WorldLast : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        return testCollections.OrderBy(collection => collection.DisplayName == World.Name ? 1 : 0);
    }
}
