/*
 * Base class for tutorial scenario steps. Subclasses override Ready and Film, while the shared
 * helpers prepare the lobby for each stage, fade images in and advance to the next step. Master
 * and Bind are looked up through GameHost.Bind.Lobby on every access. The Befor...Init methods
 * disable touch pads on every call but apply their scene setup only once, guarded by flags stored
 * on Master, so all scenario instances share each guard.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScenario
{
    public eTutorial EpisodeTitle;
    public eTutorial NextEpisode;

    protected UITutorial Master { get { return Bind.Tutorial; } }
    protected SubScene_Lobby Bind { get { return GameHost.Bind.Lobby; } }

    public void DisableTouchPads()
    {
        for (int i = 0; i < Master.TouchPads.Length; i++)
        {
            Master.TouchPads[i].enabled = false;
        }
    }

    public void EnableTouchPads()
    {
        for (int i = 0; i < Master.TouchPads.Length; i++)
        {
            Master.TouchPads[i].enabled = true;
        }
    }

    public void BeforBattleInit()
    {
        DisableTouchPads();

        if (Master.FlagInitBeforeBattle == true)
        {
            return;
        }

        Master.BeastCreator.enabled = false;

        Master.FloorTutorial.transform.position = Bind.FloorMesh.transform.position;

        // Anchors of -0.3 and 1.3 stretch the lobby area 30% past its parent at top and bottom.
        Bind.LobbyAreaRect.anchorMax = new Vector2(Bind.LobbyAreaRect.anchorMax.x, 1.3f);
        Bind.LobbyAreaRect.anchorMin = new Vector2(Bind.LobbyAreaRect.anchorMin.x, -0.3f);

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);
        Master.FloorTutorial.SetActive(true);
        Master.UpperScreenMask.gameObject.SetActive(true);
        Bind.Floor.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitBeforeBattle = true;
    }

    public void BeforMainMenuInit()
    {
        DisableTouchPads();

        if (Master.FlagInitBeforeMainMenu == true)
        {
            return;
        }

        // Only the lower anchor is extended here; the upper anchor keeps its current value.
        Bind.LobbyAreaRect.anchorMin = new Vector2(Bind.LobbyAreaRect.anchorMin.x, -0.3f);

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);
        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitBeforeMainMenu = true;
    }

    public void BeforLevelUpInit()
    {
        DisableTouchPads();

        if (Master.FlagInitBeforeLevelUp == true)
        {
            return;
        }

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);
        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitBeforeLevelUp = true;
    }

    public void BeforReturnToLobbyInit()
    {
        DisableTouchPads();

        // These two level-up buttons are disabled on every call, before the flag check; ItemDic
        // must hold keys 1000010 and 1000020.
        Button berserk = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp;
        berserk.enabled = false;

        Button sk = GameHost.LobbyRuler.LevelBeast.ItemDic[1000020].LevelUp;
        sk.enabled = false;

        if (Master.FlagInitReturnToLobby == true)
        {
            return;
        }

        Master.Arrow.gameObject.SetActive(false);
        Master.ArrowMove.gameObject.SetActive(false);
        Master.ArrowHold.gameObject.SetActive(false);
        Master.FloorTutorial.SetActive(false);
        Master.UpperScreenMask.gameObject.SetActive(false);
        Master.IntroAni.gameObject.SetActive(false);
        Master.Circle.gameObject.SetActive(false);
        Master.LockGauge.gameObject.SetActive(false);

        Master.FlagInitReturnToLobby = true;
    }

    public void SetCreatorPos()
    {
        Button creator = Master.BeastCreator;

        Vector3 pos = creator.transform.position;
        // Only y changes; x and z keep the creator's position.
        pos.y = 10;
        creator.transform.position = pos;
    }

    public virtual void Ready()
    {

    }
    
    public virtual IEnumerator Film()
    {
        yield return null;
    }

    public IEnumerator FadeInTarget(Image target)
    {
        // Starts as transparent white, so any earlier tint on the image is replaced by white.
        target.color = new Color(1, 1, 1, 0.0f);
        target.gameObject.SetActive(true);

        // Waits a frame before each step. At 1.5 alpha per unscaled second the fade takes about
        // 0.66 s, and the last step can overshoot 0.99, so alpha is then set to exactly 1.
        while (target.color.a < 0.99f)
        {
            yield return null;
            Color c = target.color;
            c.a += Time.unscaledDeltaTime * 1.5f;
            target.color = c;
        }

        Color final = target.color;
        final.a = 1;
        target.color = final;
    }

    public void PlayNext(eTutorial next)
    {
        // Progress is stored before the next scenario starts, so Tutorial holds the step now
        // running.
        UserProperty.Tutorial = (int)next;
        Master.StartScenario(next);
    }
}
