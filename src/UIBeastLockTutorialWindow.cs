/*
 * Modal tutorial window for beast locking. ShowWindow initializes it on first use, blocks beast
 * touches, pushes a back-key handler and fades the window in. Closing with Okay or the back key
 * hides it and re-enables touches.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UIBeastLockTutorialWindow : MonoBehaviour
{
    public Button Okay;

    public bool IsWindowOpen
    {
        get;
        private set;
    }

    private bool isInitialized = false;

    public void Initialize()
    {
        Okay.onClick.AddListener(() => {
            // Okay also pops the back-key entry that ShowWindow pushed.
            closeWindow();
            App.Instance.BackKeyExecute.Pop();
        });

        IsWindowOpen = false;
        isInitialized = true;
    }

    public void ShowWindow()
    {
        if (isInitialized == false)
        {
            Initialize();
        }

        IsWindowOpen = true;

        GameHost.LobbyRuler.RequestBeastTouchDisable();

        App.Instance.BackKeyExecute.Push(() => {
            closeWindow();
        });

        App.Instance.UI.FadeInWindow(gameObject).Subscribe(_ => { });
    }

    private void closeWindow()
    {
        gameObject.SetActive(false);

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        IsWindowOpen = false;
    }
}
