using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Collections;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class CollectionExtensionsTests
    {
        [Fact]
        public void RemoveLastRemovesTheLastSlotWhenItsValueAlsoOccursEarlier()
        {
            var list = new List<int> { 1, 2, 1 };

            int removed = list.RemoveLast();

            Assert.Equal(1, removed);
            Assert.Equal(new[] { 1, 2 }, list);
        }
    }
}
