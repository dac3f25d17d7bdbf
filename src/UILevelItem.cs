/*
 * Base row for level-up items. It enables and colours the LevelUp button, and fills the cost
 * gauge, according to whether gold or candy covers a cost. It also plays a level-up "pop": the
 * lobby's shared particle effect plus a squash-and-stretch of Body. Subclasses call a
 * SetButtonState method after refreshing their info, and call RunLevelUpFX after a level-up click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
    public Transform Body;
    public Image Icon;
    public Text Level;
    public UIStringController ItemName;
    public GameObject MaxLevelMask;

    public Button LevelUp;
    public Text Cost;
    public Slider CostGauge;

    public UIStringController Next;

    private IDisposable lvUpFXCanceler;

    public bool IsCandy { get; set; }

    private ParticleSystem lvUpFX
    {
        get
        {
            return GameHost.Bind.Lobby.LevelUpFX;
        }
    }

    public void SetButtonStateGold(double lvUpCost)
    {
        if (UserProperty.Gold.Value >= lvUpCost)
        {
            SetEnableLevelButton();
        }
        else
        {
            SetDisableLevelButton();
        }
        // Overwrites the 1 or 0 that the Enable/Disable call just set with the actual ratio. The
        // candy version does this only when the cost is unaffordable, so an affordable candy cost
        // leaves the gauge full.
        CostGauge.value = UserProperty.Gold.GetRatio(lvUpCost);
    }

    public void SetButtonStateCandy(long lvUpCost)
    {
        if (UserProperty.Candy.Value >= lvUpCost)
        {
            SetEnableLevelButton();
        }
        else
        {
            SetDisableLevelButton();
            CostGauge.value = UserProperty.Candy.GetRatio(lvUpCost);
        }
    }

    public void RequestLevelUpHaptic()
    {

    }
    
    public void SetEnableLevelButton()
    {
        LevelUp.enabled = true;
        // IsCandy picks the candy or gold colour for the enabled button; the disabled colour is
        // shared by both.
        LevelUp.image.color = IsCandy ? GameHost.Bind.BaseEnableColorCandy : GameHost.Bind.BaseEnableColorGold;
        CostGauge.value = 1f;
    }

    public void SetDisableLevelButton()
    {
        LevelUp.enabled = false;
        LevelUp.image.color = GameHost.Bind.BaseDisableColor;
        CostGauge.value = 0f;
    }


    public void RunLevelUpFX()
    {
        // Gives each pop a slightly different starting stretch, with x between 1.004 and 1.029 and
        // y between 1.008 and 1.083.
        float x = 1.004f + (UnityEngine.Random.value * 0.025f);
        float y = 1.008f + (UnityEngine.Random.value * 0.075f);

        Body.localScale = new Vector3(x, y, 1);

        lvUpFX.transform.position = Body.position;
        lvUpFX.Play();

        // Cancels any pop still running, so two coroutines never write Body.localScale at the same
        // time.
        if (lvUpFXCanceler != null)
        {
            lvUpFXCanceler.Dispose();
        }
        lvUpFXCanceler = Observable.FromMicroCoroutine(LevelUpFX).Subscribe();
    }

    private IEnumerator LevelUpFX()
    {
        float fadeInTime = 0.075f;
        float fadeOutTime = 0.12f;

        float elapsedTime = 0;
        float process = 0;
        Vector3 maxSize = new Vector3(1.035f, 1.1f, 1);
        
        // Vector3.Lerp clamps t to 1, so when process reaches 1 after about 0.075 unscaled
        // seconds, Body lands exactly on maxSize. Lerping from the current scale makes the motion
        // ease out.
        while (process < 1)
        {
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            elapsedTime += Time.unscaledDeltaTime;
            process = elapsedTime / fadeInTime;
            Body.localScale = Vector3.Lerp(Body.localScale, maxSize, process);
            yield return null;
        }

        // Holds the peak size for one extra frame before shrinking back.
        yield return null;
        elapsedTime = 0;
        process = 0;
        Vector3 oriSize = new Vector3(1, 1, 1);

        while (process < 1)
        {
            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            elapsedTime += Time.unscaledDeltaTime;
            process = elapsedTime / fadeOutTime;
            Body.localScale = Vector3.Lerp(Body.localScale, oriSize, process);
            yield return null;
        }

        // Snaps to exactly one in case the last lerp left a tiny remainder.
        Body.localScale = Vector3.one;
    }
}
