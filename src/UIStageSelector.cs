/*
 * Drives the stage jump buttons: Initialize wires the forward and backward clicks to TryMoveStage.
 * While a time-attack record is running, TryMoveStage asks for confirmation through the
 * time-attack popup, and otherwise it calls StageChanger directly. CheckMovableStage shows the
 * whole selector only after enough cleared stages. It then shows the forward button's parent only
 * when ClearAllStage is 1.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIStageSelector : MonoBehaviour
{
    public GameObject m_kRootForwardObject;
    public Button m_kForwardButton;
    public Button m_kBackwardButton;

    UITimeAttack m_kUITimerAttack;

    long ACTIVE_CLEAR_STAGE = 600;

    public void Initialize()
    {
        m_kUITimerAttack = GameHost.Bind.Battle.TimeAttack;
        // Replaces the serialized root with the forward button's parent, so the whole parent is
        // hidden, not just the button.
        m_kRootForwardObject = m_kForwardButton.transform.parent.gameObject;
        m_kForwardButton.onClick.AsObservable().Subscribe(_ => { TryMoveStage(eBattleStageState.JumpForward); });
        m_kBackwardButton.onClick.AsObservable().Subscribe(_ => TryMoveStage(eBattleStageState.JumpBackward));
    }

    private void TryMoveStage(eBattleStageState eState)
    {
        if(m_kUITimerAttack.IsRecording == true)
        {
            m_kUITimerAttack.TimeAttackAlertExecutor.ShowPopupStageMove(() =>
            {
                GameHost.StageChanger.CheckStageChange(eState);
            }, m_kUITimerAttack.ActiveMinStage, m_kUITimerAttack.ActiveMaxStage);
        }
        else
        {
            GameHost.StageChanger.CheckStageChange(eState);
        }
    }

    public void CheckMovableStage()
    {
        // e.g. a MaxClearStage of 599 hides the selector, and 600 shows it.
        bool active = UserProperty.MaxClearStage.Value >= ACTIVE_CLEAR_STAGE;
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }

        if (!active)
            return;

        CheckMovableForwardStage();
    }
    void CheckMovableForwardStage()
    {
        bool isNewActive = UserProperty.ClearAllStage == 1 ? true : false;
        if (m_kRootForwardObject.activeSelf != isNewActive)
        {
            m_kRootForwardObject.SetActive(isNewActive);
        }
    }
}
