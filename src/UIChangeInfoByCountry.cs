/*
 * Replaces the purchase notice text, its button label and the button's action with the SetList
 * entry matching the device's system language. Only the first match is used; with no match the
 * texts and button stay as set up in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 국가별 필요한 추가 구매 확인 텍스트 정보를 변경한다.
/// </summary>
public class UIChangeInfoByCountry : MonoBehaviour
{
    public Text InfoText;
    public Text InfoBttnText;
    public Button InfoButton;
    
    /// <summary>
    /// The default list has one entry: a Korean notice on when a purchase can no longer be
    /// withdrawn, with a button that opens a notice page.
    /// </summary>
    public List<InfoSet> SetList = new List<InfoSet>(){
        new InfoSet { Lang = SystemLanguage.Korean, Text = "구매 후 7일이 경과되었거나 우편함에서 상품 수령,\n혹은 사용 시 청약철회가 불가능한 상품입니다.",
            BttnText = "상세정보", BttnAction = () => { Application.OpenURL("http://publisher.example/refund_kr.txt"); }},
    };

    public class InfoSet
    {
        public SystemLanguage Lang;
        public string Text;
        public string BttnText;
        public System.Action BttnAction;
    }

    private void Start()
    {
        var systemLang = Application.systemLanguage;
        for(int i=0; i < this.SetList.Count; ++i)
        {
            if(this.SetList[i].Lang == systemLang)
            {
                this.InfoText.text = this.SetList[i].Text;
                this.InfoBttnText.text = this.SetList[i].BttnText;
                // The lambda captures the loop variable i, which keeps the matched index because
                // the method returns straight after.
                this.InfoButton.onClick.AddListener(() => {
                    this.SetList[i].BttnAction();
                });
                return;
            }
        }
    }
}
