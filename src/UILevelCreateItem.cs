/*
 * Drives one candy-priced lobby upgrade row. SetItemType must run first because the string setup,
 * the info refresh and the click handler all read ItemType. InitializeStrings also caches
 * LobbyRuler, which ReloadLevelInfo needs for the Space case. A LevelUp click requests the
 * level-up, refreshes whichever lobby system that type affects and plays the row's pop effect. The
 * OverClock subclass swaps the level-up for a repeatable timed purchase: a micro-coroutine summons
 * beasts and runs merges until the bought time runs out.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UILevelCreateItem : UILevelItem
{
    public UIStringController ItemDescript;

    public UIStringController StatusName;
    public UIStringController StatusValue;

    private eLobbyStatus ItemType;
    private LobbyRuler LobbyRuler;

    public virtual void ReloadInfo()
    {
        var data = GameHost.GameDB;

        // At max level no cost is looked up, so this int.MaxValue starting value is what gets
        // passed to SetButtonStateCandy.
        long lvUpCost = int.MaxValue;

        var nowLevel = UserProperty.LobbyFuncLevel[ItemType].Value;
        Level.text = nowLevel.ToString();
        var nowResult = data.GetLobbyStatusRawValue(ItemType, nowLevel);
        StatusValue.Value = nowResult;

        // The max-level check is keyed by type alone; the level in nowLevel is not passed in.
        if (data.IsLobbyStatusMaxLevel(ItemType))
        {
            LevelUp.enabled = false;
            MaxLevelMask.SetActive(true);
        }
        else
        {
            LevelUp.enabled = true;
            MaxLevelMask.SetActive(false);

            lvUpCost = data.GetLobbyStatusLevelUpCost(ItemType);
            Cost.text = string.Format("{0:#,##0}", lvUpCost);

            var nextResult = data.GetLobbyStatusRawValue(ItemType, nowLevel + 1);
            // Next shows the size of the step between levels. For example, raw values of 10 now
            // and 8 next give 2, so a stat that drops as it levels up still shows a positive
            // amount.
            Next.Value = System.Math.Abs(nextResult - nowResult);
        }
        SetButtonStateCandy(lvUpCost);
    }

    public virtual void SetItemType(eLobbyStatus type)
    {
        ItemType = type;
        Icon.sprite = App.Instance.UIElements.CreateIconDic[type];
    }

    public virtual void InitializeStrings()
    {
        LobbyRuler = GameHost.LobbyRuler;

        // At level 0, AutoCreate and AutoUnion show their own unlock text. Every other case,
        // including those two at level 1 or above, uses the GameData string lookups below.
        bool indivInit = false;
        if (UserProperty.LobbyFuncLevel[ItemType].Value == 0)
        {
            if (ItemType == eLobbyStatus.AutoCreate)
            {
                indivInit = true;
                ItemName.ChangeStringID(50300045);
                ItemDescript.ChangeStringID(50300046);
                Next.ChangeStringID(50300047);
            }
            else if (ItemType == eLobbyStatus.AutoUnion)
            {
                indivInit = true;
                ItemName.ChangeStringID(50300055);
                ItemDescript.ChangeStringID(50300056);
                Next.ChangeStringID(50300057);
            }
        }

        if (indivInit == false)
        {
            int stringIDName = GameData.GetStringIDLobbyFuncItemName(ItemType);
            ItemName.ChangeStringID(stringIDName);

            int stringIDDescript = GameData.GetStringIDLobbyFuncDescript(ItemType);
            ItemDescript.ChangeStringID(stringIDDescript);

            int stringIDNext = GameData.GetStringIDLobbyFuncNext(ItemType);
            Next.ChangeStringID(stringIDNext);
        }

        // The value name and unit are set whatever the level, after either branch above.
        int stringIDValueName = GameData.GetStringIDLobbyFuncValueName(ItemType);
        StatusName.ChangeStringID(stringIDValueName);

        int stringIDValueUnit = GameData.GetStringIDLobbyFuncValueUnit(ItemType);
        StatusValue.ChangeStringID(stringIDValueUnit);
    }

    public virtual void InitializeButton()
    {
        // First().Repeat() re-subscribes after each click, so the handler fires once per click and
        // keeps listening for the life of the row.
        LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ =>
        {
            UserProperty.RequestCreateLevelUp(ItemType);
            RequestLevelUpHaptic();
            // Runs after the level-up request, so the "== 1" checks in ReloadLevelInfo see the new
            // level.
            ReloadLevelInfo();
            RunLevelUpFX();
        });
    }

    protected virtual void ReloadLevelInfo()
    {
        switch (ItemType)
        {
            case eLobbyStatus.Space:
                LobbyRuler.RefreshBeastCountUI();
                break;
            case eLobbyStatus.CreatorTime:
                GameHost.Bind.Lobby.BeastCreator.ReloadCreateTimeInfo();
                break;
            case eLobbyStatus.CreatorMaxCount:
                GameHost.Bind.Lobby.BeastCreator.ReloadMaxStackInfo();
                break;
            case eLobbyStatus.AutoCreate:
                // A level of 1 right after a level-up means the feature has just been unlocked
                // from 0. The automatic run starts, and the strings switch from the unlock text to
                // the normal text before the info is redrawn.
                if (UserProperty.LobbyFuncLevel[ItemType].Value == 1)
                {
                    GameHost.Bind.Lobby.AutoCreator.StartAuto();
                    InitializeStrings();
                    ReloadInfo();
                }
                break;
            case eLobbyStatus.AutoUnion:
                if (UserProperty.LobbyFuncLevel[ItemType].Value == 1)
                {
                    GameHost.Bind.Lobby.AutoUnion.StartAuto();
                    InitializeStrings();
                    ReloadInfo();
                }
                break;
            case eLobbyStatus.UnionUpgradeChance:
                break;
            case eLobbyStatus.CreatorUpgrade:
                if (UserProperty.LobbyFuncLevel[ItemType].Value == 1)
                {
                    GameHost.Bind.Lobby.CreatorSelector.Tutorial.ShowTutorial();
                }
                break;
        }
    }
}

/// <summary>
/// Reuses the upgrade row for a repeatable overclock purchase. SetItemType ignores its argument and
/// always uses the OverClock icon, and ReloadInfo only rechecks whether candy covers OverClockCost.
/// </summary>
public class UILevelCreateItemOverClock : UILevelCreateItem
{
    private eLobbyStatus OverClock;
    private System.IDisposable overClockEvent;
    private int overClockCost
    {
        get
        {
            return GameHost.GameDB.OverClockCost;
        }
    }

    public override void ReloadInfo()
    {
        SetButtonStateCandy(overClockCost);
    }

    public override void SetItemType(eLobbyStatus type)
    {
        OverClock = eLobbyStatus.OverClock;
        Icon.sprite = App.Instance.UIElements.CreateIconDic[OverClock];
    }

    public override void InitializeStrings()
    {
        Cost.text = string.Format("{0:#,###}", overClockCost);
    }

    public override void InitializeButton()
    {
        LevelUp.OnClickAsObservable().First().Repeat().Subscribe(_ =>
        {
            // Nothing below runs unless TakeOut returns true.
            if (UserProperty.Candy.TakeOut(overClockCost))
            {
                UserProperty.OverClockExecuteCount.Value += 1;
                // The remaining time is set back to the full duration rather than added to, so
                // buying during a run restarts the countdown.
                UserProperty.OverClockRemainTime = GameHost.GameDB.WorkTimeOverClock.TotalSeconds;
                GameHost.Bind.Lobby.BeastCreator.SetOverClockCreateTime();

                // A new purchase restarts the running overclock rather than running a second one.
                if (overClockEvent != null)
                    overClockEvent.Dispose();
                overClockEvent = Observable.FromMicroCoroutine(OverClockEvent).Subscribe();
            }
        });
    }

    /// <summary>
    /// Counts OverClockRemainTime down in unscaled time. It summons a beast at a random spot inside
    /// the fence every OverClockAutoCreateTime seconds. It runs a full auto-union every
    /// OverClockAutoUnionTime seconds. A splash message is shown at the start and again at the end.
    /// </summary>
    private IEnumerator OverClockEvent()
    {
        float elapseCreate = 0;
        float elapseUnion = 0;

        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50300076));
        // Invokes the first main-menu tab's click so that the tab is selected while the overclock
        // runs.
        GameHost.Bind.Lobby.MainMenu.TabElements[0].Button.onClick.Invoke();

        FXDestroySelf fx = App.Instance.FXElements.OverClockFX;

        yield return null;
        // Counts unions so the floor effect plays on every fourth one, for example after unions 4,
        // 8 and 12.
        int fxBuffer = 0;

        while (UserProperty.OverClockRemainTime > 0)
        {
            yield return null;

            UserProperty.OverClockRemainTime -= Time.unscaledDeltaTime;
            elapseCreate += Time.unscaledDeltaTime;
            elapseUnion += Time.unscaledDeltaTime;

            if (elapseCreate >= GameHost.GameDB.OverClockAutoCreateTime)
            {
                // The timers reset to zero instead of having the interval subtracted, so any
                // overshoot on the frame is dropped and each interval runs slightly long.
                elapseCreate = 0;
                Vector2 pos = GameHost.Bind.Lobby.GetRandomPosInsideFence(3);
                GameHost.Bind.Lobby.BeastCreator.SummonBeast(pos);
            }

            if (elapseUnion >= GameHost.GameDB.OverClockAutoUnionTime)
            {
                elapseUnion = 0;
                GameHost.Bind.Lobby.AutoUnion.ExecuteAutoUnion(unionAll: true);

                fxBuffer++;
                if (fxBuffer == 4)
                {
                    GameObject instant = Instantiate(fx.gameObject);
                    instant.transform.position = GameHost.Bind.Lobby.Floor.transform.position;
                    instant.GetComponent<FXDestroySelf>().Play();
                    fxBuffer = 0;
                }
            }

            // While the app is paused the loop only waits, so the remaining time and the two
            // timers do not advance.
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
        }
        // Once the time runs out, the creator's create-time display is reloaded from its normal
        // settings.
        GameHost.Bind.Lobby.BeastCreator.ReloadCreateTimeInfo();
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50300077));
        System.GC.Collect();
    }
}
