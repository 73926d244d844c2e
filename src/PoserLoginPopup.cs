/*
 * Shows a login popup, or its connecting view, on the same object and fills the description label
 * with text in the current language. OpenPopup loads the Serverguide entries into xmlLogin before
 * GetDescLabel reads them, and both close paths release the list. GetDescLabel therefore only
 * works between an OpenPopup and the next close. ClosePopup and ClosePopupConnectType2 both hide
 * the popup and set the start menu's login sprite, with false and true respectively. Only
 * ClosePopup, through Close, also reopens the start menu.
 */
using System.Collections.Generic;
using UnityEngine;

using pridelio;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds one text per supported language; GetDescLabel reads only the first element of the parsed
/// list.
/// </summary>
public class xmlLogin {
    public string str_kr { get; set; }
    public string str_en { get; set; }
    public string str_jp { get; set; }

    public string str_cn_kan { get; set; }
    public string str_cn_simp { get; set; }

    public string str_ru { get; set; }
    public string str_id { get; set; }
    public string str_es { get; set; }
    public string str_pt { get; set; }
    public string str_de { get; set; }
    public string str_vi { get; set; }
    public string str_fr { get; set; }
    public string str_ar { get; set; }
}

public class PoserLoginPopup : MonoBehaviour
{
    private List<xmlLogin> xmlLogin;

    public UILabel descLabel;
    public GameObject loginPopup;
    public GameObject connectingPopup;
    public GameObject cancelButton;
    public UIWidget bgWidget;


    // Use this for initialization
    void Start ()
    {

	}

    public void OpenPopup()
    {
        this.gameObject.SetActive(true);
        loginPopup.SetActive(true);
        connectingPopup.SetActive(false);

        this.xmlLogin = MonoXmlParser.Read<xmlLogin>("xmlData/Serverguide", false, false);

        // The text is assigned after the list is loaded, because GetDescLabel indexes element 0 of
        // that list.
        bgWidget.ResetAndUpdateAnchors();

        descLabel.text = GetDescLabel();
    }

    /// <summary>
    /// Switches to the connecting view without loading any text, so descLabel keeps whatever it
    /// last showed.
    /// </summary>
    public void OpenConnecting()
    {
        this.gameObject.SetActive(true);
        loginPopup.SetActive(false);
        connectingPopup.SetActive(true);
    }

    /// <summary>
    /// Has the same effect as ShowCancelButton.
    /// </summary>
    public void SetActiveButton()
    {
        cancelButton.SetActive(true);
    }

    public void ClosePopup()
    {
        Close();
       
        poserMainManager.instance.startMenu.UpdateLoginSprite(false);
    }

    /// <summary>
    /// Releasing the list here means a later GetDescLabel call needs a fresh OpenPopup first.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
        poserMainManager.instance.startMenu.Open();

        this.xmlLogin = null;
    }

    public void ClosePopupConnectType2()
    {
        poserMainManager.instance.startMenu.UpdateLoginSprite(true);

        this.gameObject.SetActive(false);

        this.xmlLogin = null;
    }


    public void ShowCancelButton()
    {
        cancelButton.SetActive(true);
    }

    /// <summary>
    /// Picks the field for the current language from the first parsed entry. Any language without
    /// its own case, English included, falls through to str_en.
    /// </summary>
    string GetDescLabel()
    {
        switch (poserMainManager.instance.myOptionData.curLanguage)
        {
            case poserLanguage.Korean:
                return this.xmlLogin[0].str_kr;

            case poserLanguage.Japanese:
                return this.xmlLogin[0].str_jp;

            case poserLanguage.ChineseSimplified:
                return this.xmlLogin[0].str_cn_kan;

            case poserLanguage.ChineseTraditional:
                return this.xmlLogin[0].str_cn_simp;

            case poserLanguage.Russian:
                return this.xmlLogin[0].str_ru;


            case poserLanguage.Indonesian:
                return this.xmlLogin[0].str_id;


            case poserLanguage.Spanish:
                return this.xmlLogin[0].str_es;
             

            case poserLanguage.Portuguese:
                return this.xmlLogin[0].str_pt;
              

            case poserLanguage.German:
                return this.xmlLogin[0].str_de;

            case poserLanguage.Vietnamese:
                return this.xmlLogin[0].str_vi;

            case poserLanguage.French:
                return this.xmlLogin[0].str_fr;

            case poserLanguage.Arabic:
                return this.xmlLogin[0].str_ar;

            default:
                return this.xmlLogin[0].str_en;

        }
    }

    /// <summary>
    /// Places the account popup at this panel's depth plus 10, so NGUI draws it above this popup.
    /// </summary>
    public void OpenAccountPopup()
    {
        poserMainManager.instance.selectAccountPopup.OpenAccountPopup(GetComponent<UIPanel>().depth + 10, 1, 1);
    }
}
