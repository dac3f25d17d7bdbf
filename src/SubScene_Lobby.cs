using UnityEngine;

/// <summary>
/// The lobby bind of the world scene: the fenced floor where beasts stand and the lobby's parts.
/// </summary>
public class SubScene_Lobby : MonoBehaviour
{
    // The fence in world units: x..y horizontally, z..w vertically; the floor the lobby camera
    // shows between the machines' row and the lane slots' row.
    public Vector4 LobbyFence = new Vector4(-8.4f, 8.4f, -10.5f, 10.5f);
    public float BeastRenderLimitY = 14f;

    public LobbyRuler Ruler;
    public UIBeastCreator BeastCreator;
    public UIBeastTrash BeastTrash;
    public UIMutantMachine MutantMachine;
    public BeastCagePool BeastCagePool;
    public UILaneESCPool LaneESCPool;
    public UILaneESCAnimation LaneESCAnimation;
    public UIBeastLaneSlot LaneSlot0;
    public UIBeastLaneSlot LaneSlot1;
    public UIBeastLaneSlot LaneSlot2;
    public UIBeastInfoWindow BeastInfo;

    public AutoCreator AutoCreator;
    public AutoUnion AutoUnion;
    public UICloudService CloudExecuter;
    public ParticleSystem LevelUpFX;
    public UIMainMenu MainMenu;
    public GameObject Floor;
    public GameObject FloorMesh;
    public RectTransform LobbyAreaRect;
    public UITutorial Tutorial;
    public UIBeastCreatorSelector CreatorSelector;

    public UIShopMargin ShopIAPMargin;
    public UIShopIAPPartGrowthItem ShopIAPGrowthElement;
    public UIShopIAPPartPackItem ShopIAPPackageElement;
    public UIShopBookTypeElement ShopIAPElement;
    public Color[] ShopIAPGrowthPackColors = { Color.green, Color.cyan, Color.blue, Color.magenta, Color.red };

    // The scene's layout: the trash and the mutant machine stand apart at the lobby's lower corners,
    // the three lane slots in a row along its top.
    void Awake()
    {
        BeastTrash.transform.position = new Vector2(-6.75f, -12f);
        MutantMachine.transform.position = new Vector2(6.75f, -12f);
        LaneSlot0.transform.position = new Vector2(-4.5f, 12f);
        LaneSlot1.transform.position = new Vector2(0f, 12f);
        LaneSlot2.transform.position = new Vector2(4.5f, 12f);
    }

    public Vector2 GetRandomPosInsideFence(float margin)
    {
        return new Vector2(Random.Range(LobbyFence.x + margin, LobbyFence.y - margin), Random.Range(LobbyFence.z + margin, LobbyFence.w - margin));
    }
}
