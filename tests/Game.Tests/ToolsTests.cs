using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests : GameTest
{
    [Fact]
    public void AnObjectPoolHandsOutCopiesOfItsTemplateGrowsWhenEmptyAndTakesThemBack()
    {
        var template = new GameObject("coin");
        var go = new GameObject("pool");
        go.SetActive(false);
        var pool = go.AddComponent<ObjectPool>();
        pool.template = template;
        pool.initialCount = 1;
        pool.id = "coins";
        go.SetActive(true);
        Run("wait 0.1");
        Assert.Same(pool, ObjectPool.GetPool("coins"));

        var first = pool.GetFromPool<GameObject>();
        var second = (GameObject)pool.GetFromPool();
        Assert.NotSame(first, second);
        Assert.NotSame(template, first);
        Assert.True(second.activeSelf);
        Assert.Null(second.transform.parent);

        pool.ReturnToPool(first);
        Assert.False(first.activeSelf);
        Assert.Same(go.transform, first.transform.parent);
        Assert.Same(first, pool.GetFromPool<GameObject>());

        go.SetActive(false);
        go.SetActive(true);
        Assert.Same(pool, ObjectPool.GetPool("coins"));
        Assert.NotNull(pool.GetFromPool<GameObject>());
        Object.Destroy(go);
        Run("wait 0.1");
        Assert.Null(ObjectPool.GetPool("coins"));
    }

    [Fact]
    public void AnInvokeThatCancelsItselfLeavesTheNextOnePending()
    {
        int later = 0;
        MonoBehaviourAPIBridge.UpdateHandler once = null;
        once = args => MonoBehaviourAPIBridge.CancelInvoke(once);
        MonoBehaviourAPIBridge.Invoke(once);
        MonoBehaviourAPIBridge.Invoke(args => later++, null, 0.5f);
        Run("wait 1");
        Assert.Equal(1, later);
    }

    [Fact]
    public void UtilsAndColorUtilsDoWhatTheirNamesSay()
    {
        var list = Enumerable.Range(0, 10).ToList();
        Utils.Shuffle(list);
        Assert.Equal(Enumerable.Range(0, 10), list.OrderBy(i => i));
        Assert.Equal(5f, Utils.Integrate(0f, 10f, 1f, 0.5f));

        var root = new GameObject("root");
        new GameObject("child").transform.parent = root.transform;
        Utils.SetLayerRecursively(root, 5);
        Assert.Equal(5, root.transform.GetChild(0).gameObject.layer);
        Assert.Same(root, Utils.GameObjectFromObject(root.AddComponent<ObjectPool>()));

        var color = ColorUtils.StringToColor("8000");
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), color);
        Assert.Equal("ff8000", ColorUtils.ColorToString(color));
        Assert.Equal(1, ColorUtils.StringToColor("zzzzzz").a);
    }
}
