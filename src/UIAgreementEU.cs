/*
 * Runs the EU consent window and its agree, disagree, quit-alert and final quit panels through
 * button listeners wired once in Start. Awake fits the canvas scaler and camera. OnEnable fades
 * the agreement panel in and then pushes a close action onto App.Instance.BackKeyExecute, and
 * OnDisable hides every panel. Start picks one of two back-key schemes. Under a parent named App
 * it polls Escape itself and tracks a local state; otherwise it pushes and pops actions on the
 * shared back-key stack. Agreeing sets the EU flags and destroys the object, and QuitConfirm calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(Canvas))]
public class UIAgreementEU : MonoBehaviour
    {
        public Button Agree;
        public Button Disagree;
        public Button Close;
        public Image CloseIcon;
        public Button LearnMore;

        public CanvasScaler Scaler;

        public GameObject AgreeWindowObj;
        public GameObject QuitAlertWindowObj;
        public GameObject QuitFinalWindowObj;

        public Button QuitLearnMore;
        public Button QuitYes;
        public Button QuitNo;
        public Button QuitConfirm;

        /// <summary>
        /// True only when the direct parent object is named exactly App; Start uses this to choose
        /// between handling Escape itself and using the shared back-key stack.
        /// </summary>
        public bool IsFirstWindow
        {
            get { return transform.parent.name == "App"; }
        }

        private void Awake()
        {
            // Scaler is optional; without it the canvas keeps its own match value and world
            // camera.
            if(null != Scaler)
            {
                Scaler.matchWidthOrHeight = PhoneInfo.ScreenMatchValue;

                Canvas canvas = GetComponent<Canvas>();
                canvas.worldCamera = App.Instance.LobbyCamera;
            }
        }

        void Start()
        {
            QuitAlertWindowObj.SetActive(false);
            QuitFinalWindowObj.SetActive(false);
            Agree.onClick.AddListener(() => {
                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOn");
                App.Instance.IsAgreedEU = true;
                PhoneInfo.IsEUAgreementAccepted = true;
                this.CloseAgreeWindow();
            });
            LearnMore.onClick.AddListener(() => {
                this.SendToLearnMore();
            });
            QuitConfirm.onClick.AddListener(() => {
                Application.Quit();
            });

            // Shared by the listeners below. It is 0 while the agreement panel is in front, 1 once
            // the quit alert has finished fading in, and 2 after QuitYes, where Escape does
            // nothing.
            int state = 0;

            if (IsFirstWindow)
            {
                // Cleared while a fade runs so Escape cannot start a second fade; each fade's
                // completion sets it back.
                bool allowBack = true;

                // Escape acts like Disagree in state 0 and like QuitNo in state 1.
                this.UpdateAsObservable().Where(x => Input.GetKeyDown(KeyCode.Escape)).Subscribe(_ => {
                    if(!allowBack) return;
                    if(state == 0)
                    {
                        Disagree.onClick.Invoke();
                    }
                    else if(state == 1)
                    {
                        QuitNo.onClick.Invoke();
                    }
                });

                Close.onClick.AddListener(() => {
                    Disagree.onClick.Invoke();
                });

                Disagree.gameObject.SetActive(true);
                Disagree.onClick.AddListener(() => {
                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
                    allowBack = false;
                    // state becomes 1 only after the fade-in completes, and Escape is ignored
                    // until then.
                    App.Instance.UI.FadeInWindow(QuitAlertWindowObj, 16.0f, isUnscaleTime: true).Subscribe(q => {
                        state = 1;
                        allowBack = true;
                    });
                });

                QuitNo.onClick.AddListener(() => {
                    allowBack = false;
                    // state returns to 0 only once the alert has fully faded out.
                    App.Instance.UI.FadeOutWindow(QuitAlertWindowObj, 24.0f, isUnscaleTime: true).Subscribe(x => {
                        state = 0;
                        allowBack = true;
                    });
                });
            }
            else
            {
                // TitlePage
                this.Close.enabled = false;
                // On the title page the Close button is disabled and made fully invisible, icon
                // included, so Disagree is the only way to the quit alert.
                this.Close.image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                this.Close.image.enabled = false;
                this.CloseIcon.enabled = false;

                this.Disagree.gameObject.SetActive(true);
                this.Disagree.onClick.AddListener(() => {
                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_TurnOff");
                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
                    App.Instance.UI.FadeInWindow(QuitAlertWindowObj, 16.0f, isUnscaleTime: true).Subscribe(q => {
                        // Once the alert is shown, this pushes a back-key action that fades the
                        // alert out and deactivates this whole object when that fade ends. The
                        // action also pops the stack.
                        App.Instance.BackKeyExecute.Push(() => {
                            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
                            App.Instance.UI.FadeOutWindow(QuitAlertWindowObj, 24.0f, isUnscaleTime: true).Subscribe(x =>
                            {
                                this.gameObject.SetActive(false);
                            });
                            App.Instance.BackKeyExecute.Pop();
                        });
                    });
                });

                // Pops the top back-key action and runs it; after Disagree this is the action
                // pushed above.
                this.QuitNo.onClick.AddListener(() => {
                    var popFunc = App.Instance.BackKeyExecute.Pop();
                    popFunc();
                });
            }

            this.QuitLearnMore.onClick.AddListener(() => {
                this.SendToLearnMore();
            });

            this.QuitYes.onClick.AddListener(() => {
                App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");

                // Raises the back-key wait count and sets state 2 so the local Escape handler
                // stops reacting; OnDisable resets the count to 0.
                ++App.Instance.RequestWaitBackkey;
                state = 2;
                App.Instance.RequestPauseGame();

                // Withdrawing consent clears the stored EU flag before the final window fades in;
                // that window's QuitConfirm button quits the application.
                PhoneInfo.IsEUAgreementAccepted = false;
                App.Instance.Sound.Bgm.Pause();

                App.Instance.UI.FadeInWindow(QuitFinalWindowObj, 16.0f, isUnscaleTime: true).Subscribe();
            });
        }

        private void SendToLearnMore()
        {
            Application.OpenURL("http://publisher.example/gdpr.txt");
        }

        /// <summary>
        /// useBackKey is true only from the action pushed in OnEnable, so only button-driven closes
        /// pop the stack here. The object is destroyed after the fade-out completes.
        /// </summary>
        void CloseAgreeWindow(bool useBackKey = false)
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
            App.Instance.UI.FadeOutWindow(AgreeWindowObj, 24.0f, isUnscaleTime: true).Subscribe(_ =>
            {
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            });

            if(!useBackKey)
                App.Instance.BackKeyExecute.Pop();
        }


        private void OnEnable()
        {
            // The wait count is raised for the length of the fade-in. Its completion lowers the
            // count and pushes the close action, so that action exists only once the panel is
            // fully shown.
            ++App.Instance.RequestWaitBackkey;
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");

            App.Instance.UI.FadeInWindow(AgreeWindowObj, 16.0f, isUnscaleTime: true).Subscribe(_ => {
                --App.Instance.RequestWaitBackkey;
                App.Instance.BackKeyExecute.Push(() => CloseAgreeWindow(true));
            });

            QuitAlertWindowObj.SetActive(false);
            QuitFinalWindowObj.SetActive(false);
        }

        private void OnDisable()
        {
            AgreeWindowObj.SetActive(false);
            QuitAlertWindowObj.SetActive(false);
            QuitFinalWindowObj.SetActive(false);

            // Reset to 0 rather than decremented, which also drops the increment from QuitYes or
            // from an unfinished fade-in.
            App.Instance.RequestWaitBackkey = 0;
        }
    }
