/*
 * Shows a help window built from two localized strings, a subject and a body. ShowWindow wires the
 * two close buttons the first time it runs and turns off lobby beast touch. It then sets both
 * strings, pushes a back-key handler and fades the window in. The buttons become clickable only
 * once the fade has finished. Both buttons, and the back-key handler, close the window through
 * closeWindow, which turns beast touch back on by default.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

public class UIHelpWindow : MonoBehaviour
{
    public UIStringController Subject;
    public UIStringController Content;
    
    public Button Background;
    public Button Okay;

    protected bool isInitialized;
    
    public void Initialize()
    {
        Background.onClick.AddListener(() =>
        {
            closeWindow();
            // Pops the back-key handler that ShowWindow pushed, so the stack stays balanced when
            // the window is closed by a click rather than by the back key.
            App.Instance.BackKeyExecute.Pop();
        });

        Okay.onClick.AddListener(() =>
        {
            closeWindow();
            App.Instance.BackKeyExecute.Pop();
        });

        // The buttons start disabled and are enabled only when ShowWindow's fade-in completes, so
        // clicks during the fade do nothing.
        Background.enabled = false;
        Okay.enabled = false;

        isInitialized = true;
    }

    public virtual void ShowWindow(int subjectID, int contentID, System.Action afterFadeIn)
    {
        if (isInitialized == false)
        {
            Initialize();
        }
        GameHost.LobbyRuler.RequestBeastTouchDisable();

        Subject.ChangeStringID(subjectID);
        Content.ChangeStringID(contentID);

        App.Instance.BackKeyExecute.Push(() =>
        {
            closeWindow();
        });

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
        App.Instance.UI.FadeInWindow(gameObject).Subscribe(_ =>
        {
            afterFadeIn();
            Background.enabled = true;
            Okay.enabled = true;
        });
    }

    /// <summary>
    /// beastTouch defaults to true, which undoes the RequestBeastTouchDisable call in ShowWindow.
    /// Passing false leaves lobby beast touch disabled.
    /// </summary>
    protected void closeWindow(bool beastTouch = true)
    {
        gameObject.SetActive(false);

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");

        Background.enabled = false;
        Okay.enabled = false;

        if (beastTouch)
        {
            GameHost.LobbyRuler.RequestBeastTouchEnable();
        }
    }
}
