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
            makeSpirit(data, new Vector2(data.GridX, data.GridY), 1f, ePawnState.Lobby_Idle);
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
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(id));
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
