/*
 * Drives the app through console commands to check account login, the account server's record of
 * purchases and the shop's item list. Each test sets environment variables for the signed-in user,
 * e-mail or permission denial, calls Start, then sends commands with Cmd and waits with
 * FramesUntil wherever a result arrives frames later. Login opens the account popup from a given
 * screen and picks a provider by index. Server, ServerGet and ServerHolds post JSON straight to
 * the account server so a test can read or overwrite what it stores. Assertions read UI state
 * through Find, Text and Get, and read the captured console output.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

public class AccountShopTests : PoserTest
{
    /// <summary>
    /// Opens the account popup through the given screen's command and clicks the login button at
    /// _index; in these tests 0 gives a token equal to the game-services user, 1 the e-mail plus
    /// .fb.android and 2 the e-mail plus .gplus.android.
    /// </summary>
    static void Login(string _from, int _index)
    {
        Cmd(_from + " OpenAccountPopup");
        Cmd("SelectAccountPopup OnClickLogin " + _index);
    }

    // The test's own call to the account server stand-in.
    static string Server(string _pid, string _json)
    {
        // A new client is made per call; the base address comes from POSER_SERVER_URL and _pid is
        // appended directly onto it.
        using (HttpClient client = new HttpClient())
        {
            // .Result blocks the test thread until the reply arrives, so this call runs outside
            // the frame loop.
            HttpResponseMessage answer = client.PostAsync(Environment.GetEnvironmentVariable("POSER_SERVER_URL") + _pid, new StringContent(_json)).Result;
            // The reply body is Base64 text; it is decoded to bytes and read as UTF-8 so callers
            // can search it with Contains.
            return Encoding.UTF8.GetString(Convert.FromBase64String(answer.Content.ReadAsStringAsync().Result));
        }
    }

    /// <summary>
    /// Reads the stored record for a user key on platform 1; tests search the result for the user
    /// ID, item IDs or "User No Exist".
    /// </summary>
    static string ServerGet(string _key)
    {
        return Server("USERINFO_GET", "{\"userkey\":\"" + _key + "\",\"platformid\":1}");
    }

    /// <summary>
    /// Overwrites the item list held for a user ID; _items is spliced in as raw JSON, so callers
    /// pass quoted IDs such as "ez_pro", joined by commas.
    /// </summary>
    static void ServerHolds(string _userID, string _items)
    {
        Server("USER_FORCED_UPDATE", "{\"userid\":\"" + _userID + "\",\"platformid\":1,\"itemlist\":[" + _items + "]}");
    }

    /// <summary>
    /// Login succeeds over several frames, so tests poll this through FramesUntil rather than
    /// reading it once.
    /// </summary>
    static bool Certified { get { return Main.myOfflineCertification.isSuccessCertification; } }

    [Fact]
    public void GooglePlayLoginRegistersNewAccount()
    {
        StartServer();
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "player1");
        Start();
        Cmd("LoginPopup OpenAccountPopup");
        Assert.True(Find("SelectAccountPopup").activeSelf);
        // The popup's depth follows the screen that opened it: 30 from LoginPopup here, 20 from
        // StartMenu and 40 from a shop purchase in the tests below.
        Assert.Equal(30, Get<UIPanel>("SelectAccountPopup").depth);
        Cmd("SelectAccountPopup OnClickLogin 0");
        Assert.False(Find("SelectAccountPopup").activeSelf);
        // StartMenu appears frames after the popup closes, so the wait comes before the label
        // checks.
        FramesUntil(() => Find("StartMenu").activeSelf);
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.Equal("ID: 1", Text("TokenLabel"));
        Assert.Equal("Logged in\n(ID: 1)", Text("LoginLabel"));
        Assert.True(Find("LoginActivity").activeSelf);
        Assert.Equal("Img_PoserUI_Icon_StartingIcon_LogIn_Android", Get<UISprite>("LoginActivity").spriteName);
        Assert.Equal("Free", Text("Tier"));
        Assert.Equal("player1", Main.myOfflineCertification.token);
        // With the server running, the first registered account gets userid 1 under the
        // game-services user as key.
        Assert.Contains("\"userid\":\"1\"", ServerGet("player1"));
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void GooglePlayDeniedFailedSignInAndInitIOS()
    {
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "player1");
        // With permissions denied, login 0 changes nothing visible; even after 20 more frames no
        // Request line shows, so no server call was made.
        Environment.SetEnvironmentVariable("POSER_DENY_PERMISSIONS", "1");
        Start();
        Cmd("LoginPopup ClosePopup");
        Cmd("StartMenu OpenAccountPopup");
        Assert.Equal(20, Get<UIPanel>("SelectAccountPopup").depth);
        Cmd("SelectAccountPopup OnClickLogin 0");
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);
        Assert.False(Find("LoginActivity").activeSelf);
        Assert.Equal("ID: Guest", Text("TokenLabel"));
        Cmd("frame 20");
        Assert.DoesNotContain("Request", output.ToString());

        Environment.SetEnvironmentVariable("POSER_DENY_PERMISSIONS", null);
        // The purchase is made as a guest, before any login.
        Buy(PRODUCTS_ID.ez_pro_dragon);
        Assert.True(Main.IsPurchaseUser() && Main.IsPurchaseDLC(PRODUCTS_ID.ez_dragon));
        // With no game-services user the login aborts, and that failure also drops the purchases
        // made as a guest.
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", null);
        Login("StartMenu", 0);
        Assert.Contains("Abort Connect", output.ToString());
        Assert.False(Main.IsPurchaseUser() || Main.IsPurchaseDLC(PRODUCTS_ID.ez_dragon));
        Assert.Equal("Free", Text("Tier"));
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);

        Cmd("StartMenu CloseMenu2");
        // Init_IOS leaves StartMenu closed while privacyPolicy is false and reopens it once it is
        // set.
        Cmd("AccountManager Init_IOS");
        Assert.False(Find("StartMenu").activeSelf);
        Main.privacyPolicy = true;
        Cmd("AccountManager Init_IOS");
        Assert.True(Find("StartMenu").activeSelf);

        Cmd("StartMenu CloseMenu2");
        // With a purchase owned, Init_IOS reopens the menu and the labels show Premium and ID 1.
        Buy(PRODUCTS_ID.ez_weapons);
        Cmd("AccountManager Init_IOS");
        Assert.True(Find("StartMenu").activeSelf);
        Assert.True(Main.IsPurchaseUser() && Main.IsPurchaseDLC("ez_weapons"));
        Assert.Equal("Premium", Text("Tier"));
        Assert.Equal("ID: 1", Text("TokenLabel"));
    }

    [Fact]
    public void FacebookLoginAndCancel()
    {
        StartServer();
        Environment.SetEnvironmentVariable("POSER_FACEBOOK_EMAIL", "ann@example.com");
        Start();
        Login("LoginPopup", 1);
        // Waits for both certification and the menu, since either can come last.
        FramesUntil(() => Certified && Find("StartMenu").activeSelf);
        Assert.Equal("ann@example.com.fb.android", Main.myOfflineCertification.token);
        Assert.Equal("ID: 1", Text("TokenLabel"));
        Assert.Equal("Img_PoserUI_Icon_StartingIcon_Facebook01", Get<UISprite>("LoginActivity").spriteName);

        // Without an e-mail the login aborts and the earlier certification is lost.
        Environment.SetEnvironmentVariable("POSER_FACEBOOK_EMAIL", null);
        Login("StartMenu", 1);
        Assert.Contains("Abort Connect", output.ToString());
        Assert.False(Certified);
        Assert.Equal("ID: Guest", Text("TokenLabel"));
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);

        // An account without an e-mail ends the same way.
        Environment.SetEnvironmentVariable("POSER_FACEBOOK_EMAIL", "ann");
        // Clearing the captured output makes the next Contains see only this login's messages.
        output.GetStringBuilder().Clear();
        Login("StartMenu", 1);
        Assert.Contains("Abort Connect", output.ToString());
        Assert.False(Find("LoginPopup").activeSelf);
    }

    [Fact]
    public void GoogleSignInLoginAndFailure()
    {
        StartServer();
        Environment.SetEnvironmentVariable("POSER_GOOGLE_EMAIL", "bo@example.com");
        Start();
        Login("LoginPopup", 2);
        FramesUntil(() => Certified && Find("StartMenu").activeSelf);
        Assert.Equal("bo@example.com.gplus.android", Main.myOfflineCertification.token);
        // loginType records the chosen provider index.
        Assert.Equal(2, Main.myOfflineCertification.loginType);
        Assert.Equal("Img_PoserUI_Icon_StartingIcon_GoogleLogin01", Get<UISprite>("LoginActivity").spriteName);

        Environment.SetEnvironmentVariable("POSER_GOOGLE_EMAIL", null);
        Login("StartMenu", 2);
        // Here the abort follows OnAuthenticationFinished frames later, so the test waits instead
        // of checking at once.
        FramesUntil(() => output.ToString().Contains("Abort Connect"));
        Assert.Contains("OnAuthenticationFinished", output.ToString());
        Assert.False(Certified);
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);
    }

    /// <summary>Paid purchase is reported by ForcedUpdate; the items the server keeps come back on the next login.</summary>
    [Fact]
    public void PurchaseReportedAndNextLoginRestoresItems()
    {
        StartServer();
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "p1");
        Start();
        Login("LoginPopup", 0);
        FramesUntil(() => Certified);
        Cmd("MainManager OpenShop");
        // Sets the store's answer for ez_dragon to paid, so the purchase command completes without
        // further input.
        BillingStore.SetPaid("ez_dragon", true);
        Cmd("Item_ez_dragon PurchaseDLC");
        Assert.True(Main.IsPurchaseDLC("ez_dragon"));
        Assert.True(Find("ez_dragon_Complete").activeSelf);
        Assert.False(Get<UIButton>("ez_dragon_Purchase").isEnabled);
        // Find throws ArgumentException for an absent object: owning the dragon pack takes the pro
        // dragon bundle out of the shop.
        Assert.Throws<ArgumentException>(() => Find("Item_ez_pro_dragon"));
        // The purchase report reaches the server asynchronously, so the test polls the record.
        FramesUntil(() => ServerGet("p1").Contains("ez_dragon"));

        // The pro horse set alone holds the pro version and the horse pack.
        ServerHolds("1", "\"ez_pro_horse\"");
        // Logging in again takes the item list from the server, so ez_dragon, no longer held
        // there, is gone.
        Login("StartMenu", 0);
        FramesUntil(() => Main.IsPurchaseUser());
        Assert.True(Main.IsPurchaseDLC("ez_horse") && Main.IsPurchaseDLC("ez_pro_horse"));
        Assert.False(Main.IsPurchaseDLC("ez_dragon"));
        Assert.True(Main.myOfflineCertification.hasSet1);
        Assert.Equal("Premium", Text("Tier"));
    }

    [Fact]
    public void ConnectType2LoginGoesOnToPurchase()
    {
        StartServer();
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "p2");
        Start();
        Cmd("LoginPopup ClosePopup");
        Cmd("MainManager OpenShop");
        // Buying while logged out opens the account popup first, at depth 40; after login the
        // purchase goes on without another click.
        Cmd("Item_ez_horse PurchaseDLC");
        Assert.True(Find("SelectAccountPopup").activeSelf);
        Assert.Equal(40, Get<UIPanel>("SelectAccountPopup").depth);
        BillingStore.SetPaid("ez_horse", true);
        Cmd("SelectAccountPopup OnClickLogin 0");
        FramesUntil(() => Main.IsPurchaseDLC("ez_horse"));
        Assert.Contains("Purchase ez_horse: paid", output.ToString());
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("Shop").activeSelf);
        Assert.Throws<ArgumentException>(() => Find("Item_ez_pro_horse"));
        FramesUntil(() => ServerGet("p2").Contains("ez_horse"));

        // The server now claims ez_pro for user 1; with certification reset, buying ez_pro asks
        // for login again.
        ServerHolds("1", "\"ez_pro\"");
        Host.Invoke(() => Main.myOfflineCertification.ResetCertification());
        Cmd("Item_ez_pro PurchaseDLC");
        Cmd("SelectAccountPopup OnClickLogin 0");
        // The login restores ez_pro from the server, so a notice replaces the charge and no
        // Purchase ez_ez_pro line appears.
        FramesUntil(() => output.ToString().Contains("Dialog: Notice | You already own the Pro version. [OK]"));
        Assert.DoesNotContain("Purchase ez_pro", output.ToString());
        Assert.True(Main.IsPurchaseUser());
    }

    [Fact]
    public void ServerErrorsAndAbortCloseThePopup()
    {
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "p");
        Start();
        // No server runs yet, so the request fails and the error path empties userKey.
        PoserUserAccountManager.userKey = "stale";
        Login("LoginPopup", 0);
        FramesUntil(() => !Find("LoginPopup").activeSelf);
        Assert.Contains("Request Finished with Error", output.ToString());
        Assert.Equal(string.Empty, PoserUserAccountManager.userKey);
        Assert.True(Find("StartMenu").activeSelf);
        Assert.False(Certified);

        StartServer();
        // A 129-character user name ends in the Login Error dialog, and the server keeps no record
        // for it.
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", new string('x', 129));
        Login("StartMenu", 0);
        Assert.Contains("Dialog: Login Error | Login failed. Please try again. [OK]", output.ToString());
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.Contains("User No Exist", ServerGet(new string('x', 129)));

        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "p");
        // Abortconnect and CloseThis each cancel a login just started; each logs one "Request
        // Aborted!", so the split yields three parts.
        Host.Invoke(() => { Main.accountManager.Login_Google(1); Main.accountManager.Abortconnect(); });
        Assert.False(Find("LoginPopup").activeSelf);
        Host.Invoke(() => { Main.accountManager.Login_Google(1); Main.accountManager.CloseThis(); });
        Assert.False(Find("LoginPopup").activeSelf);
        FramesUntil(() => output.ToString().Split("Request Aborted!").Length == 3);
        // After 20 more frames no late reply has certified the user or created a record for "p".
        Cmd("frame 20");
        Assert.False(Certified);
        Assert.True(Find("StartMenu").activeSelf);
        Assert.Contains("User No Exist", ServerGet("p"));
    }

    [Fact]
    public void ShopShowsItemsOwnershipAndLinks()
    {
        Start();
        Cmd("MainManager OpenShop");
        Assert.True(Find("Shop").activeSelf);
        // RestorePurchase stays hidden in this run.
        Assert.False(Find("RestorePurchase").activeSelf);
        Assert.Equal("Fantasy Pack", Text("ez_fantasy_Name"));
        Assert.Equal("73 poses and 84 props.", Text("ez_fantasy_Desc"));
        Assert.Equal("25 weapons and 54 poses.", Text("ez_weapons_Desc"));
        Assert.Equal("Pro Version", Text("ez_pro_Name"));
        Assert.True(Find("ez_pro_dragon_Sale").activeSelf);
        Assert.Equal("SALE", Text("ez_pro_dragon_SaleLabel"));
        Assert.False(Find("ez_fantasy_Sale").activeSelf);
        Assert.True(Find("ez_bicycle_New").activeSelf);
        Assert.False(Find("ez_fantasy_New").activeSelf);
        Assert.False(Find("ez_fantasy_Complete").activeSelf);

        Cmd("Item_ez_pro PurchaseDLC");
        Assert.True(Find("SelectAccountPopup").activeSelf);
        // Closing the account popup drops the pending purchase.
        Cmd("SelectAccountPopup OnClickClose");
        Assert.DoesNotContain("Purchase ez_pro", output.ToString());

        Buy(PRODUCTS_ID.ez_fantasy, PRODUCTS_ID.ez_dragon);
        Assert.True(Find("ez_fantasy_Complete").activeSelf);
        Assert.False(Get<UIButton>("ez_fantasy_Purchase").isEnabled);
        Assert.False(Find("ez_fantasy_PriceGroup").activeSelf);
        Assert.True(Find("ez_weapons_PriceGroup").activeSelf);
        // Owning the dragon pack removes the pro dragon bundle, while the pro horse bundle stays
        // on offer.
        Assert.Throws<ArgumentException>(() => Find("Item_ez_pro_dragon"));
        Assert.True(Find("Item_ez_pro_horse").activeSelf);
        Assert.Null(Get<PoserShop>("Shop").items[7]);
        Assert.Null(Cmd("MainManager OpenShop"));

        // ez_weapons is not marked paid, so its purchase fails and its price group stays visible.
        Cmd("Item_ez_weapons PurchaseDLC");
        Cmd("Item_ez_fantasy PurchaseDLC");
        Assert.Contains("Purchase ez_weapons: not paid", output.ToString());
        // Split then Skip(1) counts occurrences of the text; exactly one is expected.
        Assert.Single(output.ToString().Split("Purchase ez_fantasy").Skip(1));
        Assert.False(Main.IsPurchaseDLC("ez_weapons"));
        Assert.True(Find("ez_weapons_PriceGroup").activeSelf);

        // Pairs of item ID and expected link, so the loop steps by two; ez_pro's link is empty,
        // and OpenURL must still be logged with nothing after it.
        string[] links = { "ez_pro", "", "ez_fantasy", "https://youtu.be/exampleVideo1", "ez_weapons", "https://youtu.be/exampleVideo2", "ez_horse", "https://youtu.be/exampleVideo3", "ez_pro_horse", "https://youtu.be/exampleVideo3", "ez_dragon", "https://youtu.be/exampleVideo4", "ez_bicycle", "http://help.example/20" };
        for (int i = 0; i < links.Length; i += 2)
        {
            Cmd("Item_" + links[i] + " OpenDetail");
            // EndsWith requires the detail click's OpenURL to be the last line written.
            Assert.EndsWith("OpenURL: " + links[i + 1] + Environment.NewLine, output.ToString());
        }

        // A pro set holds the pro version and its pack: it leaves the shop, the horse and the pro figures unlock.
        Buy(PRODUCTS_ID.ez_pro_horse);
        Assert.Throws<ArgumentException>(() => Find("Item_ez_pro_horse"));
        Assert.True(Find("ez_pro_Complete").activeSelf);
        // Tab 2 lists animals; Animal_0 is the horse. Tab 0 then shows Human_10 unlocked by the
        // pro version.
        Cmd("LoadModelPopup openPopup 0,2");
        Assert.False(Find("Animal_0_Lock").activeSelf);
        Cmd("LoadModelPopup OnClickTap 0");
        Assert.False(Find("Human_10_Lock").activeSelf);
        // Escape closes the shop.
        Cmd("key Escape");
        Assert.False(Find("Shop").activeSelf);
    }
}
