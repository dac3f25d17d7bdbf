using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Allanex.Service;

/// <summary>
/// The one object of the first scene: holds the game's services and opens the title page.
/// </summary>
public class App : MonoBehaviour
{
    public static App Instance { get; private set; }

    public Camera LobbyCamera;
    public UIController UI;
    public SoundPlayer Sound;
    public LoadingCurtain LoadingCurtain;
    public UIAgreementEU AgreementEU;
    public UIAgreementKR AgreementKR;
    public ADService ADs;
    public FXElements FXElements;
    public ProjectilePlayerElements ProjectilePlayerElements;
    public BeastElements BeastElements;
    public UIElements UIElements;

    public Localize Lang { get; private set; }
    public AppsFlyerAnalytics Analytics { get; private set; }
    public GameService GameService { get; private set; }
    public CloudService CloudService { get; private set; }
    public IAPSystem IAPSystem { get; private set; }

    public eScene CurrentScene { get; set; }
    public Page CurrentPage { get; private set; }
    public bool IsAgreedEU { get; set; }
    public bool IsAgreedKR { get; set; }
    public bool IsPaused { get; private set; }

    // Escape runs the newest handler; while RequestWaitBackkey is above zero the key is ignored,
    // and while a consent window is open it handles the key itself.
    public Stack<Action> BackKeyExecute = new Stack<Action>();
    public int RequestWaitBackkey { get; set; }

    private SceneAsset<Ending> endingAsset = new SceneAsset<Ending>("Scene_Ending");

    void Awake()
    {
        Instance = this;
        this.Lang = new Localize();
        this.Analytics = new AppsFlyerAnalytics();
        this.GameService = new GameService();
        this.CloudService = new CloudService();

        // The store lists the shop table's IAP goods, so the tables are read first.
        GameHost.GameDB = new GameData();
        this.IAPSystem = new IAPSystem();
        UserProperty.Load();
        this.Sound.Initialize();
        this.ADs.InitializeRewardVideo();

        // The consent of the system language shows until the player accepts it; the other one is
        // not asked.
        bool korean = Application.systemLanguage == SystemLanguage.Korean;
        this.IsAgreedEU = korean || PhoneInfo.IsEUAgreementAccepted;
        this.IsAgreedKR = !korean || PhoneInfo.IsKRAgreementAccepted;
        this.AgreementEU.gameObject.SetActive(!this.IsAgreedEU);
        this.AgreementKR.gameObject.SetActive(!this.IsAgreedKR);
        // The scene's layout: the lobby camera is sized to the lobby's world, and the Korean agree
        // button is faded while it cannot be pressed.
        this.LobbyCamera.orthographicSize = 15f;
        this.AgreementKR.OkayColor = Color.white;
        this.AgreementKR.DisableColor = new Color(1f, 1f, 1f, 0.5f);
        new TitlePage_Mobile(this);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && this.IsAgreedEU && this.IsAgreedKR && this.RequestWaitBackkey <= 0 && this.BackKeyExecute.Count > 0)
            this.BackKeyExecute.Pop()();
    }

    void OnApplicationPause(bool pause)
    {
        if (this.CurrentPage == null)
            return;
        if (pause)
            this.CurrentPage.OnApplicationFocusOut();
        else
            this.CurrentPage.OnApplicationWakeUp();
    }

    private void openPage(Page page)
    {
        if (this.CurrentPage != null && this.CurrentPage != page)
            this.CurrentPage.Dispose();
        this.CurrentPage = page;
    }

    public void RequestPauseGame()
    {
        this.IsPaused = true;
        Time.timeScale = 0;
    }

    public void RequestResumeGame()
    {
        this.IsPaused = false;
        Time.timeScale = 1;
    }

    // The ending plays over the paused world on unscaled time.
    public void PlayEnding()
    {
        RequestPauseGame();
        this.endingAsset.GetLoadObservable().DoOnCompleted(() =>
        {
            this.endingAsset.Bind.Initialize();
            this.endingAsset.Bind.PlayNextScene();
        }).Subscribe();
    }

    public void FinishEnding()
    {
        this.endingAsset.GetUnloadObservable().Subscribe();
        RequestResumeGame();
        GameHost.Bind.Battle.StageSelector.CheckMovableStage();
    }

    /// <summary>
    /// The string table of the system language.
    /// </summary>
    public class Localize
    {
        private static readonly string[] units = { "", "K", "M", "B", "T" };

        private Dictionary<int, LocalizeDB> words = new Dictionary<int, LocalizeDB>();
        private eLang lang;

        public Localize()
        {
            this.lang = Application.systemLanguage == SystemLanguage.Korean ? eLang.Korean : eLang.English;
            Table table = JsonUtility.FromJson<Table>(Resources.Load<TextAsset>("Localize").text);
            foreach (Row row in table.Rows)
            {
                LocalizeDB db = new LocalizeDB();
                db.Word[eLang.English] = row.English;
                if (!string.IsNullOrEmpty(row.Korean))
                    db.Word[eLang.Korean] = row.Korean;
                this.words.Add(row.ID, db);
            }
        }

        /// <summary>
        /// A word with no text in the player's language shows in English.
        /// </summary>
        public string Word(int id)
        {
            LocalizeDB db = this.words[id];
            string word;
            return db.Word.TryGetValue(this.lang, out word) ? word : db.Word[eLang.English];
        }

        /// <summary>
        /// The number in thousands, millions, ... with its unit letter: 1500 is "1.5K".
        /// </summary>
        public string Unit(float value)
        {
            int unit = 0;
            while (Mathf.Abs(value) >= 1000f && unit < units.Length - 1)
            {
                value /= 1000f;
                unit++;
            }
            return value.ToString("0.#") + units[unit];
        }

        [Serializable]
        private class Table
        {
            public Row[] Rows;
        }

        [Serializable]
        private class Row
        {
            public int ID;
            public string English;
            public string Korean;
        }
    }

    /// <summary>
    /// A page owns what it loads and subscribes; disposing it tells OnDisposed.
    /// </summary>
    public abstract class Page : IDisposable
    {
        private Broadcaster.MIC onDisposed = new Broadcaster.MIC();

        public App App { get; private set; }
        public Broadcaster OnDisposed { get { return this.onDisposed.Broadcaster; } }

        protected Page(App app)
        {
            this.App = app;
            app.openPage(this);
        }

        public virtual void OnApplicationWakeUp()
        {
        }

        public virtual void OnApplicationFocusOut()
        {
        }

        public void Dispose()
        {
            this.onDisposed.Say();
        }
    }
}
