using UnityEngine;
using Xunit;

public class PoolTests : SceneTest
{
    [Fact]
    public void ThePoolHandsOutTakesBackAndReusesObjectsByResourcePath()
    {
        PoolManager pool = PoolManager.GetInstance();
        // An unknown resource path gives null rather than throwing.
        Assert.Null(pool.InstantiatePoolObject("NoSuchPrefab", Vector3.zero));
        MyObject first = pool.InstantiatePoolObject("ScoreUI", new Vector3(1, 2, 0));
        MyObject second = pool.InstantiatePoolObject("ScoreUI", Vector3.zero);
        Assert.Equal("ScoreUI", first.name);
        Assert.True(first.isPoolObject);
        Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
        Assert.NotSame(first, second);

        GameObject handed = first.gameObject;
        // The handle is passed by ref so the caller's copy is cleared. The object itself stays
        // alive, inactive and under PoolParent, ready for reuse.
        pool.DestroyPoolObject(ref handed, "ScoreUI");
        Assert.Null(handed);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal("PoolParent", first.transform.parent.name);
        Assert.True(second.gameObject.activeSelf);

        // The pool reuses the instance that was handed back. It is reactivated, moved to the new
        // position and detached from PoolParent.
        MyObject again = pool.InstantiatePoolObject("ScoreUI", new Vector3(3, 0, 0));
        Assert.Same(first, again);
        Assert.True(again.gameObject.activeSelf);
        Assert.Null(again.transform.parent);

        // An object made outside the pool is destroyed outright. The following step lets the
        // deferred destroy happen, and the null check relies on Unity's overloaded equality.
        MiniGameUIScore loose = (Object.Instantiate(Resources.Load("ScoreUI")) as GameObject).GetComponent<MiniGameUIScore>();
        Engine.Step();
        Engine.Run(() => loose.DestroyMyObject());
        Engine.Step();
        Assert.True(loose == null);

        // CleanAll leaves objects that are still handed out usable.
        pool.CleanAll();
        Engine.Run(() => second.GetComponent<MiniGameUIScore>().ExecuteBehaviour(Vector2.zero, "+5"));
        Assert.Equal("+5", second.GetComponent<TextMesh>().text);
    }
}
