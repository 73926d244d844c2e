/*
 * Tests the start menu flow end to end: each test builds the scene with Start, drives it with
 * PoserCommands text lines, and checks widgets, ad banner flags, console output and saved state.
 * Every test begins from the empty data folder and cleared environment that the PoserTest base
 * sets up, so a second Start in the same test can only see what the first run saved: language,
 * certification and purchases. Purchases go through Buy, which needs the account server. RunStart
 * checks the same saved state from a separate process. The tests run one at a time because the
 * scene is one static instance.
 */
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class StartMenuTests : PoserTest
{
    /// <summary>
    /// Reads the ad manager's shown flag by index; in these tests banner 0 belongs to the open
    /// start menu and banner 1 to the menu once closed in portrait.
    /// </summary>
    static bool Banner(int _index)
    {
        return Main.myAdManager.isBannerShown[_index];
    }

    [Fact]
    public void NewUserGetsLoginPopupAndCloseOpensStartMenu()
    {
        // With nothing saved in the fresh data folder, the login popup comes first and the start
        // menu stays hidden until the popup is closed.
        Start();
        Assert.True(Find("LoginPopup").activeSelf);
        Assert.False(Find("StartMenu").activeSelf);
        Assert.Equal("Log in to keep your purchases on every device.", Text("Guide"));
        Cmd("LoginPopup ClosePopup");
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);
        // With no certification, the token label falls back to Guest and the login activity icon
        // stays off.
        Assert.Equal("ID: Guest", Text("TokenLabel"));
        Assert.False(Find("LoginActivity").activeSelf);
    }

    [Fact]
    public void CertifiedUserGetsPurchasesRestoredAndStartMenu()
    {
        Start();
        // Buy logs in and marks three products paid; the second Start rebuilds the scene and must
        // find the saved certification, so the login popup is skipped.
        Buy(PRODUCTS_ID.ez_pro, PRODUCTS_ID.ez_horse, PRODUCTS_ID.ez_pro_dragon);
        Start();
        Assert.False(Find("LoginPopup").activeSelf);
        Assert.True(Find("StartMenu").activeSelf);
        Assert.Equal("Premium", Text("Tier"));
        Assert.Equal("ID: 1", Text("TokenLabel"));
        Assert.True(Find("LoginActivity").activeSelf);
        Assert.Equal("Img_PoserUI_Icon_StartingIcon_LogIn_Android", Get<UISprite>("LoginActivity").spriteName);
        Assert.True(Main.IsPurchaseUser());
        Assert.True(Main.IsPurchaseDLC(PRODUCTS_ID.ez_horse));
        Assert.True(Main.IsPurchaseDLC(PRODUCTS_ID.ez_pro_dragon));
        // ez_fantasy was never bought, so purchases are restored product by product and not all at
        // once.
        Assert.False(Main.IsPurchaseDLC(PRODUCTS_ID.ez_fantasy));
        // A purchaser gets neither banner.
        Assert.False(Banner(0) || Banner(1));
    }

    [Fact]
    public void StartMenuShowsVersionTierBannersAndLayout()
    {
        Start();
        Cmd("LoginPopup ClosePopup");
        Assert.Equal("1.0.0", Text("Version"));
        Assert.Equal("Free", Text("Tier"));
        Assert.True(Banner(0));
        Assert.False(Banner(1));
        Assert.Contains("Banner 0 shown", output.ToString());
        UIWidget menu = Get<UIWidget>("Menu"), pattern = Get<UIWidget>("Pattern");
        // In portrait the 1080x960 menu and pattern stack in a 1920-high screen: the menu's top
        // edge sits at 960, so its centre y is 960 - 480 = 480, and the pattern's bottom edge sits
        // at -960.
        Assert.Equal(960f, menu.transform.localPosition.y + menu.height / 2f);
        Assert.Equal(-960f, pattern.transform.localPosition.y - pattern.height / 2f);
        Assert.Equal((1080, 960), (menu.width, menu.height));
        Assert.Equal((1080, 960), (pattern.width, pattern.height));

        // Only the output written after this point is checked, so the banner must be hidden and
        // then shown again by the rotation itself.
        int before = output.ToString().Length;
        Cmd("screen 1920 1080");
        Cmd("frame 2");
        // After switching to 1920x1080 and running two frames, both widgets become 960x1080 and
        // sit side by side: the menu spans x -960..0 and the pattern spans 0..960.
        Assert.Equal((960, 1080), (menu.width, menu.height));
        Assert.Equal((960, 1080), (pattern.width, pattern.height));
        Assert.Equal((-960f, 0f), (menu.transform.localPosition.x - 480f, menu.transform.localPosition.x + 480f));
        Assert.Equal((0f, 960f), (pattern.transform.localPosition.x - 480f, pattern.transform.localPosition.x + 480f));
        Assert.Contains("Banner 0 hidden\nBanner 0 shown", output.ToString().Substring(before).Replace("\r", ""));
        Assert.False(Main.rotaionChecker.isScreenChange);
        Assert.True(Banner(0));

        Assert.DoesNotContain("Quit", output.ToString());
        // Escape prints Quit only after a frame has run.
        Cmd("key Escape");
        Cmd("frame");
        Assert.Contains("Quit", output.ToString());
    }

    [Fact]
    public void LanguageChoiceChangesTextsAndIsKept()
    {
        Start();
        Cmd("LoginPopup ClosePopup");
        Cmd("StartMenu OnClickChangeLanguage");
        // The language page opens inside the shared sub popup, and the Selected_ markers show the
        // current choice.
        Assert.True(Find("SubPopup").activeSelf && Find("Language").activeSelf && !Find("Help").activeSelf);
        Assert.True(Find("Selected_English").activeSelf);
        Assert.False(Find("Selected_Korean").activeSelf);
        Cmd("Language_Korean OnClickThis");
        Assert.Equal("무료", Text("Tier"));
        Assert.Equal("한국어", Text("LanguageLabel"));
        Assert.False(Find("Selected_English").activeSelf);
        Assert.True(Find("Selected_Korean").activeSelf);

        // A restart rereads the saved option data, so Korean applies even to the login popup that
        // appears before the menu.
        Start();
        Assert.Equal(poserLanguage.Korean, Main.myOptionData.curLanguage);
        Assert.Equal("로그인하면 구매 내역이 모든 기기에 유지됩니다.", Text("Guide"));
        Cmd("LoginPopup ClosePopup");
        Assert.Equal("무료", Text("Tier"));
        Assert.Equal("한국어", Text("LanguageLabel"));
        Cmd("StartMenu OnClickChangeLanguage");
        Assert.True(Find("Selected_Korean").activeSelf);
        Assert.False(Find("Selected_English").activeSelf);
    }

    // Each language reads its own column (the Chinese ones by the code's names); a missing one falls back to English.
    [Fact]
    public void TextsFollowEachLanguageColumn()
    {
        Start();
        Cmd("LoginPopup ClosePopup");
        // Language buttons work without opening the language page; the login popup is reopened
        // after each change so the guide is drawn in the new language.
        Cmd("Language_ChineseSimplified OnClickThis");
        Assert.Equal("Free", Text("Tier"));
        Assert.Equal("简体中文", Text("LanguageLabel"));
        Cmd("LoginPopup OpenPopup");
        Assert.Equal("登录后，购买内容会保留在所有设备上。", Text("Guide"));
        Cmd("Language_ChineseTraditional OnClickThis");
        Cmd("LoginPopup OpenPopup");
        Assert.Equal("登入後，購買內容會保留在所有裝置上。", Text("Guide"));
        Cmd("Language_German OnClickThis");
        Cmd("LoginPopup OpenPopup");
        Assert.Equal("Melde dich an, um deine Käufe auf allen Geräten zu behalten.", Text("Guide"));
    }

    [Fact]
    public void SubPopupsLinksMailsAndClose()
    {
        Start();
        Cmd("LoginPopup ClosePopup");
        string[] pages = { "Help", "Community", "Contact", "Credit" };
        foreach (string page in pages)
        {
            // Each page opens alone and keeps the language page hidden.
            Cmd("StartMenu OnClick" + page);
            Assert.True(Find("SubPopup").activeSelf);
            foreach (string other in pages)
                Assert.Equal(other == page, Find(other).activeSelf);
            Assert.False(Find("Language").activeSelf);
        }
        // After the four pages, the first close goes back to Contact, the page opened before
        // Credit; the second close hides the sub popup.
        Cmd("StartMenu CloseSubPopup");
        Assert.True(Find("SubPopup").activeSelf && Find("Contact").activeSelf && !Find("Credit").activeSelf);
        Cmd("StartMenu CloseSubPopup");
        Assert.False(Find("SubPopup").activeSelf);

        // Indexes 6 to 11 open six links in order. The expected list below holds every OpenURL
        // line in the output, so any extra link opened earlier in the test would fail it.
        for (int i = 6; i <= 11; i++)
            Cmd("StartMenu OpenUrl " + i);
        Cmd("StartMenu OpenPartner");
        // userKey is set directly to vary the contact mail body: empty gives Guest, key42 appears
        // as given. Dispose clears it again.
        PoserUserAccountManager.userKey = string.Empty;
        Cmd("StartMenu SendMailContact");
        PoserUserAccountManager.userKey = "key42";
        Cmd("StartMenu SendMailContact");
        PoserUserAccountManager.userKey = string.Empty;
        Cmd("StartMenu SendMainTranslate");
        Assert.Equal(new[] {
            "OpenURL: http://help.example/18", "OpenURL: http://help.example/11", "OpenURL: https://www.youtube.com/watch?v=exampleVideo5",
            "OpenURL: https://twitter.com/ExampleAccount", "OpenURL: https://www.facebook.com/exampleaccount/", "OpenURL: http://www.product.example",
            "OpenURL: https://ref.ad-brix.com/v1/referrallink?ak=YOUR_APP_KEY&ck=YOUR_CAMPAIGN_KEY",
            "OpenURL: mailto:support@help.example?subject=Poser%20inquiry&body=Version%3A%201.0.0%20User%3A%20Guest",
            "OpenURL: mailto:support@help.example?subject=Poser%20inquiry&body=Version%3A%201.0.0%20User%3A%20key42",
            "OpenURL: mailto:support@help.example?subject=Poser%20translation&body=Translation%20report%20for%20version%201.0.0" },
            output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("OpenURL")));

        // CloseMenu swaps banner 0 for banner 1, Open swaps back, and CloseMenu2 hides both.
        Cmd("StartMenu CloseMenu");
        Assert.False(Find("StartMenu").activeSelf);
        Assert.False(Banner(0));
        Assert.True(Banner(1));
        Cmd("StartMenu Open");
        Assert.True(Banner(0));
        Assert.False(Banner(1));
        Cmd("StartMenu CloseMenu2");
        Assert.False(Find("StartMenu").activeSelf);
        Assert.False(Banner(0) || Banner(1));
        // In landscape, CloseMenu shows no banner at all.
        Cmd("screen 1920 1080");
        Cmd("StartMenu Open");
        Cmd("StartMenu CloseMenu");
        Assert.False(Banner(0) || Banner(1));
    }

    [Fact]
    public void CertificationKeptAcrossRestartUntilReset()
    {
        Start();
        Buy(PRODUCTS_ID.ez_horse);
        // The child process inherits POSER_DATA, so it reads the certification this test saved;
        // its printed lines give a widget's text in quotes, its sprite in brackets, or (off) when
        // inactive.
        string shown = RunStart("show StartMenu\nshow LoginPopup\n");
        Assert.Contains("TokenLabel \"ID: 1\"", shown);
        Assert.Contains("LoginPopup (off)", shown);
        Assert.Contains("LoginActivity [Img_PoserUI_Icon_StartingIcon_LogIn_Android]", shown);

        Start();
        Assert.Equal("1", Main.myOfflineCertification.userID);
        Assert.True(Main.IsPurchaseDLC(PRODUCTS_ID.ez_horse));
        // After ResetCertification, a freshly loaded poserCertificationInfo has no certification
        // and no products, and its user id string falls back to Guest.
        Main.myOfflineCertification.ResetCertification();
        poserCertificationInfo loaded = new poserCertificationInfo();
        Assert.False(loaded.isSuccessCertification || loaded.hasDLC3 || loaded.hasSet2);
        Assert.Equal("Guest", loaded.GetUserIDString());
        // With the certification cleared, the next process start shows the login popup again.
        shown = RunStart("show LoginPopup\nshow StartMenu\n");
        Assert.Contains("Guide \"Log in", shown);
        Assert.Contains("StartMenu (off)", shown);
    }

    // Free users never reload the project; a purchaser does on the first CloseMenu only.
    [Fact]
    public void ProjectReloadedOnFirstCloseOfPurchaser()
    {
        // Writes a saved project with one figure and one horse into the data folder before the
        // scene starts.
        PoserProjectData project = new PoserProjectData();
        PoserModelData model = new PoserModelData { modelID = 3, shoeIndex = 2, Position = new Vector3(1f, 0f, 0f), Rotation = new Vector3(0f, 90f, 0f), Scale = Vector3.one };
        model.listJoints.Add(new Vector3(0f, 0f, 30f));
        project.models.Add(model);
        HorsePoseData horse = new HorsePoseData { srcModelID = 1, Position = new Vector3(0f, 0f, 2f), Scale = Vector3.one, PelvisPos = new Vector3(0f, 1.5f, 0f), StirrupScaleLeft = Vector3.one, StirrupScaleRight = Vector3.one };
        horse.listJoints.Add(new Vector3(10f, 0f, 0f));
        project.horses.Add(horse);
        File.WriteAllText(Path.Combine(dataDir, "project.json"), JsonMapper.ToJson(project));

        Start();
        Cmd("LoginPopup ClosePopup");
        Cmd("StartMenu CloseMenu");
        // A free user's CloseMenu loads nothing from the saved project.
        Assert.Empty(Main.myLoadedModelList);
        Buy(PRODUCTS_ID.ez_pro);
        Cmd("StartMenu Open");
        Assert.Equal("Premium", Text("Tier"));
        Cmd("StartMenu CloseMenu");
        // After the purchase, the first CloseMenu loads the project. Shoe index 2 leaves only shoe
        // 2 active, and the joint angles match to 3 decimal places.
        Assert.Single(Main.myLoadedModelList);
        poserModelController figure = Main.myLoadedModelList[0];
        Assert.Equal((3, 2), (figure.modelID, figure.myShoeIndex));
        Assert.True(figure.myShoes[2].activeSelf);
        Assert.False(figure.myShoes[0].activeSelf);
        Assert.Equal(new Vector3(1f, 0f, 0f), figure.transform.localPosition);
        Assert.Equal(30f, figure.myJointList[0].transform.localEulerAngles.z, 3);
        Assert.Single(Main.myLoadedHorseList);
        poserHorseController loadedHorse = Main.myLoadedHorseList[0];
        Assert.Equal(1, loadedHorse.horseID);
        Assert.Equal(new Vector3(0f, 0f, 2f), loadedHorse.transform.position);
        Assert.Equal(new Vector3(0f, 1.5f, 0f), loadedHorse.GetPelvis().transform.localPosition);
        Assert.Equal(10f, loadedHorse.myJointList[0].transform.localEulerAngles.x, 3);
        // The selector grid gets one child per loaded object: 1 figure + 1 horse = 2.
        Assert.Equal(2, Find("SelectorGrid").transform.childCount);

        // A second close must not load again, so the lists and the grid keep their counts with no
        // duplicates.
        Cmd("StartMenu Open");
        Cmd("StartMenu CloseMenu");
        Assert.Single(Main.myLoadedModelList);
        Assert.Single(Main.myLoadedHorseList);
        Assert.Equal(2, Find("SelectorGrid").transform.childCount);
    }
}
