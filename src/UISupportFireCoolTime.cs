/*
 * Shows a cooldown on a Slider. A coroutine reads the remaining rate from UserProperty every
 * frame. When the cooldown ends, it sets the slider full, restores the idle fill colour and calls
 * the finish callback. Initialize must run before StartCoolTime, since it sets the type, the
 * callback and the per-instance material.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISupportFireCoolTime : MonoBehaviour
{
    public Image Fill;
    eCoolTime coolTimeType;
    Slider slider;
    Action onFinishCoolTime;

    void Awake()
    {
        slider = gameObject.GetComponent<Slider>();
    }

    public void Initialize(eCoolTime _coolTimeType, Action _onFinishCoolTime)
    {
        coolTimeType = _coolTimeType;
        onFinishCoolTime = _onFinishCoolTime;

        // Instantiates a copy, so the SetFloat calls change only this fill and not the shared HUD
        // material.
        Fill.material = Instantiate(GameHost.Bind.Battle.HUDMaterial);
        Fill.material.SetFloat("_Chroma", 0.5f);
        Fill.material.SetFloat("_Brightness", 0.5f);
    }

    public void StartCoolTime(bool initialize = false)
    {
        UserProperty.SetStartCoolTime(coolTimeType, !initialize);
        Fill.material.SetFloat("_Chroma", 0f);
        Fill.material.SetFloat("_Brightness", 0.6f);
        StartCoroutine(updateCoolTime());
    }

    IEnumerator updateCoolTime()
    {
        while (UserProperty.IsUnderCoolTime(coolTimeType))
        {
            float remainCoolTimeRate = UserProperty.GetRemainCoolTimeRate(coolTimeType);
            slider.value = remainCoolTimeRate;
            yield return null;
        }

        slider.value = 1f;
        Fill.material.SetFloat("_Chroma", 0.5f);
        Fill.material.SetFloat("_Brightness", 0.5f);

        onFinishCoolTime();
    }
}
