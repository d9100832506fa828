using UnityEngine;
using UnityEngine.UI;
using valteRo.AppBuilder;
using Xunit;

public class ScrollPanelTests : SceneTest
{
    [Fact]
    public void CreateChildrenRebuildsTheGridWithItemCountNamedCopies()
    {
        var go = Inactive("Panel");
        var panel = go.AddComponent<ScrollPanel>();
        var grid = new GameObject("Grid").AddComponent<GridLayoutGroup>();
        grid.transform.parent = go.transform;
        // Two old children must go: the count ends at 3, not 5.
        new GameObject("Old").transform.parent = grid.transform;
        new GameObject("Old").transform.parent = grid.transform;
        // The prefab is inactive, yet its copies must come out active.
        var item = Inactive("Item");
        item.AddComponent<ScrollItem>();
        panel.grid = grid;
        panel.itemPrefab = item;
        panel.itemCount = 3;
        go.SetActive(true);
        StandIn.Frame();

        panel.CreateChildren();
        Assert.Equal(3, grid.transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            var child = grid.transform.GetChild(i).gameObject;
            // Copies keep the prefab's name exactly.
            Assert.Equal("Item", child.name);
            Assert.True(child.activeSelf);
            Assert.NotNull(child.GetComponent<ScrollItem>());
        }

        // Zero items leaves the grid empty.
        panel.itemCount = 0;
        panel.CreateChildren();
        Assert.Equal(0, grid.transform.childCount);
    }
}
