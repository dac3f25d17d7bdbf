/*
 * Korean consent screen that keeps AgreeFinal disabled until both check toggles are on, then
 * records consent and destroys itself when it is pressed. Update polls the toggles every frame and
 * handles Escape. If the window is showing, Escape hides it behind the app's exit window; if not,
 * it runs the top back-key action.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAgreementKR : MonoBehaviour {
    public Button AgreeFinal;
    public Toggle CheckToggleA;
    public Toggle CheckToggleB;
    public CanvasScaler Scaler;

    public GameObject WindowObj;

    public Color OkayColor;
    public Color DisableColor;

    private void Awake()
    {
        Scaler.matchWidthOrHeight = PhoneInfo.ScreenMatchValue;
    }

    // Use this for initialization
    void Start () {
        // Starts disabled with DisableColor; Update enables it once both toggles are on.
        this.AgreeFinal.enabled = false;
        this.AgreeFinal.image.color = this.DisableColor;
        this.AgreeFinal.onClick.AddListener(() => {
            // Disabled first so no further clicks are handled before the object is destroyed.
            this.AgreeFinal.enabled = false;
            App.Instance.IsAgreedKR = true;
            PhoneInfo.IsKRAgreementAccepted = true;
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        });
    }
	
	// Update is called once per frame
	void Update () {
		// Each branch fires only when the enabled state must change, so the colour is not
		// reassigned every frame; for example, A on and B off leaves the button disabled.
		if(!this.AgreeFinal.enabled && CheckToggleA.isOn && CheckToggleB.isOn)
        {
            this.AgreeFinal.enabled = true;
            this.AgreeFinal.image.color = this.OkayColor;
        }
        else if((!CheckToggleA.isOn || !CheckToggleB.isOn) && this.AgreeFinal.enabled)
        {
            this.AgreeFinal.enabled = false;
            this.AgreeFinal.image.color = this.DisableColor;
        }


        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (WindowObj.activeSelf)
            {
                WindowObj.SetActive(false);
                // The window stays hidden while the exit window shows; the passed callback
                // reactivates it.
                App.Instance.UI.ShowGameExitWindow(() => WindowObj.SetActive(true));
            }
            else
            {
                App.Instance.BackKeyExecute.Pop()();
            }
        }
	}
}
