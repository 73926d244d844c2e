/*
 * Runs the start menu screen. On open it shows the tier, version and language labels and, for free
 * users, sets up ads and banners. Each frame it redoes the portrait or landscape layout when the
 * background size changes and re-shows the banner after a rotation. Its buttons switch the
 * sub-popup between five panels, change and save the language, open links or mail drafts, and
 * refresh the login icon. Closing the menu hides ads for free users and, the first time for a
 * paying user, loads project data.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds one text in three language fields.
/// </summary>
public class xmlNoticeText
{
	public string 	str_kr;
	public string 	str_en;
	public string 	str_jp;
}
public class PoserStartMenu : MonoBehaviour
{   
    /// <summary>
    /// Parallel to myLanguageButtons: entry i of each refers to the same language, and the language
    /// label copies str_lang[i] when button i matches the current language.
    /// </summary>
    public List<UILabel> str_lang;
    
    public List<PoserLanguageElement> myLanguageButtons;
	public UILabel labelMyTier;
    public UILabel labelVersionName;
    public UILabel labelLanguage;
    
	public UIWidget logoRect;
	public UIWidget bgSprite;
    public GameObject bgSprite2;
	public UIWidget menuRect;
    public UIWidget patternRect;
	public UIWidget subPopupRect;

    
    public GameObject subPopup;
	public GameObject depthHelp;
    public GameObject depthCommunity;
	public GameObject depthContact;   
	public GameObject depthLanguage;
    public GameObject depthCredit;

    public UISprite loginSprite;
	public UILabel loginLabel;
	public UILabel tokenLabel;
	public UILabel labelID_ForMainPage;

	/// <summary>
	/// Lets InitAdMob run only on the first Open by a non-paying user.
	/// </summary>
	bool isFirst = true;    
    /// <summary>
    /// Background size used for the last layout. These start at zero, so the first Update lays the
    /// menu out.
    /// </summary>
    private int oldScreenWidth;
    private int oldScreenHeight;
	/// <summary>
	/// Loaded in Start from obscured prefs, defaulting to 0 when the key is absent.
	/// </summary>
	int cntShowNotice = 0;
	bool isReadApologe = false;
	
	/// <summary>
	/// Makes the first CloseMenu by a paying user try a project load exactly once.
	/// </summary>
	bool bFirstIntoScene = true;

    void Start()
    {
		cntShowNotice = ObscuredPrefs.GetInt( "ShowNoticeCount", 0 );
	}

	void Update()
    {
        if( oldScreenWidth != bgSprite.width || oldScreenHeight != bgSprite.height )
            SettingMenuRect();

        if( Input.GetKeyUp(KeyCode.Escape) )
        {
            OnClickExit();
        }

		// Hiding and re-showing banner 0 after a screen change makes it appear again under the new
		// orientation. The flag is cleared so this happens once per change.
		if (poserMainManager.instance.rotaionChecker.isScreenChange) // 180208
		{
			poserMainManager.instance.myAdManager.HideBanner(0);
			poserMainManager.instance.myAdManager.ShowBanner(0);
			poserMainManager.instance.rotaionChecker.isScreenChange = false;
		}
    }
	
	public string GetApologizeDesc()
	{		
		return null;
	}
	
    public void Open()
    {
		// 180610
        poserMainManager.instance.RefreshDPI();

        this.gameObject.SetActive(true);
        labelVersionName.text = poserMainManager.instance.GetVersionString();
        
        if( poserMainManager.instance.IsPurchaseUser() )
        {
			// The tier label shows fixed string 73 for paying users and 72 for free users, the
			// same pair UpdateLoginSprite uses.
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(73); // 프리미엄
        }
        else
        {
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(72); // 무료
			
			if( isFirst )	// 지연 Mobile Ads 초기화.
			{
				poserMainManager.instance.myAdManager.InitAdMob();
				isFirst = false;
			}

            poserMainManager.instance.myAdManager.HideBanner(1);	// 가로 끔
            poserMainManager.instance.myAdManager.ShowBanner(0);	// 세로 켬			
        }
        
        // language 텍스트
        int currentLanguage = (int) poserMainManager.instance.myOptionData.curLanguage;
        // Looks for the button whose myIndex equals the current language and copies the str_lang
        // text at the same position. If no button matches, the label keeps its old text.
        for (int i = 0; i < myLanguageButtons.Count; ++i)
        {
            if (myLanguageButtons[i].myIndex == currentLanguage) {                
                labelLanguage.text = str_lang[i].text;
            }
        }        
    }

    /// <summary>
    /// Portrait uses the full width and half the height for the menu and pattern offsets, and
    /// landscape swaps them. For example, at 720x1280 the menu gets left -720 and top 640 while the
    /// pattern gets right 720 and bottom -640. A square background matches neither branch and keeps
    /// its previous offsets, but the anchors are still refreshed.
    /// </summary>
    void SettingMenuRect()
    {
        bgSprite.ResetAndUpdateAnchors();

        if( bgSprite.height > bgSprite.width )
        {
            menuRect.leftAnchor.absolute = -bgSprite.width;
            menuRect.rightAnchor.absolute = 0;
            menuRect.bottomAnchor.absolute = 0;
            menuRect.topAnchor.absolute = bgSprite.height/2;

            patternRect.leftAnchor.absolute = 0;
            patternRect.rightAnchor.absolute = bgSprite.width;
            patternRect.bottomAnchor.absolute = -bgSprite.height / 2;
            patternRect.topAnchor.absolute = 0;
           
        }
        else if( bgSprite.width > bgSprite.height )
        {
            menuRect.leftAnchor.absolute = -bgSprite.width/2;
            menuRect.rightAnchor.absolute = 0;
            menuRect.bottomAnchor.absolute = 0;
            menuRect.topAnchor.absolute = bgSprite.height;
           
            patternRect.leftAnchor.absolute = 0;
            patternRect.rightAnchor.absolute = bgSprite.width /2;
            patternRect.bottomAnchor.absolute = -bgSprite.height;
            patternRect.topAnchor.absolute = 0;
        }

        menuRect.ResetAndUpdateAnchors();
        patternRect.ResetAndUpdateAnchors();

        logoRect.ResetAndUpdateAnchors();
		labelMyTier.ResetAndUpdateAnchors();
		labelVersionName.ResetAndUpdateAnchors();

        // Storing the size makes Update skip the layout until the background size changes again.
        oldScreenWidth = bgSprite.width;
        oldScreenHeight = bgSprite.height;
    }


	/// <summary>
	/// A free user loses banner 0, and banner 1 comes back only while the screen is taller than
	/// wide. For a paying user the project load runs only on the first close, and the flag is
	/// cleared only in this branch.
	/// </summary>
	public void CloseMenu()
	{
		this.gameObject.SetActive( false ); 
        if( poserMainManager.instance.IsPurchaseUser() == false )
        {
            poserMainManager.instance.myAdManager.HideBanner(0);
            if( Screen.height > Screen.width )
            {
                poserMainManager.instance.myAdManager.ShowBanner(1);
            }
        }
        else
        {
			if( bFirstIntoScene ) // 첫 구매 유저는 프로젝트 로드 시도
			{
				poserMainManager.instance.LoadFile_ProjectData();
			}
			bFirstIntoScene = false;
        }
	}
    
    /// <summary>
    /// Same hide and banner-0 removal as CloseMenu, without showing banner 1 or loading a project.
    /// </summary>
    public void CloseMenu2()
    {
        this.gameObject.SetActive( false ); 
        if( poserMainManager.instance.IsPurchaseUser() == false )
        {
            poserMainManager.instance.myAdManager.HideBanner(0);            
        }
    }

    
    // 기본 언어
    public void OnClickSetLanguage( int _index )
    {
        // The int index is cast straight to the language enum, so it must match a defined
        // language. All text is refreshed and the setup saved before the buttons and label are
        // updated.
        poserMainManager.instance.myOptionData.curLanguage = (poserLanguage)_index;
        poserMainManager.instance.RefreshAllText();
        poserMainManager.instance.SaveFile_Setup();
        
        int curLanguage = (int) poserMainManager.instance.myOptionData.curLanguage;
        for( int i=0; i<myLanguageButtons.Count; i++ )
		{
			if( myLanguageButtons[i].myIndex == curLanguage )
			{
				myLanguageButtons[i].SetSelect( true );
                labelLanguage.text = str_lang[i].text;
			}
			else
			{
				myLanguageButtons[i].SetSelect( false );
			}
		}
    }
	
	/// <summary>
	/// Each of these five handlers opens the sub-popup with exactly one depth panel active and the
	/// other four off.
	/// </summary>
	public void OnClickHelp()
	{
		subPopup.SetActive( true );
		depthHelp.SetActive( true );
		depthLanguage.SetActive( false );
        depthCommunity.SetActive( false );
		depthContact.SetActive( false );
		depthCredit.SetActive( false );
	}
	
	/// <summary>
	/// Only the selection marks are synced here. The language label is updated when a language is
	/// actually set.
	/// </summary>
	public void OnClickChangeLanguage()
	{
		subPopup.SetActive( true );
		depthHelp.SetActive( false );
		depthLanguage.SetActive( true );
        depthCommunity.SetActive( false );
		depthContact.SetActive( false );
		depthCredit.SetActive( false );

        int curLanguage = (int) poserMainManager.instance.myOptionData.curLanguage;
        for( int i=0; i<myLanguageButtons.Count; i++ )
		{			
			if( myLanguageButtons[i].myIndex == curLanguage )
			{
				myLanguageButtons[i].SetSelect( true );                
			}
			else
			{
				myLanguageButtons[i].SetSelect( false );
			}
		}
	}

	public void OnClickCommunity()
	{
		subPopup.SetActive( true );
		depthHelp.SetActive( false );
		depthLanguage.SetActive( false );
        depthCommunity.SetActive( true );
		depthContact.SetActive( false );
		
        depthCredit.SetActive( false );
	}
	
	public void OnClickContact()
	{
		subPopup.SetActive( true );
		depthHelp.SetActive( false );
		depthLanguage.SetActive( false );
        depthCommunity.SetActive( false );
		depthContact.SetActive( true );
        
		depthCredit.SetActive( false );
	}
	
	public void OnClickCredit()
	{
		subPopup.SetActive( true );
		depthHelp.SetActive( false );
		depthLanguage.SetActive( false );
        depthCommunity.SetActive( false );
		depthContact.SetActive( false );
        
		depthCredit.SetActive( true );	
	}
    
    
    public void OpenPartner()
    {
        string str = "https://ref.ad-brix.com/v1/referrallink?ak=YOUR_APP_KEY&ck=YOUR_CAMPAIGN_KEY";
        
        Application.OpenURL(str);
    }
    
    /// <summary>
    /// Only indices 6 through 11 have a link. Any other index passes an empty string to OpenURL.
    /// </summary>
    public void OpenUrl( int _index )
    {
        string str = string.Empty;

        switch( _index )
        {
            
            case 6: // help faq
                str = "http://help.example/18";
            break;
			
            case 7: // help video
            str = "http://help.example/11";
            break;
            
            case 8: // youtube
                str = "https://www.youtube.com/watch?v=exampleVideo5";
            break;
            
            case 9: // twitter
                str = "https://twitter.com/ExampleAccount";
            break;
            
            case 10: // facebook
                str = "https://www.facebook.com/exampleaccount/";
            break;
            
            case 11: // web
                str = "http://www.product.example";
            break;
        }
        
        Application.OpenURL(str);
    }

    public void SendMailContact()
    {
        string email = "support@help.example";
		string _subject = poserMainManager.instance.GetXmlString(57);
		string body = "";
		// A missing user key is sent as "Guest". Either way, the body template is filled with the
		// version string first and the identity second.
		if( PoserUserAccountManager.userKey == string.Empty ) {
			body = string.Format( poserMainManager.instance.GetXmlString(58), poserMainManager.instance.GetVersionString(), "Guest");
		} else {
			body = string.Format( poserMainManager.instance.GetXmlString(58), poserMainManager.instance.GetVersionString(), PoserUserAccountManager.userKey );
		}

        // Subject and body are escaped separately so that spaces, ampersands and line breaks
        // survive inside the mailto query.
        Application.OpenURL("mailto:" + email + "?subject=" + MyEscapeURL(_subject) + "&body=" +  MyEscapeURL(body));
    }

	public void SendMainTranslate ()
	{
		string email = "support@help.example";
		string _subject = poserMainManager.instance.GetXmlString(234);
		string body = string.Format( poserMainManager.instance.GetXmlString(233), poserMainManager.instance.GetVersionString());
		Application.OpenURL("mailto:" + email + "?subject=" + MyEscapeURL(_subject) + "&body=" +  MyEscapeURL(body));
	}
	
	/// <summary>
	/// The credit panel sits on top of the contact panel. Closing it returns to contact instead of
	/// closing the whole sub-popup.
	/// </summary>
	public void CloseSubPopup()
    {
		if( depthCredit.activeSelf == true ) {
			depthContact.SetActive (true);
			depthCredit.SetActive (false);
		} else {
			subPopup.SetActive (false);
		}
	}
	
	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
    
    
    
    public void OnClickExit()
    {
        Application.Quit();
    }
    
    public void UpdateLoginSprite(bool isConnected)
    {
		if (poserMainManager.instance.IsPurchaseUser() == false)
		{
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(72); // 무료
		}
		else
		{
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(73); // 프리미엄
		}
        
		loginSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_Certificate01";
		// The user ID goes on its own line under the localized login text. The token label shows
		// the same ID alone.
		loginLabel.text = string.Format( "{0}\n(ID: {1})",poserMainManager.instance.GetXmlString(299), poserMainManager.instance.myOfflineCertification.GetUserIDString());
		tokenLabel.text = string.Format( "ID: {0}",poserMainManager.instance.myOfflineCertification.GetUserIDString());

		ResetAccountPopup();
    }

	public PoserStartMenuButton loginButton;
	public void OpenAccountPopup()
	{
		// The account popup gets a panel depth 10 above this menu's panel so it draws over it.
		poserMainManager.instance.selectAccountPopup.OpenAccountPopup( GetComponent<UIPanel>().depth + 10 , 1);
	}
	
	/// <summary>
	/// The login activity object is shown only after a successful certification. Login types 0, 1
	/// and 2 each pick an icon, and type 0 chooses by whether the app runs on Android. Any other
	/// type leaves the current sprite alone.
	/// </summary>
	public void ResetAccountPopup()
	{
		UISprite uiSprite = null;
		
		loginButton.activityThis.SetActive( poserMainManager.instance.myOfflineCertification.isSuccessCertification );
		
		if (poserMainManager.instance.myOfflineCertification.loginType == 0) // Google
		{
			uiSprite = loginButton.activityThis.GetComponent<UISprite>();
			uiSprite.spriteName = ( Application.platform == RuntimePlatform.Android ) ? "Img_PoserUI_Icon_StartingIcon_LogIn_Android" : "Img_PoserUI_Icon_StartingIcon_GameCenter01";
		}
		else if (poserMainManager.instance.myOfflineCertification.loginType == 1) // Facebook
		{
			uiSprite = loginButton.activityThis.GetComponent<UISprite>();
			uiSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_Facebook01";
		}
		else if (poserMainManager.instance.myOfflineCertification.loginType == 2) // Google
		{
			uiSprite = loginButton.activityThis.GetComponent<UISprite>();
			uiSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_GoogleLogin01";
		}
        
        if (uiSprite != null)
        {
            // Sizing to the sprite's native pixels and then fixing the width to 40 with a
            // width-based ratio scales the height in proportion. For example, 80x60 becomes 40x30.
            // The ratio is then set back to free so later size changes are not locked to it.
            uiSprite.MakePixelPerfect();
            uiSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            uiSprite.width = 40;
            uiSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        }
	}
}
