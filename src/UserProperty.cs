/*
 * Keeps the player's state in static fields and saves all of it as one JSON string under one
 * PlayerPrefs key. Load reads that string, or starts from SaveState's defaults when there is none,
 * and apply writes it into the existing holders. SaveData builds a fresh SaveState with capture on
 * every call. While saves are disabled, SaveData does nothing, until a cloud download is applied
 * or cancelled. Cool times are kept only in memory: Load clears them and SaveState has no field
 * for them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state.
/// </summary>
public static class UserProperty
{
    /// <summary>
    /// The single PlayerPrefs key for the whole save; the cloud copy is the same JSON.
    /// </summary>
    private const string SAVE_KEY = "UserProperty";

    /// <summary>
    /// Gold and Candy hold one amount per ePropertyCode; capture and apply store them as lists in
    /// ePropertyCode order.
    /// </summary>
    public static PropertyIODouble Gold = new PropertyIODouble();
    public static PropertyIO Candy = new PropertyIO();
    public static LongEnc Meat = new LongEnc();
    public static IntEnc CreatorStack = new IntEnc();
    public static IntEnc BeastSummonCount = new IntEnc();
    public static IntEnc OverClockExecuteCount = new IntEnc();
    public static IntEnc AccountLevel = new IntEnc();
    public static LongEnc MaxClearStage = new LongEnc();
    public static LongEnc CurrentStage = new LongEnc();

    /// <summary>
    /// Each table gets one IntEnc per enum member when the class is first used. Levels are saved as
    /// arrays by their position in Values, not by name, so inserting or reordering enum members
    /// moves saved levels onto other members.
    /// </summary>
    public static Dictionary<eLobbyStatus, IntEnc> LobbyFuncLevel = makeLevels<eLobbyStatus>();
    public static Dictionary<eBattleItem, IntEnc> BattleFuncLevel = makeLevels<eBattleItem>();
    public static Dictionary<eInvent, IntEnc> InventLevel = makeLevels<eInvent>();
    public static Dictionary<eStat, IntEnc> EquipLevel = makeLevels<eStat>();
    public static Dictionary<int, int> BeastLevel = new Dictionary<int, int>();

    public static List<BeastData> Beasts = new List<BeastData>();
    /// <summary>
    /// Keyed by slot number; after apply, a slotted beast is the same object as its entry in Beasts
    /// when the serials match.
    /// </summary>
    public static Dictionary<int, BeastData> BeastSlots = new Dictionary<int, BeastData>();
    public static Queue<BeastData> BeastEscQueue = new Queue<BeastData>();
    public static List<int> BeastBook = new List<int>();
    public static List<string> PurchasedPackages = new List<string>();
    public static List<string> PurchasedGrowthPackages = new List<string>();

    public static int Tutorial;
    public static int ClearAllStage;
    public static float SFX;
    public static float BGM;
    public static double OverClockRemainTime;
    public static bool ActiveCreatorUpgrade;
    public static bool IsClearedTutorialCreatorSelector;

    /// <summary>
    /// False from the start of Load until apply has finished, so it stays false if the saved JSON
    /// cannot be read.
    /// </summary>
    public static bool IsLoadProcessFinished { get; private set; }

    /// <summary>
    /// The last serial handed out; it is saved so that reloaded beasts and new ones never share a
    /// serial.
    /// </summary>
    private static ulong lastSerial;
    /// <summary>
    /// Set by each save that is not disabled; AddBeastStackForSleepTime counts the time since it.
    /// </summary>
    private static DateTime lastSaveTime;
    private static bool isSaveDisabled;
    /// <summary>
    /// Starts are Time.time values, which restart with the app, so they cannot be saved.
    /// </summary>
    private static Dictionary<eCoolTime, float> coolTimeStarts = new Dictionary<eCoolTime, float>();

    public static void Load()
    {
        IsLoadProcessFinished = false;
        isSaveDisabled = false;
        coolTimeStarts.Clear();
        // With no saved key the default is an empty string, which leads to a new SaveState with a
        // new player's values.
        string saved = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        apply(string.IsNullOrEmpty(saved) ? new SaveState() : JsonUtility.FromJson<SaveState>(saved));
        IsLoadProcessFinished = true;
    }

    public static void SaveData(bool flush)
    {
        if (isSaveDisabled)
            return;
        // A skipped save leaves this time unchanged.
        lastSaveTime = DateTime.UtcNow;
        PlayerPrefs.SetString(SAVE_KEY, GetSaveDataMetaForCloud());
        // Without flush, PlayerPrefs holds the value in memory until Unity writes it to disk.
        if (flush)
            PlayerPrefs.Save();
    }

    // While a cloud download runs, a local save would overwrite what it is about to restore.
    public static void SetDisableSave()
    {
        isSaveDisabled = true;
    }

    // The download was paused for and saves were stopped for; giving it up restores both.
    public static void OnCancelCloudDownload()
    {
        isSaveDisabled = false;
        App.Instance.RequestResumeGame();
    }

    public static string GetSaveDataMetaForCloud()
    {
        return JsonUtility.ToJson(capture());
    }

    public static void LoadUserPropertyFromCloud(string meta)
    {
        // Saves are enabled again only after apply, and SaveData comes after that; in the other
        // order, the save would be skipped. Unreadable JSON throws here, and saves stay disabled.
        apply(JsonUtility.FromJson<SaveState>(meta));
        isSaveDisabled = false;
        SaveData(true);
        App.Instance.UI.DismissBlocker();
        App.Instance.RequestResumeGame();
    }

    public static BeastData AddBeast(int id)
    {
        // The serial is pre-incremented, so a new player's first beast gets 1. A new beast starts
        // with its full stamina from the game data.
        BeastData data = new BeastData(id, ++lastSerial, false, GameHost.GameDB.GetBeastMaxStamina(id));
        Beasts.Add(data);
        return data;
    }

    public static void RemoveBeast(BeastData data)
    {
        // Removes by reference, from Beasts only; slots and the escape queue are not touched here.
        Beasts.Remove(data);
    }

    public static void AddEquipItem()
    {
        Array stats = Enum.GetValues(typeof(eStat));
        // Random.Range with ints excludes its maximum, so each of the 8 eStat members has a 1 in 8
        // chance.
        EquipLevel[(eStat)stats.GetValue(UnityEngine.Random.Range(0, stats.Length))].Value++;
    }

    public static void AddBeastStack(int count)
    {
        int max = GameHost.GameDB.CreatorMaxStack;
        // The stack is raised up to the maximum but is never lowered here: with a maximum of 10, a
        // stack of 8 plus 5 gives 10, and a stack already at 10 or above stays as it is.
        if (CreatorStack.Value < max)
            CreatorStack.Value = Math.Min(CreatorStack.Value + count, max);
    }

    // One charge for each full creator time since the last save or pause.
    public static void AddBeastStackForSleepTime()
    {
        DateTime now = DateTime.UtcNow;
        double slept = (now - lastSaveTime).TotalSeconds;
        // Whole charges only: with a creator time of 60 s, 150 s asleep gives 2. The remaining 30
        // s are dropped, because the clock restarts from now. A clock that went backwards gives
        // nothing.
        if (slept > 0)
            AddBeastStack((int)(slept / GameHost.GameDB.CreatorTime));
        lastSaveTime = now;
    }

    public static void RequestCreateLevelUp(eLobbyStatus type)
    {
        GameData db = GameHost.GameDB;
        // With less candy than the cost, or at the maximum level, nothing changes.
        if (db.IsLobbyStatusMaxLevel(type) || Candy.Value < db.GetLobbyStatusLevelUpCost(type))
            return;
        // The level rises before the candy is spent, so what reloads on the candy change sees it.
        long cost = db.GetLobbyStatusLevelUpCost(type);
        LobbyFuncLevel[type].Value++;
        Candy.TakeOut(cost);
    }

    // A running cool time is kept unless restart is asked; it counts game time.
    public static void SetStartCoolTime(eCoolTime type, bool restart)
    {
        // The first call always starts the timer, because a type with no start counts as over.
        if (restart || IsUnderCoolTime(type) == false)
            coolTimeStarts[type] = Time.time;
    }

    public static bool IsUnderCoolTime(eCoolTime type)
    {
        return GetRemainCoolTimeRate(type) < 1f;
    }

    // Rises from 0 when the cool time starts to 1 when it is over.
    public static float GetRemainCoolTimeRate(eCoolTime type)
    {
        float start;
        if (coolTimeStarts.TryGetValue(type, out start) == false)
            return 1f;
        // With a cool time of 10 s started 4 s ago, the rate is 0.4; it reaches 1 at 10 s and is
        // clamped there.
        return Mathf.Clamp01((Time.time - start) / GameHost.GameDB.GetCoolTime(type));
    }

    private static Dictionary<T, IntEnc> makeLevels<T>()
    {
        Dictionary<T, IntEnc> levels = new Dictionary<T, IntEnc>();
        foreach (T type in Enum.GetValues(typeof(T)))
            levels.Add(type, new IntEnc());
        return levels;
    }

    private static int[] captureLevels<T>(Dictionary<T, IntEnc> levels)
    {
        List<int> values = new List<int>();
        foreach (IntEnc level in levels.Values)
            values.Add(level.Value);
        // The array follows the order of the dictionary's Values, which applyLevels walks in the
        // same way.
        return values.ToArray();
    }

    private static void applyLevels<T>(Dictionary<T, IntEnc> levels, int[] values)
    {
        int i = 0;
        foreach (IntEnc level in levels.Values)
        {
            // A null array, as for a new player, sets every level to 0. With a short array, the
            // members past its end get 0, and extra values are ignored.
            level.Value = values != null && i < values.Length ? values[i] : 0;
            i++;
        }
    }

    private static SaveState capture()
    {
        SaveState state = new SaveState();
        // Enum.GetValues lists FREE_GAME before PAID, so index 0 of each list is the free amount
        // and index 1 the paid one.
        foreach (ePropertyCode code in Enum.GetValues(typeof(ePropertyCode)))
        {
            state.Gold.Add(Gold.Property[code].Value);
            state.Candy.Add(Candy.Property[code].Value);
        }
        state.Meat = Meat.Value;
        state.CreatorStack = CreatorStack.Value;
        state.BeastSummonCount = BeastSummonCount.Value;
        state.OverClockExecuteCount = OverClockExecuteCount.Value;
        state.AccountLevel = AccountLevel.Value;
        state.MaxClearStage = MaxClearStage.Value;
        state.CurrentStage = CurrentStage.Value;
        state.LobbyFuncLevel = captureLevels(LobbyFuncLevel);
        state.BattleFuncLevel = captureLevels(BattleFuncLevel);
        state.InventLevel = captureLevels(InventLevel);
        state.EquipLevel = captureLevels(EquipLevel);
        state.BeastLevel = new Dictionary<int, int>(BeastLevel);
        foreach (BeastData data in Beasts)
            state.Beasts.Add(new SavedBeast(data, -1));
        foreach (KeyValuePair<int, BeastData> slot in BeastSlots)
            state.BeastSlots.Add(new SavedBeast(slot.Value, slot.Key));
        foreach (BeastData data in BeastEscQueue)
            state.BeastEscQueue.Add(new SavedBeast(data, -1));
        state.BeastBook.AddRange(BeastBook);
        state.PurchasedPackages.AddRange(PurchasedPackages);
        state.PurchasedGrowthPackages.AddRange(PurchasedGrowthPackages);
        state.Tutorial = Tutorial;
        state.ClearAllStage = ClearAllStage;
        state.SFX = SFX;
        state.BGM = BGM;
        state.OverClockRemainTime = OverClockRemainTime;
        state.ActiveCreatorUpgrade = ActiveCreatorUpgrade;
        state.IsClearedTutorialCreatorSelector = IsClearedTutorialCreatorSelector;
        state.LastSerial = lastSerial;
        state.LastSaveTime = lastSaveTime.Ticks;
        return state;
    }

    // Values are written into the existing holders, so whatever already holds them sees the load.
    private static void apply(SaveState state)
    {
        int i = 0;
        foreach (ePropertyCode code in Enum.GetValues(typeof(ePropertyCode)))
        {
            // A list shorter than the codes gives 0 for the codes past its end.
            Gold.Property[code].Value = i < state.Gold.Count ? state.Gold[i] : 0;
            Candy.Property[code].Value = i < state.Candy.Count ? state.Candy[i] : 0;
            i++;
        }
        Meat.Value = state.Meat;
        CreatorStack.Value = state.CreatorStack;
        BeastSummonCount.Value = state.BeastSummonCount;
        OverClockExecuteCount.Value = state.OverClockExecuteCount;
        AccountLevel.Value = state.AccountLevel;
        MaxClearStage.Value = state.MaxClearStage;
        CurrentStage.Value = state.CurrentStage;
        applyLevels(LobbyFuncLevel, state.LobbyFuncLevel);
        applyLevels(BattleFuncLevel, state.BattleFuncLevel);
        applyLevels(InventLevel, state.InventLevel);
        applyLevels(EquipLevel, state.EquipLevel);
        BeastLevel.Clear();
        foreach (KeyValuePair<int, int> level in state.BeastLevel)
            BeastLevel.Add(level.Key, level.Value);

        // A beast in a slot or in the escape queue is the same one the lobby holds when its serial
        // matches.
        Dictionary<ulong, BeastData> bySerial = new Dictionary<ulong, BeastData>();
        Beasts.Clear();
        foreach (SavedBeast saved in state.Beasts)
        {
            BeastData data = saved.ToData();
            // If two saved beasts share a serial, the later one is the one that slots and the
            // queue link to.
            bySerial[data.Serial] = data;
            Beasts.Add(data);
        }
        BeastSlots.Clear();
        foreach (SavedBeast saved in state.BeastSlots)
            BeastSlots[saved.Slot] = bySerial.ContainsKey(saved.Serial) ? bySerial[saved.Serial] : saved.ToData();
        BeastEscQueue.Clear();
        foreach (SavedBeast saved in state.BeastEscQueue)
            BeastEscQueue.Enqueue(bySerial.ContainsKey(saved.Serial) ? bySerial[saved.Serial] : saved.ToData());

        BeastBook.Clear();
        BeastBook.AddRange(state.BeastBook);
        PurchasedPackages.Clear();
        PurchasedPackages.AddRange(state.PurchasedPackages);
        PurchasedGrowthPackages.Clear();
        PurchasedGrowthPackages.AddRange(state.PurchasedGrowthPackages);
        Tutorial = state.Tutorial;
        ClearAllStage = state.ClearAllStage;
        SFX = state.SFX;
        BGM = state.BGM;
        OverClockRemainTime = state.OverClockRemainTime;
        ActiveCreatorUpgrade = state.ActiveCreatorUpgrade;
        IsClearedTutorialCreatorSelector = state.IsClearedTutorialCreatorSelector;
        lastSerial = state.LastSerial;
        // A save with no time counts as saved just now, so a new player gets no charges for time
        // asleep.
        lastSaveTime = state.LastSaveTime > 0 ? new DateTime(state.LastSaveTime, DateTimeKind.Utc) : DateTime.UtcNow;
    }

    // A new player starts from these values.
    [Serializable]
    private class SaveState
    {
        public List<double> Gold = new List<double>();
        public List<long> Candy = new List<long>();
        public long Meat;
        public int CreatorStack;
        public int BeastSummonCount;
        public int OverClockExecuteCount;
        /// <summary>
        /// A new player starts at account level 1 and stage 1 with full sound volume; the null
        /// level arrays leave every level at 0.
        /// </summary>
        public int AccountLevel = 1;
        public long MaxClearStage;
        public long CurrentStage = 1;
        public int[] LobbyFuncLevel;
        public int[] BattleFuncLevel;
        public int[] InventLevel;
        public int[] EquipLevel;
        public Dictionary<int, int> BeastLevel = new Dictionary<int, int>();
        public List<SavedBeast> Beasts = new List<SavedBeast>();
        public List<SavedBeast> BeastSlots = new List<SavedBeast>();
        public List<SavedBeast> BeastEscQueue = new List<SavedBeast>();
        public List<int> BeastBook = new List<int>();
        public List<string> PurchasedPackages = new List<string>();
        public List<string> PurchasedGrowthPackages = new List<string>();
        public int Tutorial;
        public int ClearAllStage;
        public float SFX = 1f;
        public float BGM = 1f;
        public double OverClockRemainTime;
        public bool ActiveCreatorUpgrade;
        public bool IsClearedTutorialCreatorSelector;
        public ulong LastSerial;
        public long LastSaveTime;
    }

    [Serializable]
    private class SavedBeast
    {
        /// <summary>
        /// -1 for beasts saved outside BeastSlots.
        /// </summary>
        public int Slot;
        public ulong Serial;
        public int ID;
        public bool IsLock;
        public int GridX;
        public int GridY;
        public float Stamina;

        public SavedBeast()
        {
        }

        public SavedBeast(BeastData data, int slot)
        {
            Slot = slot;
            Serial = data.Serial;
            ID = data.ID;
            IsLock = data.IsLock;
            GridX = data.GridX;
            GridY = data.GridY;
            Stamina = data.Stamina;
        }

        public BeastData ToData()
        {
            // The beast is rebuilt with its saved stamina, not its maximum, and its grid position
            // is restored after construction.
            BeastData data = new BeastData(ID, Serial, IsLock, Stamina);
            data.SetGrid(GridX, GridY);
            return data;
        }
    }
}
