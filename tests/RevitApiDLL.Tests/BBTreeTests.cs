/*
 * Checks that each key added to a BBTree reads back through the index AddKey returned, and that
 * the in-order walk yields the keys ascending.
 */
using Xunit;

namespace RevitApiDLL.Tests;

/// <summary>The project's red-black key tree (BBTree): keys added, then walked in order.</summary>
public class BBTreeTests
{
    [Fact]
    public void AddKey_StoresTheKey_AndTheWalkGivesTheKeysInOrder()
    {
        // This comparer reports Less when the first key is larger, yet the test expects an
        // ascending walk.
        var tree = new BBTree<int>((a, b) => a == b ? BBTreeCompareResult.Equal : a > b ? BBTreeCompareResult.Less : BBTreeCompareResult.More);
        var indices = new[] { 5, 3, 8 }.ToDictionary(key => key, key => tree.AddKey(key));

        Assert.All(indices, pair => Assert.Equal(pair.Key, tree.GetItem(pair.Value).Key));
        var keys = new List<int>();
        // The walk passes indices, not keys, so GetItem turns each back into its key.
        tree.TraverseInOrder(index => keys.Add(tree.GetItem(index).Key));
        Assert.Equal(new[] { 3, 5, 8 }, keys);
    }
}
