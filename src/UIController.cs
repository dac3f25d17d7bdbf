/*
 * Owns the App-wide overlay UI. Popups and splashes queue so that only the head of each queue is
 * on screen. Popups and the exit window push close handlers onto App.Instance.BackKeyExecute, so
 * the back key closes them. Fades run as coroutines wrapped in observables that complete when the
 * alpha reaches its target. Closing a popup dequeues it and opens the next one before its action
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// The App's own windows: fades, popups, splashes, the blocker and the exit window.
/// </summary>
public class UIController : MonoBehaviour
{
    public CanvasScaler Scaler;
    public Image BlackOutScreen;
    public UIBlocker Blocker;
    public UIPopupWindow PopupWindow;
    public Text Splash;
    public UIGameExitWindow ExitWindow;

    /// <summary>
    /// Seconds of real time each splash stays up, so three queued splashes take six seconds in all.
    /// </summary>
    private const float splashTime = 2f;

    // Popups asked for while one is open wait their turn; the first one is on screen.
    private Queue<UIWindowInfo> popups = new Queue<UIWindowInfo>();
    /// <summary>
    /// The head of this queue is the splash on screen; it is dequeued only after its time is up.
    /// </summary>
    private Queue<string> splashes = new Queue<string>();

    // Only the black-out screen shows from the start; the rest waits until it is asked for.
    void Awake()
    {
        this.Blocker.HideBlocker();
        this.PopupWindow.gameObject.SetActive(false);
        this.Splash.gameObject.SetActive(false);
        this.ExitWindow.gameObject.SetActive(false);

        // Yes needs no per-call setup, so its listener is added once here, unlike No.
        this.ExitWindow.Yes.onClick.AddListener(() => Application.Quit());
    }

    public void SetUIRatio()
    {
        // 0 scales the canvas by width and 1 by height; values in between blend the two.
        this.Scaler.matchWidthOrHeight = PhoneInfo.ScreenMatchValue;
    }

    public void ClearBlackOutScreen()
    {
        this.BlackOutScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// The window is shown at alpha 0 straight away, but the fade coroutine only runs once the
    /// returned observable is subscribed. At the default speed of 16 alpha per second it takes
    /// about 0.06 seconds.
    /// </summary>
    public IObservable<Unit> FadeInWindow(GameObject window, float fadeSpeed = 16f, bool isUnscaleTime = false)
    {
        CanvasGroup group = canvasGroupOf(window);
        group.alpha = 0f;
        window.SetActive(true);
        return Observable.FromCoroutine(() => this.fade(window, group, 1f, fadeSpeed, isUnscaleTime));
    }

    /// <summary>
    /// When the fade ends at alpha 0, the window is deactivated; nothing changes until the
    /// observable is subscribed.
    /// </summary>
    public IObservable<Unit> FadeOutWindow(GameObject window, float fadeSpeed = 16f, bool isUnscaleTime = false)
    {
        return Observable.FromCoroutine(() => this.fade(window, canvasGroupOf(window), 0f, fadeSpeed, isUnscaleTime));
    }

    /// <summary>
    /// A count of 1 means the queue was empty, so this popup opens at once; otherwise closePopup
    /// opens it when its turn comes.
    /// </summary>
    public void ShowPopupWindow(UIWindowInfo info)
    {
        this.popups.Enqueue(info);
        if (this.popups.Count == 1)
            this.openPopup(info);
    }

    public void ShowOneButtonPopup(string title, string content, string buttonText, Action onClick, bool useMargin, int width, int height)
    {
        UIWindowInfo info = new UIWindowInfo();
        info.Title = title;
        info.Content = content;
        info.UseMargin = useMargin;
        info.RBActive = true;
        info.RBttnText = buttonText;
        info.RBttnAction = onClick;
        // The back key runs the same action as the single button.
        info.BackAction = onClick;
        info.WidthSize = width;
        info.HeightSize = height;
        this.ShowPopupWindow(info);
    }

    // Splashes asked for while one shows wait their turn.
    public void ShowSplash(string message)
    {
        this.splashes.Enqueue(message);
        if (this.splashes.Count == 1)
            StartCoroutine(this.showSplashes());
    }

    public void CallBlocker(bool useIndicator)
    {
        this.Blocker.ShowBlocker(useIndicator);
    }

    public void DismissBlocker()
    {
        this.Blocker.HideBlocker();
    }

    /// <summary>
    /// Yes quits; No or the back key closes the window and runs onCancel.
    /// </summary>
    public void ShowGameExitWindow(Action onCancel)
    {
        // This exact delegate is later looked up by reference, so the back-key stack can lose it
        // without losing the other handlers.
        Action cancel = () =>
        {
            this.ExitWindow.gameObject.SetActive(false);
            onCancel();
        };
        App.Instance.BackKeyExecute.Push(cancel);
        // The window is reused, so old No handlers are cleared first; otherwise they would stack
        // and each would run its own onCancel.
        this.ExitWindow.No.onClick.RemoveAllListeners();
        // The stack enumerates top first, so the filtered handlers are reversed before the
        // constructor pushes them back, which keeps their order.
        this.ExitWindow.No.onClick.AddListener(() =>
        {
            // Handlers pushed after the window opened stay where they are.
            App.Instance.BackKeyExecute = new Stack<Action>(App.Instance.BackKeyExecute.Where(a => a != cancel).Reverse());
            cancel();
        });
        this.ExitWindow.gameObject.SetActive(true);
    }

    private void openPopup(UIWindowInfo info)
    {
        UIPopupWindow popup = this.PopupWindow;
        // Each popup sets its own frame size from the info, as the window object is shared by all
        // popups.
        popup.Frame.sizeDelta = new Vector2(info.WidthSize, info.HeightSize);
        popup.Title.text = info.Title;
        popup.Content.text = info.Content;
        this.setPopupButton(popup.LButton, popup.LButtonText, info.LBActive, info.LBttnText, info.LBttnAction);
        this.setPopupButton(popup.MButton, popup.MButtonText, info.MBActive, info.MBttnText, info.MBttnAction);
        this.setPopupButton(popup.RButton, popup.RButtonText, info.RBActive, info.RBttnText, info.RBttnAction);

        // One back-key handler is pushed for each popup opened; it closes with BackAction instead
        // of a button's action.
        App.Instance.BackKeyExecute.Push(() => this.closePopup(info.BackAction));
        // Popups also open while the game is paused.
        this.FadeInWindow(popup.gameObject, isUnscaleTime: true).Subscribe();
    }

    private void setPopupButton(Button button, Text label, bool active, string text, Action action)
    {
        button.gameObject.SetActive(active);
        label.gameObject.SetActive(active);
        label.text = text;
        // The same buttons serve every popup, so the previous popup's listeners are removed before
        // new ones are added.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            // A click pops the back-key handler that openPopup pushed, because the button closes
            // the popup in the back key's place.
            App.Instance.BackKeyExecute.Pop();
            this.closePopup(action);
        });
    }

    // The next waiting popup opens before the action runs, so a popup the action asks for comes
    // after it.
    private void closePopup(Action action)
    {
        this.PopupWindow.gameObject.SetActive(false);
        // The popup on screen is the head of the queue, so this removes it. The next one is only
        // peeked and stays at the head while shown.
        this.popups.Dequeue();
        if (this.popups.Count > 0)
            this.openPopup(this.popups.Peek());
        action();
    }

    private IEnumerator showSplashes()
    {
        // Each message is read with Peek and dequeued after its wait, so a ShowSplash call during
        // the wait sees a non-empty queue and starts no second loop.
        while (this.splashes.Count > 0)
        {
            this.Splash.text = this.splashes.Peek();
            this.Splash.gameObject.SetActive(true);
            yield return new WaitForSecondsRealtime(splashTime);
            this.splashes.Dequeue();
        }
        this.Splash.gameObject.SetActive(false);
    }

    /// <summary>
    /// The first step waits a frame. MoveTowards lands exactly on the target, so the inequality
    /// ends the loop. At speed 16 and 0.02 s frames, alpha goes 0.32, 0.64, 0.96, 1.
    /// </summary>
    private IEnumerator fade(GameObject window, CanvasGroup group, float to, float fadeSpeed, bool isUnscaleTime)
    {
        while (group.alpha != to)
        {
            yield return null;
            float delta = isUnscaleTime ? Time.unscaledDeltaTime : Time.deltaTime;
            group.alpha = Mathf.MoveTowards(group.alpha, to, fadeSpeed * delta);
        }
        if (to == 0f)
            window.SetActive(false);
    }

    /// <summary>
    /// A window without a CanvasGroup gets one added, so any window can be faded.
    /// </summary>
    private static CanvasGroup canvasGroupOf(GameObject window)
    {
        CanvasGroup group = window.GetComponent<CanvasGroup>();
        return group != null ? group : window.AddComponent<CanvasGroup>();
    }
}
