using UnityEngine;
using UniRx;

/// <summary>
/// Loads the world scene, hands it to GameHost and starts its lobby and battle parts.
/// </summary>
public class WorldPage : App.Page
{
    private SceneAsset<Scene_World> mainAsset = new SceneAsset<Scene_World>("Scene_World");

    public WorldPage(App app) : base(app)
    {
        this.mainAsset.GetLoadObservable().DoOnCompleted(bindWorld).Subscribe();
    }

    // The player may never come back from the background: keep what was played.
    public override void OnApplicationFocusOut()
    {
        UserProperty.SaveData(true);
    }

    void bindWorld()
    {
        GameHost.Bind = this.mainAsset.Bind;
        this.App.CurrentScene = eScene.World;
        // The title leaves sound effects muted after its start sound; the world plays them.
        this.App.Sound.Fx.Mute = false;

        SubScene_Lobby lobby = GameHost.Bind.Lobby;
        GameHost.GameScreen = new GameScreen(lobby);
        GameHost.LobbyRuler = lobby.Ruler;
        GameHost.BeastUncageFXPool = lobby.BeastCagePool;
        lobby.BeastCagePool.Initialize(Resources.Load<ItemBeastCage>("Lobby/ItemBeastCage"), 2, 1);
        lobby.MutantMachine.Window.gameObject.SetActive(false);
        lobby.Ruler.Initialize();
        lobby.BeastCreator.Initialize();
        lobby.LaneESCPool.Initialize();
        lobby.LaneSlot0.Initialize(0);
        lobby.LaneSlot1.Initialize(1);
        lobby.LaneSlot2.Initialize(2);
        lobby.BeastInfo.gameObject.SetActive(false);
        lobby.Ruler.LevelBeast.Initialize();
        lobby.MainMenu.Initialize();
        lobby.AutoCreator.Initialize();
        lobby.AutoUnion.Initialize();
        lobby.Tutorial.Initialize();
        lobby.CreatorSelector.Initialize();

        GameHost.ProjectileResFactory = new ProjectileResFactory(GameHost.Bind.Battle.transform);
        GameHost.InitializeBattle();
    }
}
