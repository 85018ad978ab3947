using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void GetInstanceCreatesTheManagersAndTheStateMachineEndsIdle()
    {
        Engine.RegisterPrefab("Parse", () => new GameObject("Parse"));
        GeneralGameManager gm = null;
        Engine.Run(() => gm = GeneralGameManager.GetInstance());
        Engine.Frames(5);

        GameObject master = GameObject.Find("_MasterGame");
        foreach (System.Type t in new[] { typeof(GeneralGameManager), typeof(AdsManager), typeof(StoreManager), typeof(LanguageManager),
            typeof(LevelGameManager), typeof(UserPlayerManager), typeof(InputManager), typeof(FacebookManager), typeof(Bravotec.Server.ServerCall) })
            Assert.True(master.GetComponent(t) != null, t.Name);
        Assert.True(InputManager.GetInstace().RaycastSingleObject);
        Assert.IsType<IdleGame>(gm.GetGeneralManagerState());
        gm.GetGeneralManagerState().ChangeToState("COREGAME");
        Assert.IsType<CoreGame>(gm.GetGeneralManagerState());
        Assert.Same(gm, GeneralGameManager.GetInstance());
        System.Console.WriteLine(string.Join("\n", Logs));
    }
}
