/*
 * Signs the player in through Facebook, Google Sign-In or NPBinding game services, turns the
 * returned email or identifier into a token, and looks that token up on the server to restore
 * purchased content. Each Login_ entry point records connectingType, shows the connecting popup
 * and, on success, calls PlayerConnected, which stores the token and calls Get. The server reply
 * either triggers Regist and then Get again, or yields a user id that is saved as an offline
 * certification and passed to SettingProduct to unlock PRO, DLC and set content. The static token
 * and userKey and the request field are shared by these steps and cleared by Abortconnect and
 * AlreadyCerification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Google;
using LitJson;
using UnityEngine;
using VoxelBusters.NativePlugins;
using JsonMapper = LitJson.JsonMapper;

public class PoserUserAccountManager : MonoBehaviour
{
    public PoserLoginPopup popup;

    /// <summary>
    /// The in-flight server request, kept so Abortconnect, CloseThis and AlreadyCerification can
    /// abort it; ForcedUpdate does not store its request here.
    /// </summary>
    private HTTPRequest request;

    /// <summary>
    /// Which provider produced the token: 0 for the game-services identifier, 1 for Facebook, 2 for
    /// Google; it is passed to CreateNewCertification.
    /// </summary>
    private int loginType;

    /// <summary>
    /// How the login was started: 1 closes the start menu and, on success, just closes the popup; 2
    /// hands off to the billing flow in SettingProduct. Abortconnect only resets entitlements for
    /// 1.
    /// </summary>
    private int connectingType = 1;

    private bool isFirstLogin { get; set; }
    #region Static

    public static bool isForcedRegistDone = false;

    private static string mUserKey = string.Empty;

    /// <summary>
    /// Server-side user id from a USERINFO_GET reply; it is cleared on abort or on any failed
    /// request, and sent as userid by ForcedUpdate.
    /// </summary>
    public static string userKey
    {
        get { return mUserKey; }
        set { mUserKey = value; }
    }

    private static string mToken = string.Empty;

    /// <summary>
    /// Provider-derived login key sent as userkey by Get and Regist; set by PlayerConnected.
    /// </summary>
    private static string token
    {
        get { return mToken; }
        set { mToken = value; }
    }

    /// <summary>
    /// Fixed platform id sent with each request built here.
    /// </summary>
    public static int platform
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Suffix appended to Facebook and Google tokens, e.g. name.fb.android; it is the same whatever
    /// the runtime platform.
    /// </summary>
    private static string platformName
    {
        get 
        {
            return "android";
        }
    }

    #endregion Static

    #region facebook, google

    /// <summary>
    /// Set by Connect and cleared by the first OnUserLoginSucceeded call, so authentication
    /// callbacks arriving without a pending Connect are ignored.
    /// </summary>
    private bool syncConnection;

    private GoogleSignInConfiguration configuration;

    private List<string> myItems;
    /// <summary>
    /// Read permissions requested from Facebook; email is needed because APICallBack builds the
    /// token from it.
    /// </summary>
    private List<string> perms = new List<string>() { "public_profile", "email" };

    private string webClientId_Android = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";
    private string webClientId_IOS = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";

    #endregion

    /// <summary>
    /// Facebook initialisation is started and the Google configuration built here; Login_FB shows
    /// an error alert if Facebook has not finished initialising.
    /// </summary>
    void Awake()
    {
        Init_FB();
        Init_GooglePlus();
    }

    void Start()
    {
    }

    public void Init()
    {
        Init_Android();
    }

    /// <summary>
    /// Restores the persisted flags, then either applies a stored offline certification without any
    /// network call or opens the login popup.
    /// </summary>
    public void Init_Android()
    {
        isForcedRegistDone = ObscuredPrefs.GetBool("isForcedRegistDone", false);
        isFirstLogin = ObscuredPrefs.GetBool("isFirstLogin", false);

        if (poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            AlreadyCerification();
        }
        else
        {
            popup.OpenPopup();
        }
    }

    /// <summary>
    /// Without a valid certification, shows the logged-out sprite and opens the start menu only
    /// when privacyPolicy is set.
    /// </summary>
    public void Init_IOS()
    {
        if (poserMainManager.instance.myOfflineCertification.isSuccessCertification)
        {
            AlreadyCerification();
        }
        else
        {
            poserMainManager.instance.startMenu.UpdateLoginSprite(false);
            
            if(poserMainManager.instance.privacyPolicy)
            {
                Debug.Log("Open StartMenu - Init_IOS");
                poserMainManager.instance.OpenStartMenu();

            }
               
        }
    }

    #region Google

    /// <summary>
    /// Does not sign in directly: it opens the connecting popup, schedules the cancel button and
    /// asks for the GET_ACCOUNTS permission; what follows is up to the permission API.
    /// </summary>
    public void Login_Google(int _type)
    {
        connectingType = _type;
        if (_type == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }        
        popup.OpenConnecting();
        StartCoroutine(ShowCancel());
        poserMainManager.instance.permissionAPI.CheckPermission(PoserPermissionsAPI.GET_ACCOUNTS);
    }

    /// <summary>
    /// Tokens longer than 128 characters are rejected with an alert and an abort; an empty token of
    /// valid length is silently ignored, so nothing here closes the popup.
    /// </summary>
    private void PlayerConnected(string _token)
    {
        token = _token;
        
        if (token.Length <= 128)
        {
            if (token != string.Empty && token != null)
            {
                Get();
            }
        }
        else
        {
            Abortconnect();
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(302), poserMainManager.instance.GetXmlString(308), "OK", null);
        }
    }


    #endregion google


    #region Game Center

    /* *
    *
    *	
    * Game Center
    * 
    * */
    public void Connect()
    {
        // Arms the guard before authenticating so OnUserLoginSucceeded accepts only one result for
        // this request.
        syncConnection = true;
        NPBinding.GameServices.LocalUser.Authenticate(OnUserLoginSucceeded);
    }

    private void OnUserLoginSucceeded(bool _success, string _error)
    {
        if (!syncConnection)
        {
            Debug.Log("Ghost Connection");
            return;
        }
        syncConnection = false;

        poserMainManager.instance.startMenu.UpdateLoginSprite(_success);

        if (!_success)
        {
            Abortconnect();
            return;
        }

        isFirstLogin = true;

        if (!isFirstLogin)
        {
            isFirstLogin = true;
            ObscuredPrefs.SetBool("isFirstLogin", true);
            
            NPBinding.GameServices.LocalUser.SignOut(FirstSignOut);
        }
        else
        {
            if (_success)
            {
                // Success path: the game-services identifier itself becomes the token, with
                // loginType 0, and the local user is signed out right after it is read.
                loginType = 0;

                User l_user = NPBinding.GameServices.LocalUser;
                string identifier = l_user.Identifier;

                PlayerConnected(identifier);

                NPBinding.GameServices.LocalUser.SignOut(OnUserSignOut);
            }
        }

    }

    /// <summary>
    /// Dismisses the login UI without touching the token or entitlements; type 1 also resets the
    /// login sprite.
    /// </summary>
    public void Dendy()
    {
        if (connectingType == 1)
        {
            popup.Close();
            poserMainManager.instance.startMenu.UpdateLoginSprite(false);
        }
        else if (connectingType == 2)
        {

            popup.ClosePopupConnectType2();

        }
    }

    private void FirstSignOut(bool _success, string _error)
    {
        Connect();
    }

    private void OnUserSignOut(bool _success, string _error)
    {
    }
    #endregion


    /// <summary>
    /// Same UI steps as the other login entry points, then starts game-services authentication.
    /// </summary>
    private void ConnectGameCenter(string buttonName)
    {
        if (connectingType == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }        
        popup.OpenConnecting();
        StartCoroutine(ShowCancel());
        Connect();
    }




    #region Facebook

    /// <summary>
    /// Initialises the Facebook SDK once; later calls only log an app activation.
    /// </summary>
    private void Init_FB()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }


    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {

        }
    }

    /// <summary>
    /// Reads email from the Graph API reply; e.g. email name gives token name.fb.android with
    /// loginType 1. A missing or empty email aborts.
    /// </summary>
    private void APICallBack(IResult result)
    {
        object value = null;
        if (result.ResultDictionary != null)
        {
            result.ResultDictionary.TryGetValue("email", out value);
        }
        string email = value == null ? null : value.ToString();

        string re = string.Empty;

        if (email != null && email != string.Empty)
        {
            re = string.Format("{0}.fb.{1}", email, platformName);

            loginType = 1;

            PlayerConnected(re);
        }
        else
        {
            Abortconnect();
        }
    }

    /// <summary>
    /// Pauses by setting timeScale to 0 while the Facebook UI hides the game; this also stalls
    /// ShowCancel's WaitForSeconds until the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// If Facebook has not finished initialising, an alert is shown but the connecting popup stays
    /// open.
    /// </summary>
    public void Login_FB(int _type)
    {
        if (_type == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }        
        popup.OpenConnecting();
        StartCoroutine(ShowCancel());
        connectingType = _type;
        if (FB.IsInitialized)
        {
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(302), poserMainManager.instance.GetXmlString(308), "OK", null);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        // Checks FB.IsLoggedIn rather than the result object; on success the email is fetched with
        // a second request answered by APICallBack.
        if (FB.IsLoggedIn)
        {
            FB.API("me?fields=email", HttpMethod.GET, APICallBack);

        }
        else
        {
            Abortconnect();
        }
    }

    #endregion

    #region Google

    private void Init_GooglePlus()
    {
        // RequestEmail is required because OnAuthenticationFinished builds the token from the
        // email.
        configuration = new GoogleSignInConfiguration
        {
            WebClientId = Application.platform == RuntimePlatform.Android ? webClientId_Android : webClientId_IOS,
            RequestEmail = true,
        };
    }


    public void Login_GooglePlus(int _type)
    {
        if (_type == 1)
        {
            poserMainManager.instance.startMenu.CloseMenu2();
        }
        popup.OpenConnecting();
        StartCoroutine(ShowCancel());
        connectingType = _type;
        // The shared configuration is assigned on every login, and UseGameSignIn is forced off
        // before signing in.
        GoogleSignIn.Configuration = configuration;
        GoogleSignIn.Configuration.UseGameSignIn = false;
        // TaskScheduler.FromCurrentSynchronizationContext runs the continuation on the calling
        // Unity thread, so it can touch popups and components.
        GoogleSignIn.DefaultInstance.SignIn().ContinueWith(OnAuthenticationFinished, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void LoginOut_GooglePlus()
    {
        GoogleSignIn.DefaultInstance.SignOut();
    }

    internal void OnAuthenticationFinished(Task<GoogleSignInUser> task)
    {
        // Faulted and canceled sign-ins both abort; a fault logs its first inner exception, cast
        // to SignInException.
        if (task.IsFaulted)
        {
            using (IEnumerator<System.Exception> enumerator =
                    task.Exception.InnerExceptions.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    GoogleSignIn.SignInException error =
                            (GoogleSignIn.SignInException)enumerator.Current;
                    Debug.Log("OnAuthenticationFinished: " + error);
                }
                else
                {
                    Debug.Log("OnAuthenticationFinished: Exception" + task.Exception);
                }
            }
            Abortconnect();
        }
        else if (task.IsCanceled)
        {
            Abortconnect();
        }
        else if (task.IsCompleted)
        {
            // E.g. email name gives token name.gplus.android with loginType 2; the Google session
            // is signed out once the token is taken. An empty email does nothing further.
            string email = task.Result.Email;
            string _token = string.Empty;

            if (email != null && email != string.Empty)
            {
                _token = string.Format("{0}.gplus.{1}", email, platformName);

                loginType = 2;
                PlayerConnected(_token);

                LoginOut_GooglePlus();
            }
        }
    }
    #endregion

    /// <summary>
    /// Registers the current token; OnRequestFinished calls Get again when the reply status is ok.
    /// </summary>
    public void Regist()
    {
        SendUerInfoRegist obj = new SendUerInfoRegist();
        obj.userkey = token;
        obj.platformid = platform;
        request = PoserPacketManager.Connect(PID.USERINFO_REGIST, obj, OnRequestFinished);
    }

    /// <summary>
    /// Clears the stored offline certification before asking the server, so it is only recreated if
    /// this lookup succeeds.
    /// </summary>
    public void Get()
    {
        SendUserInfoGet obj = new SendUserInfoGet();
        obj.userkey = token;
        obj.platformid = platform;

        poserMainManager.instance.myOfflineCertification.ResetCertification();

        request = PoserPacketManager.Connect(PID.USERINFO_GET, obj, OnRequestFinished);
    }

    /// <summary>
    /// Same lookup using the token stored in the offline certification, answered by
    /// OnRequestFinished_AlreadyCertification, which does not create a new certification.
    /// </summary>
    private void Get_AlreadyCertification()
    {
        SendUserInfoGet obj = new SendUserInfoGet();
        obj.userkey = poserMainManager.instance.myOfflineCertification.token;
        obj.platformid = platform;
        poserMainManager.instance.myOfflineCertification.ResetCertification();
        request = PoserPacketManager.Connect(PID.USERINFO_GET, obj, OnRequestFinished_AlreadyCertification);
    }

    /// <summary>
    /// Sends the given item ids for userKey; the request is not kept in request, so Abortconnect
    /// cannot cancel it.
    /// </summary>
    public void ForcedUpdate(List<string> ids)
    {
        SendUserForcedUpdate obj = new SendUserForcedUpdate();
        obj.userid = userKey;
        obj.platformid = platform;
        obj.itemlist = ids;
        PoserPacketManager.Connect(PID.USER_FORCED_UPDATE, obj, OnRequestFinished);
    }

    #region Connect Abort

    public void Abortconnect()
    {
        Debug.Log("Abort Connect");
        // Type 1 rolls back to logged out: keys cleared, request aborted, certification reset, PRO
        // and DLCs 1 to 4 revoked. Other types only abort the request and close the popup, keeping
        // current entitlements.
        if (connectingType == 1)
        {
            token = string.Empty;
            userKey = string.Empty;

            if (request != null)
            {
                request.Abort();

            }
            request = null;

            poserMainManager.instance.myOfflineCertification.ResetCertification();

            int l_AffectedTypeLength = 4;
            poserMainManager.instance.SuccessPurchase(false);
            for (int i = 0; i < l_AffectedTypeLength; i++)
            {
                poserMainManager.instance.SuccessPurchaseDLC(i + 1, false);
            }

            poserMainManager.instance.startMenu.UpdateLoginSprite(false);

            popup.Close();
        }
        else
        {
            if (request != null)
            {
                request.Abort();

            }
            request = null;



            popup.Close();
        }
    }

    public void CloseThis()
    {
        if (request != null)
        {
            request.Abort();

        }
        request = null;

        popup.Close();
    }

    public void CloseAlreadyPurchaseUser()
    {
        NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(25), poserMainManager.instance.GetXmlString(24), "OK", null);
    }

    /// <summary>
    /// Applies a valid offline certification without a server call: sets both persisted flags to
    /// true, shows its user id and grants PRO, DLCs 1 to 4 and sets 101 and 102 from the stored
    /// flags.
    /// </summary>
    public void AlreadyCerification()
    {
        token = string.Empty;
        userKey = string.Empty;

        if (request != null)
        {
            request.Abort();
        }
        request = null;

        isForcedRegistDone = true;
        ObscuredPrefs.SetBool("isForcedRegistDone", true);

        isFirstLogin = true;
        ObscuredPrefs.SetBool("isFirstLogin", true);

        poserMainManager.instance.startMenu.tokenLabel.text = string.Format("ID: {0}", poserMainManager.instance.myOfflineCertification.GetUserIDString());
        poserMainManager.instance.startMenu.UpdateLoginSprite(true);

        // PRO
        poserMainManager.instance.SuccessPurchase(poserMainManager.instance.myOfflineCertification.hasProVersion);

        // DLC
        bool[] l_DLCs = new bool[]
        {
            poserMainManager.instance.myOfflineCertification.hasDLC1,
            poserMainManager.instance.myOfflineCertification.hasDLC2,
            poserMainManager.instance.myOfflineCertification.hasDLC3,
            poserMainManager.instance.myOfflineCertification.hasDLC4,
        };

        // Set
        bool[] l_Sets = new bool[]
        {
            poserMainManager.instance.myOfflineCertification.hasSet1,
            poserMainManager.instance.myOfflineCertification.hasSet2,
        };

        for (int i = 0; i < l_DLCs.Length; ++i)
        {
            poserMainManager.instance.SuccessPurchaseDLC(i + 1, l_DLCs[i]);
        }

        for (int i = 0; i < l_Sets.Length; ++i)
        {
            poserMainManager.instance.SuccessPurchaseSet(101 + i, l_Sets[i]);
        }


        popup.Close();
    }

    /// <summary>
    /// Shows the cancel button after 3 seconds of scaled game time.
    /// </summary>
    private IEnumerator ShowCancel()
    {
        yield return new WaitForSeconds(3f);
        popup.ShowCancelButton();
    }

    #endregion

    /// <summary>
    /// Turns server item ids into entitlements; every flag not found is pushed as false, so this
    /// also revokes content. E.g. ez_horse and ez_pro_dragon give SuccessPurchaseDLC(3, true) and
    /// SuccessPurchaseSet(102, true), all else false. A null list changes nothing and leaves the
    /// popup open.
    /// </summary>
    private void SettingProduct(List<string> itemlist)
    {
        if (itemlist == null)
            return;

        bool _bPro = false;

        // DLC
        bool[] l_DLCs = new bool[5];

        // Set
        bool[] l_Sets = new bool[2];

        for (int i = 0; i < itemlist.Count; i++)
        {
            if (itemlist[i] == PRODUCTS_ID.Product_PRO || itemlist[i] == PRODUCTS_ID.ez_pro)
                _bPro = true;

            if (itemlist[i] == PRODUCTS_ID.Product_FANTASY1 || itemlist[i] == PRODUCTS_ID.ez_fantasy)
                l_DLCs[0] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_weapons)
                l_DLCs[1] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_horse)
                l_DLCs[2] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_dragon)
                l_DLCs[3] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_bicycle)
                l_DLCs[4] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_pro_horse)
                l_Sets[0] = true;

            if (itemlist[i] == PRODUCTS_ID.ez_pro_dragon)
                l_Sets[1] = true;
        }

        // PRO
        poserMainManager.instance.SuccessPurchase(_bPro);

        // DLC
        for (int i = 0; i < l_DLCs.Length; ++i)
        {
            poserMainManager.instance.SuccessPurchaseDLC(i + 1, l_DLCs[i]);
        }


        // SET
        for (int i = 0; i < l_Sets.Length; ++i)
        {
            poserMainManager.instance.SuccessPurchaseSet(101 + i, l_Sets[i]);
        }

        poserMainManager.instance.startMenu.UpdateLoginSprite(true);

        if (connectingType == 1)
        {

            popup.Close();

        }
        else if (connectingType == 2)
        {
            // In the purchase flow, a user who already owns PRO while ez_pro is being bought gets
            // an already-purchased alert; otherwise the pending purchase continues.
            if (_bPro && PoserBillingManager.instance.currentName == PRODUCTS_NAME.ez_pro)
            {
                popup.ClosePopupConnectType2();
                CloseAlreadyPurchaseUser();
            }
            else
            {

                popup.ClosePopupConnectType2();
                PoserBillingManager.instance.Purchase();

            }

        }
    }

    // API Callbacks
    void OnRequestFinished(HTTPRequest req, HTTPResponse resp)
    {
        string _error = string.Empty;
        // Any outcome except a successful HTTP response clears userKey and closes the popup; a
        // successful one leaves closing to later steps.
        bool _bClose = true;

        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    _bClose = false;

                    // The body is passed through Base64Tool before JSON parsing with LitJson.
                    string _s = Base64Tool.Decoding(resp.DataAsText);
                    _s = Base64Tool.ReplaceError(_s);

                    if ((PID)req.Tag == PID.USERINFO_REGIST)
                    {
                        RecvUserInfoRegist _result = JsonMapper.ToObject<RecvUserInfoRegist>(_s);
                        if (_result.status == "ok")
                        {
                            Get();
                        }

                    }
                    else if ((PID)req.Tag == PID.USERINFO_GET)
                    {
                        // A reply containing User No Exist starts registration, which loops back
                        // to Get once it succeeds.
                        if (_s.Contains("User No Exist"))
                        {
                            Regist();
                        }
                        else
                        {


                            RecveUserInfoGet _result = JsonMapper.ToObject<RecveUserInfoGet>(_s);

                            userKey = _result.data.userid;
                            // The token, server user id and provider are saved as the offline
                            // certification before entitlements are applied.
                            poserMainManager.instance.myOfflineCertification.CreateNewCertification(token, userKey, loginType);

                            SettingProduct(_result.data.itemlist.items);
                        }
                    }
                }
                else
                {
                    HTTPManager.Logger.Warning("CookieAuthentication", (_error = string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}", resp.StatusCode, resp.Message, resp.DataAsText)));
                }
                break;

            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:

                HTTPManager.Logger.Warning("CookieAuthentication", (_error = string.Format("Request Finished with Error! {0}", req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception")));
                break;

            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                HTTPManager.Logger.Warning("CookieAuthentication", (_error = "Request Aborted!"));
                break;

            // Ceonnecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", (_error = "Connection Timed Out!"));
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", (_error = "Processing the request Timed Out!"));
                break;
        }

        if (_bClose)
        {
            Debug.Log("Call the Close No 1");
            userKey = string.Empty;
            popup.Close();
        }
    }

    void OnRequestFinished_AlreadyCertification(HTTPRequest req, HTTPResponse resp)
    {
        string _error = string.Empty;
        // Unlike OnRequestFinished, no outcome here clears userKey or closes the popup, and a
        // found user does not create a certification.
        bool _bClose = true;

        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    _bClose = false;

                    string _s = Base64Tool.Decoding(resp.DataAsText);
                    _s = Base64Tool.ReplaceError(_s);

                    if ((PID)req.Tag == PID.USERINFO_GET)
                    {

                        if (_s.Contains("User No Exist"))
                        {
                            Regist();
                        }
                        else
                        {


                            RecveUserInfoGet _result = JsonMapper.ToObject<RecveUserInfoGet>(_s);

                            userKey = _result.data.userid;

                            SettingProduct(_result.data.itemlist.items);
                        }
                    }
                }
                else
                {
                    HTTPManager.Logger.Warning("CookieAuthentication", (_error = string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}", resp.StatusCode, resp.Message, resp.DataAsText)));
                }
                break;

            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:

                HTTPManager.Logger.Warning("CookieAuthentication", (_error = string.Format("Request Finished with Error! {0}", req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception")));
                break;

            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                HTTPManager.Logger.Warning("CookieAuthentication", (_error = "Request Aborted!"));
                break;

            // Ceonnecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", (_error = "Connection Timed Out!"));
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                HTTPManager.Logger.Error("CookieAuthentication", (_error = "Processing the request Timed Out!"));
                break;
        }
    }
}
