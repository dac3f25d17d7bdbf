using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's pieces, which its scenarios show and hide, and the scenarios themselves: one for
/// each episode, found by its EpisodeTitle.
/// </summary>
public class UITutorial : MonoBehaviour
{
    public Button[] TouchPads;
    public Button BeastCreator;
    public GameObject FloorTutorial;
    public Animator Arrow;
    public Animator ArrowMove;
    public Animator ArrowHold;
    public Image UpperScreenMask;
    public Animator IntroAni;
    public Slider Circle;
    public UITutorialLockGauge LockGauge;
    public UIBeastLockTutorialWindow LockWindow;
    public UIHelpWindow HelpWindow;

    public bool FlagInitBeforeBattle;
    public bool FlagInitBeforeMainMenu;
    public bool FlagInitBeforeLevelUp;
    public bool FlagInitReturnToLobby;

    public List<UIScenario> Scenarios = new List<UIScenario>();

    // Every piece waits hidden until a scenario shows it.
    public void Initialize()
    {
        Arrow.gameObject.SetActive(false);
        ArrowMove.gameObject.SetActive(false);
        ArrowHold.gameObject.SetActive(false);
        FloorTutorial.SetActive(false);
        UpperScreenMask.gameObject.SetActive(false);
        IntroAni.gameObject.SetActive(false);
        Circle.gameObject.SetActive(false);
        LockGauge.gameObject.SetActive(false);
        LockWindow.gameObject.SetActive(false);
        HelpWindow.gameObject.SetActive(false);
    }

    public void StartScenario(eTutorial episode)
    {
        UIScenario scenario = Scenarios.Find(s => s.EpisodeTitle == episode);
        if (scenario == null)
        {
            return;
        }

        scenario.Ready();
        StartCoroutine(scenario.Film());
    }
}
