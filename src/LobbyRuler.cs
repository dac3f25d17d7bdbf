using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one BeastSpirit for each beast the player owns and rules the lobby's touches on them.
/// </summary>
public class LobbyRuler : MonoBehaviour
{
    public Text BeastCount;
    public FXDeactiveSelf MutantAlarm;
    public Image MutantAlarmIcon;
    public UIShopGamePart ShopGamePart = new UIShopGamePart();
    public UIBeastLevelList LevelBeast;

    // World distance within which a carried beast is let go on another.
    private const float unionReach = 1f;

    private List<BeastSpirit> spirits = new List<BeastSpirit>();
    private BeastSpirit spiritPrefab;

    public bool IsOnClickBeast { get; set; }
    public bool IsBeastTouchEnable { get; private set; }

    public void Initialize()
    {
        spiritPrefab = Resources.Load<BeastSpirit>("Lobby/BeastSpirit");
        IsBeastTouchEnable = true;

        MutantAlarm.gameObject.SetActive(false);
        MutantAlarmIcon.gameObject.SetActive(false);

        foreach (BeastData data in UserProperty.Beasts)
        {
            // A lane slot's beast is on the battle lane, not on the floor.
            makeSpirit(data, new Vector2(data.GridX, data.GridY), 1f, ePawnState.Lobby_Idle).gameObject.SetActive(!data.IsBattleMember);
        }
        RefreshBeastCountUI();
    }

    public BeastSpirit RequestBeastSummon(Vector2 pos)
    {
        return AddNewBeastSpirit(GameHost.GameDB.CreatorBeastID, pos, 1f, ePawnState.Lobby_Spawn);
    }

    public BeastSpirit AddNewBeastSpirit(int id, Vector3 pos, float scale, ePawnState state)
    {
        BeastData data = UserProperty.AddBeast(id);
        BeastSpirit spirit = makeSpirit(data, pos, scale, state);
        RefreshBeastCountUI();
        UserProperty.SaveData(true);
        return spirit;
    }

    public void RemoveBeastBaby(BeastSpirit spirit)
    {
        spirits.Remove(spirit);
        UserProperty.RemoveBeast(spirit.SelfData);
        foreach (KeyValuePair<int, BeastData> slot in new List<KeyValuePair<int, BeastData>>(UserProperty.BeastSlots))
        {
            if (slot.Value == spirit.SelfData)
            {
                UserProperty.BeastSlots.Remove(slot.Key);
            }
        }
        Destroy(spirit.gameObject);
        RefreshBeastCountUI();
        UserProperty.SaveData(true);
    }

    public void RequestBeastTouchEnable()
    {
        IsBeastTouchEnable = true;
    }

    public void RequestBeastTouchDisable()
    {
        IsBeastTouchEnable = false;
    }

    public void RequestBeastGetawayFromCreator()
    {
        UIBeastCreator creator = GameHost.Bind.Lobby.BeastCreator;
        Vector2 center = creator.transform.position;
        center.y += creator.PositionCorrectY;
        foreach (BeastSpirit spirit in spirits)
        {
            Vector2 offset = (Vector2)spirit.transform.position - center;
            if (offset.magnitude >= creator.Radius)
            {
                continue;
            }
            // Straight out of the creator's circle, or upward for one standing on its centre.
            Vector2 dir = offset.sqrMagnitude > 0f ? offset.normalized : Vector2.up;
            spirit.transform.position = center + dir * (creator.Radius + 0.5f);
            spirit.SetLobbyGrid();
        }
    }

    public void RequestAnnounceNewBeast(int id)
    {
        if (UserProperty.BeastBook.Contains(id))
        {
            return;
        }
        UserProperty.BeastBook.Add(id);
        UserProperty.SaveData(true);
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(id));
    }

    public BeastSpirit FindSpirit(BeastData data)
    {
        return spirits.Find(spirit => spirit.SelfData == data);
    }

    // Locked beasts, battle members and the last grade stay out of every merge.
    public bool IsUnionable(BeastData data)
    {
        return data.IsLock == false && data.IsBattleMember == false && getNextBeastID(data.ID) != 0;
    }

    // The beast of its own id that a carried beast is let go on, when the two may merge.
    public BeastSpirit FindUnionPair(BeastSpirit carried)
    {
        if (IsUnionable(carried.SelfData) == false)
        {
            return null;
        }
        return spirits.Find(spirit => spirit != carried && spirit.gameObject.activeSelf && spirit.SelfData.ID == carried.SelfData.ID
            && IsUnionable(spirit.SelfData) && Vector2.Distance(spirit.transform.position, carried.transform.position) < unionReach);
    }

    /// <summary>
    /// Two beasts of one id become one beast of the next grade where the first stood. Merge luck:
    /// at the union upgrade chance it jumps one grade further.
    /// </summary>
    public void UnionBeasts(BeastSpirit stay, BeastSpirit other)
    {
        int nextID = getNextBeastID(stay.SelfData.ID);
        double jumpChance = GameHost.GameDB.GetLobbyStatusRawValue(eLobbyStatus.UnionUpgradeChance, UserProperty.LobbyFuncLevel[eLobbyStatus.UnionUpgradeChance].Value);
        if (Random.value < jumpChance && getNextBeastID(nextID) != 0)
        {
            nextID = getNextBeastID(nextID);
        }

        Vector3 pos = stay.transform.position;
        RemoveBeastBaby(stay);
        RemoveBeastBaby(other);
        AddNewBeastSpirit(nextID, pos, 1f, ePawnState.Lobby_Idle);
        RequestAnnounceNewBeast(nextID);
    }

    // The next grade is the lowest table id above the beast's mutant, which is its id + 1; 0 when
    // the beast is the last grade.
    private static int getNextBeastID(int id)
    {
        int next = 0;
        foreach (int key in GameHost.GameDB.BeastDic.Keys)
        {
            if (key > id + 1 && (next == 0 || key < next))
            {
                next = key;
            }
        }
        return next;
    }

    public void ShowMutantAlarm(int id)
    {
        MutantAlarmIcon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);
        MutantAlarmIcon.gameObject.SetActive(true);
        MutantAlarm.PlayRandomDelay(0f, 0f, () => MutantAlarmIcon.gameObject.SetActive(false));
    }

    public static void RefreshBeastCountUI()
    {
        GameHost.LobbyRuler.BeastCount.text = string.Format("{0}/{1}", UserProperty.Beasts.Count, GameHost.GameDB.LobbySpace);
    }

    public void RewardEquipItem()
    {
        UserProperty.AddEquipItem();
    }

    private BeastSpirit makeSpirit(BeastData data, Vector3 pos, float scale, ePawnState state)
    {
        BeastSpirit spirit = Instantiate(spiritPrefab, this.transform);
        spirit.name = "Beast" + data.Serial;
        spirit.transform.position = pos;
        spirit.transform.localScale = Vector3.one * scale;
        spirit.gameObject.SetActive(true);
        spirit.Initialize(data, state);
        spirits.Add(spirit);
        return spirit;
    }
}
