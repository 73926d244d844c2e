/*
 * Checks the load-model popup, figures, horses and several UI widgets by sending console commands
 * or invoking handlers on the host through Host.Invoke, then reading lock icons, sprite names and
 * transforms. The helpers chain: Load opens a tab and clicks a button, Figure loads a human and
 * picks the first start pose, and Horse buys the horse pack when missing before loading Animal_0.
 * Locks and E turn UI state into strings, so one assertion can compare many values. Purchases
 * through Buy and rewarded ads decide which models stay locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModelHorseTests : PoserTest
{
    static poserLoadModelPopupController Popup { get { return Main.loadModelPopup; } }
    static bool On(string _name) { return Find(_name).activeSelf; }
    /// <summary>
    /// Each list becomes a run of L for a shown lock icon and o otherwise, lists joined by spaces;
    /// a locked then open list and a single open list give "Lo o".
    /// </summary>
    static string Locks(params PoserUIButtonController_ModelSelect[][] _lists) { return string.Join(" ", _lists.Select(l => string.Concat(l.Select(b => b.lockIcon.activeSelf ? "L" : "o")))); }
    /// <summary>
    /// Vector3.ToString prints one decimal, so expected angles are written as "(0.0, 90.0, 0.0)".
    /// </summary>
    static string E(GameObject _go) { return _go.transform.localEulerAngles.ToString(); }

    // Loads what a button of that load-model tab stands for, as a click does.
    static void Load(int _tab, string _button)
    {
        // The argument is mode,tab: mode 0 loads a new model and mode 1 changes the selected
        // figure; tabs 0 to 3 are Human, Costume, Animal and Vehicle.
        Cmd("LoadModelPopup openPopup 0," + _tab);
        Cmd(_button + " OnClickThis");
    }

    static poserModelController Figure(int _model)
    {
        Load(0, "Human_" + _model);
        // Loading a human opens StartPosePopup; choosing child 0 places the figure and makes it
        // curSelectedModel.
        Cmd("StartPosePopup OnClickChild 0");
        return Main.curSelectedModel;
    }

    poserHorseController Horse()
    {
        // The pack is bought only when missing; each call loads one more horse, and the newest
        // becomes curSelectedHorse.
        if (!Main.IsPurchaseDLC(PRODUCTS_ID.ez_horse))
            Buy(PRODUCTS_ID.ez_horse);
        Load(2, "Animal_0");
        return Main.curSelectedHorse;
    }

    [Fact]
    public void LoadModelPopupTabsListsAnimalsAndVehicles()
    {
        Start();
        Cmd("LoadModelPopup openPopup 0,0");
        Assert.Equal(new[] { "Human", "Costume", "Animal", "Vehicle" }, Popup.myTapList.Select(t => t.labelTitle.text));
        Assert.Equal("Load Model", Text("PopupName"));
        Assert.False(On("UnderMainMenu"));
        Host.Invoke(Popup.myTapList[2].OnClickThis);
        // Only the clicked tab's list is active, and the shared drag area is pointed at that
        // list's scroll view.
        Assert.Equal(new[] { false, false, true, false }, Popup.lists.Select(l => l.activeSelf));
        Assert.Same(Get<UIScrollView>("Animals"), Get<UIDragScrollView>("DragArea").scrollView);
        // A locked animal sends the user to the shop and closes the popup.
        Cmd("Animal_0 OnClickThis");
        Assert.True(On("Shop") && !On("LoadModelPopup"));
        Buy(PRODUCTS_ID.ez_horse, PRODUCTS_ID.ez_bicycle);
        Cmd("LoadModelPopup openPopup 0,2");
        // After buying, Animal_0 is open and Animal_1 still locked.
        Assert.Equal("oL", Locks(Popup.myAnimal));
        Cmd("Animal_0 OnClickThis");
        Assert.Same(Assert.Single(Main.myLoadedHorseList), Main.curSelectedHorse);
        Assert.False(On("LoadModelPopup"));
        Cmd("LoadModelPopup openPopup 0,3");
        Cmd("Vehicle_2 OnClickThis");
        Assert.Equal(2, Assert.Single(Main.myLoadedVehicleList).vehicleID);
        Cmd("LoadModelPopup openPopup 0,0");
        Cmd("key Escape");
        Assert.True(!On("LoadModelPopup") && On("UnderMainMenu"));
    }

    [Fact]
    public void LoadModelLocksByPurchaseDlcAndAdPeriod()
    {
        Start();
        Cmd("LoadModelPopup openPopup 0,0");
        // Four of twelve humans start open.
        Assert.Equal("ooooLLLLLLLL", Locks(Popup.myChildren));
        AdMobManager.rewardNextVideo = true;
        // Only the next ad is rewarded, so the second click yields no second "rewarded" line.
        Cmd("LoadModelPopup OnClickWatchAds");
        Cmd("LoadModelPopup OnClickWatchAds");
        Assert.Single(output.ToString().Split("Rewarded video: rewarded").Skip(1));
        // The reward opens six more humans, leaving two locked, and starts a countdown shown as
        // 09:59.
        Assert.Equal("ooooooooooLL", Locks(Popup.myChildren));
        Assert.Equal("09:59", Text("WatchAds"));
        for (int i = 1; i < 4; i++)
            Cmd("LoadModelPopup OnClickTap " + i);
        Assert.Equal("LLLLLLLLLLL LL LLLL", Locks(Popup.myCostumes, Popup.myAnimal, Popup.myVehicles));
        // Advancing 600 seconds runs the ten-minute countdown out, so the ad unlocks lapse and the
        // button reads Watch Ads again.
        Host.Frame(600f);
        Buy(PRODUCTS_ID.ez_dragon, PRODUCTS_ID.ez_bicycle);
        // i % 4 visits tabs 2, 3 and 0 so every list is refreshed before reading.
        for (int i = 2; i < 5; i++)
            Cmd("LoadModelPopup OnClickTap " + i % 4);
        Assert.Equal("ooooLLLLLLLL Lo oooo", Locks(Popup.myChildren, Popup.myAnimal, Popup.myVehicles));
        Assert.Equal("Watch Ads", Text("WatchAds"));
        // The pro version opens every human and costume and hides both the ad button and the
        // purchase label.
        Buy(PRODUCTS_ID.ez_pro);
        Cmd("LoadModelPopup openPopup 0,1");
        Cmd("LoadModelPopup OnClickTap 0");
        Assert.Equal("oooooooooooo ooooooooooo", Locks(Popup.myChildren, Popup.myCostumes));
        Assert.False(On("WatchAds") || On("PurchaseLabel"));
    }

    [Fact]
    public void SelectModelProOnlyAdLimitAndChangeMode()
    {
        Start();
        Cmd("LoadModelPopup openPopup 0,0");
        // Human_10 offers no ad, while locked Human_5 does; an unrewarded ad keeps the popup open.
        Cmd("Human_10 OnClickThis");
        Assert.DoesNotContain("Rewarded video", output.ToString());
        Cmd("Human_5 OnClickThis");
        Assert.Contains("Rewarded video: not rewarded", output.ToString());
        Assert.True(On("LoadModelPopup") && !On("StartPosePopup"));
        Cmd("Human_2 OnClickThis");
        Assert.True(On("StartPosePopup") && !On("LoadModelPopup"));
        Cmd("StartPosePopup OnClickChild 0");
        var figure = Main.curSelectedModel;
        // In change mode, Human_3 replaces the selected figure's modelID instead of loading
        // another figure.
        Cmd("LoadModelPopup openPopup 1,0");
        Assert.Equal("Change Model", Text("PopupName"));
        Cmd("Human_3 OnClickThis");
        Assert.Equal(3, figure.modelID);
        Assert.Equal("Img_PoserUI_Icon_ModelSelected08", Assert.Single(Main.selector.myElements).myIcon.spriteName);
        Assert.True(!On("LoadModelPopup") && On("UnderMainMenu"));
        // Nine more figures make ten; an eleventh load shows the toast, keeps the popup open and
        // leaves the count at ten.
        for (int i = 1; i < 10; i++)
            Figure(0);
        Load(0, "Human_0");
        Assert.Equal("No more models can be loaded.", Text("ToastMessage"));
        Assert.True(On("LoadModelPopup"));
        Assert.Equal(10, Main.myLoadedModelList.Count);
    }

    // A typed command stands for a touch: what the app calls only behind its checks is out of reach.
    [Fact]
    public void GrantCommandsAreRefusedAndTheProFigureStaysLocked()
    {
        Start();
        Cmd("LoadModelPopup openPopup 0,0");
        // Each command tries to unlock or grant directly, and Cmd must answer every one with an
        // error.
        foreach (string grant in new[] { "Human_10 SetLock false", "set Human_10 isLock false", "set AdManager rewardNextVideo true", "MainManager SuccessPurchase true", "AccountManager ForcedUpdate ez_pro" })
            Assert.StartsWith("error: ", Cmd(grant));
        Cmd("Human_10 OnClickThis");
        Assert.True(On("Human_10_Lock") && !On("StartPosePopup"));
        Assert.False(Main.IsPurchaseUser());
    }

    [Fact]
    public void StartPosePopupLoadsTheFigure()
    {
        Start();
        Cmd("LoadModelPopup openPopup 0,0");
        Cmd("Human_1 OnClickThis");
        var poses = Main.startPosePopup.myElements;
        // Model 1 offers six pose portraits, numbered 1 to 6.
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "Img_PoserUI_Icon_Poseset_female_Initial0" + i), poses.Select(e => e.myPortrait.spriteName));
        Assert.Equal(200, poses[0].myPortrait.width);
        Host.Invoke(poses[3].OnClickThis);
        Assert.True(!On("StartPosePopup") && On("UnderMainMenu"));
        var figure = Assert.Single(Main.myLoadedModelList);
        Assert.True(figure.modelID == 1 && Main.curSelectedModel == figure);
        // The fourth pose sets these spine and left leg angles.
        Assert.Equal("(0.0, 10.0, 0.0) (20.0, 0.0, 0.0)", Cmd("Spine get_localEulerAngles") + " " + Cmd("LeftLeg get_localEulerAngles"));
        Assert.Equal("Img_PoserUI_Icon_ModelSelected04", Assert.Single(Main.selector.myElements).myIcon.spriteName);
        Load(0, "Human_2");
        // After a second opening the grid holds six children, so earlier elements do not pile up.
        Assert.Equal(6, Find("PoseGrid").transform.childCount);
        Assert.Equal("Img_PoserUI_Icon_Poseset_maleshorty_Initial01", Main.startPosePopup.myElements[0].myPortrait.spriteName);
        // "#2" picks the second object of that name; the new figure's pose leaves its spine at
        // zero.
        Cmd("StartPoseElement OnClickThis");
        Assert.Equal("(0.0, 0.0, 0.0)", Cmd("Spine#2 get_localEulerAngles"));
    }

    [Fact]
    public void ShoePopupPreviewsKeepsAndUnlocksByAd()
    {
        Start();
        var figure = Figure(0);
        var popup = Main.shoePopup;
        // Each slot maps to P for pro, L for locked, S for selected and o otherwise, tested in
        // that order.
        Func<string> slots = () => string.Concat(popup.myPropList.Select(s => s.proIcon.activeSelf ? "P" : s.lockIcon.activeSelf ? "L" : s.selectFrame.activeSelf ? "S" : "o"));
        // Eleven flags of active shoes followed by myShoeIndex.
        Func<string> shoes = () => string.Concat(figure.myShoes.Select(s => s.activeSelf ? 1 : 0)) + figure.myShoeIndex;
        Host.Invoke(() => popup.OpenPopup(figure));
        Assert.Equal("SoLLLLLLLPP", slots());
        Host.Invoke(popup.myPropList[1].OnClickThis);
        // A click previews shoe 1 while myShoeIndex stays 0; closing with Escape commits index 1.
        Assert.Equal("010000000000", shoes());
        Cmd("key Escape");
        Assert.False(On("ShoePopup"));
        Assert.Equal("010000000001", shoes());
        Host.Invoke(() => popup.OpenPopup(figure));
        // Reopening keeps eleven slots and marks slot 1 as selected.
        Assert.Equal(11, Find("ShoeGrid").transform.childCount);
        Assert.Equal("oSLLLLLLLPP", slots());
        Host.Invoke(popup.myPropList[9].OnClickThis);
        // A pro slot click changes nothing here; a locked slot offers an ad that, unrewarded,
        // unlocks nothing.
        Host.Invoke(popup.myPropList[5].OnClickThis);
        Assert.Contains("Rewarded video: not rewarded", output.ToString());
        AdMobManager.rewardNextVideo = true;
        Host.Invoke(popup.myPropList[5].OnClickThis);
        Cmd("frame");
        Assert.Equal("09:59", Text("ShoeWatchAds"));
        // The rewarded ad opens every non-pro slot without changing the worn shoe.
        Assert.Equal("oooooooooPP", slots());
        Assert.Equal("010000000001", shoes());
        Host.Invoke(popup.myPropList[5].OnClickThis);
        Cmd("ShoePopup onClickClose");
        // Clicking slot 5 and then closing commits index 5.
        Assert.Equal("000001000005", shoes());
    }

    [Fact]
    public void HorsePoseCopyResetPresetAndFromAnotherHorse()
    {
        Start();
        var horse = Horse();
        // Substring(6) drops the shared name prefix of the nine joints.
        Assert.Equal("Pelvis,Spine1,Neck,Jaw,rider_seat,stirrup_left,stirrup_right,leg_left,leg_right", string.Join(",", horse.myJointList.Select(j => j.name.Substring(6))));
        GameObject neck = horse.myJointList[2], jaw = horse.myJointList[3], right = horse.GetStirrupJoint(1);
        // The snapshot is taken before the edits below so SetCopyPose can bring them back.
        horse.FillCurPose(out HorsePoseData saved);
        neck.transform.localEulerAngles = jaw.transform.localEulerAngles = new Vector3(10f, 20f, 30f);
        horse.SetStirrupPos(1, Vector3.one);
        horse.GetPelvis().transform.localPosition = Vector3.zero;
        horse.SetCopyPose(saved, true);
        // Copying restores the neck angle, the right stirrup at (0.3, -0.4, 0) and the pelvis at
        // (0, 1, 0).
        Assert.Equal("(0.0, 0.0, 0.0) (0.3, -0.4, 0.0) (0.0, 1.0, 0.0)", E(neck) + " " + right.transform.localPosition + " " + horse.GetPelvis().transform.localPosition);
        neck.transform.localEulerAngles = jaw.transform.localEulerAngles = new Vector3(10f, 20f, 30f);
        horse.SetStirrupPos(1, Vector3.one);
        horse.ResetJoint(neck);
        horse.ResetStirrupPosition(right);
        // ResetJoint resets only the neck; the jaw keeps (10, 20, 30).
        Assert.Equal("(0.0, 0.0, 0.0) (10.0, 20.0, 30.0) (0.3, -0.4, 0.0)", E(neck) + " " + E(jaw) + " " + right.transform.localPosition);
        horse.SetStirrupPos(0, Vector3.one);
        horse.ResetPose();
        // ResetPose resets every joint and returns the left stirrup to (-0.3, -0.4, 0), mirroring
        // the right one.
        Assert.Equal("(0.0, 0.0, 0.0) (-0.3, -0.4, 0.0)", E(jaw) + " " + horse.GetStirrupPosition(0));
        // The arguments are stirrup 0 and a scale of (2, 2, 2); the preset then sets the jaw,
        // moves the stirrup z to 0.1 and scales it back to one.
        Cmd("PoserHorse SetStirrupScale 0,2 2 2");
        Cmd("PoserHorse SetPresetPose HorsePreset");
        Assert.Equal("(10.0, 0.0, 0.0) (-0.3, -0.4, 0.1) (1.0, 1.0, 1.0)", E(jaw) + " " + horse.GetStirrupPosition(0) + " " + horse.GetStirrupScale(0));
        var other = Horse();
        // The second horse's object is named PoserHorse#2 and copies the first horse's pose
        // through the command.
        Cmd("PoserHorse#2 SetCopyPose PoserHorse");
        Assert.Equal("(10.0, 0.0, 0.0) (-0.3, -0.4, 0.1)", E(other.myJointList[3]) + " " + other.GetStirrupPosition(0));
    }

    [Fact]
    public void HorseHighlightsMatchJointsSelectArmourAndLowestPart()
    {
        Start();
        var horse = Horse();
        var parts = horse.HighlightArrys;
        // Highlights map to joint indices; Neck (2) and rider_seat (4) have none.
        Assert.Equal("Pelvis:0,Spine1:1,Jaw:3,StirrUp_left:5,StirrUp_right:6,leg_left:7,leg_right:8", string.Join(",", parts.Select(h => h.name.Substring(10) + ":" + h.myPartsIndex)));
        Assert.All(parts, h => Assert.Same(horse.myJointList[h.myPartsIndex].transform, h.transform.parent));
        // Seven highlight renderer flags followed by the armour body colour.
        Func<string> shown = () => string.Concat(parts.Select(h => h.GetComponent<SkinnedMeshRenderer>().enabled ? 1 : 0)) + horse.groupEquipBody[0].GetComponent<Renderer>().material.color;
        horse.SetSelectJoint(1);
        // Selecting joint 1 turns on only its highlight and tints the armour.
        Assert.Equal("0100000RGBA(0.082, 1.000, 0.925, 1.000)", shown());
        horse.SetSelectJoint(7);
        // Joint 7 lights the sixth highlight, and the armour returns to grey.
        Assert.Equal("0000010RGBA(0.545, 0.545, 0.545, 1.000)", shown());
        horse.SetEquipArmor(false);
        Assert.False(horse.groupEquipBody[0].activeSelf || horse.groupEquipHead[0].activeSelf || horse.groupEquipETC[0].activeSelf);
        // Without armour the two stirrup highlights are hidden, and the saved pose records it.
        Assert.Equal("1110011", string.Concat(parts.Select(h => h.gameObject.activeSelf ? 1 : 0)));
        horse.FillCurPose(out HorsePoseData data);
        Assert.False(data.isEquipArmor);
        horse.SetEquipArmor(true);
        Assert.True(parts[3].gameObject.activeSelf && horse.groupEquipETC[0].activeSelf);
        // GetLowestParts gives a world height; lowering leg_left and raising the horse by 0.5
        // moves it from -0.87 to -1.37.
        Assert.Equal(-0.87f, horse.GetLowestParts(), 3);
        horse.myJointList[7].transform.localPosition = new Vector3(-0.2f, -1.5f, 0f);
        horse.transform.position = new Vector3(0f, 0.5f, 0f);
        Assert.Equal(-1.37f, horse.GetLowestParts(), 3);
    }

    [Fact]
    public void HorseMirrorPairs()
    {
        Start();
        var horse = Horse();
        var j = horse.myJointList;
        horse.SetSelectJoint(7);
        // leg_left pairs with horse_leg_right; the neck has no pair, so the mirror joint is null.
        Assert.Equal("horse_leg_right", horse.GetMirrorJointName());
        Assert.Same(j[8], horse.GetSelectedMirrorJoint());
        horse.SetSelectJoint(2);
        Assert.Null(horse.GetSelectedMirrorJoint());
        j[7].transform.localEulerAngles = new Vector3(10f, 20f, 30f);
        j[8].transform.localEulerAngles = new Vector3(5f, 0f, 0f);
        j[0].transform.localEulerAngles = j[1].transform.localEulerAngles = new Vector3(0f, 30f, 0f);
        j[3].transform.localEulerAngles = new Vector3(0f, 0f, 30f);
        horse.SetMirrorPose();
        // Leg angles swap sides with x and y negated: left (10, 20, 30) becomes right (350, 340,
        // 30) and right (5, 0, 0) becomes left (355, 0, 0). Spine1's y turns to 330 while Pelvis
        // and Jaw keep theirs.
        Assert.Equal(new[] { "(0.0, 30.0, 0.0)", "(0.0, 330.0, 0.0)", "(0.0, 0.0, 30.0)", "(355.0, 0.0, 0.0)", "(350.0, 340.0, 30.0)" }, new[] { 0, 1, 3, 7, 8 }.Select(i => E(j[i])));
    }

    [Fact]
    public void HorseMaterialVisibilityPresetModelAndRemoval()
    {
        Start();
        var horse = Horse();
        // Main texture name followed by whether the box renderer is shown.
        Func<string> look = () => horse.bodyRenderer.material.mainTexture.name + horse.bodyRendererBox.gameObject.activeSelf;
        horse.ChangeMaterial(1);
        Assert.Equal("horse_body_1False", look());
        horse.ChangeVisibleMode(1);
        // Visible mode 1 swaps in the wire texture; mode 2 brings back the body texture and shows
        // the box.
        Assert.Equal("horse_wire_1False", look());
        horse.ChangeVisibleMode(2);
        Assert.Equal("horse_body_1True", look());
        horse.FillCurPose(out HorsePoseData data);
        Assert.Equal(1, data.materialIndex_Main);
        horse.SetVisible(false);
        Assert.False(horse.gameObject.activeSelf);
        horse.SetVisible(true);
        horse.SetStartAnim();
        Assert.True(horse.gameObject.activeSelf && horse.GetComponent<Animator>().enabled);
        horse.RemoveMe();
        // RemoveMe destroys the horse at the end of the frame, after which Unity's equality check
        // reports it as null.
        Cmd("frame");
        Assert.True(horse == null);
        (Resources.Load("PoserHorse") as GameObject).GetComponent<poserHorseController>().isPresetModel = true;
        var preset = Horse();
        Cmd("frame");
        Assert.Empty(preset.myJointList);
        Assert.Empty(preset.GetComponentsInChildren<Renderer>(true));
        Assert.Empty(preset.GetComponentsInChildren<PoserHighlightController>(true));
    }

    [Fact]
    public void PosePopupByWhatIsSelectedAndWorkMode()
    {
        Start();
        Cmd("MainManager OnClickOpenModelPresetPopup");
        // With nothing selected the popup stays shut and a toast asks for a figure.
        Assert.Equal("Select a figure first.", Text("ToastMessage"));
        Assert.False(On("PosePopup") || On("PopupsBG"));
        var figure = Figure(3);
        Cmd("Spine set_localEulerAngles 0 45 0");
        Cmd("MainManager OnClickOpenModelPresetPopup");
        Assert.True(On("PosePopup") && On("PopupsBG") && Main.modelPosePopupManager.curKind == 0);
        // Opening the popup copies the figure's modelID and joint rotations into
        // currentModelDataBuffer.
        Assert.Equal("3 (0.0, 45.0, 0.0)", Main.currentModelDataBuffer.modelID + " " + Main.currentModelDataBuffer.listJoints[0]);
        Func<string> mode = () => string.Join("|", Text("ControlModeLabel"), Get<UISprite>("ControlModeIcon").spriteName, Text("ToastTitle"), Text("ToastMessage"), figure.myHighlights[0].GetComponent<SkinnedMeshRenderer>().enabled);
        Cmd("MainManager OnClickChangeWorkMode");
        // Camera move also turns off the figure's highlights; the second click switches back and
        // turns them on.
        Assert.Equal("Camera Move|Img_PoserUI_Icon_CameraMove01|Control Mode|Touch moves the camera.|False", mode());
        Cmd("MainManager OnClickChangeWorkMode");
        Assert.Equal("Model Move|Img_PoserUI_Icon_CharacterMove01|Control Mode|Touch moves the model.|True", mode());
    }

    [Fact]
    public void PosePopupPriorityAndControllersById()
    {
        Start();
        Buy(PRODUCTS_ID.ez_dragon, PRODUCTS_ID.ez_bicycle);
        Load(2, "Animal_1");
        Load(3, "Vehicle_0");
        var horse = Horse();
        var figure = Figure(0);
        PoserDragonController dragon = Main.curSelectedDragon = Main.myLoadedDragonList[0];
        Main.curSelectedHorse = horse;
        Assert.Same(figure, Main.GetModelController(figure.uniqueID));
        Assert.Same(horse, Main.GetHorseController(horse.uniqueID));
        Assert.Same(dragon, Main.GetDragonController(dragon.uniqueID));
        Assert.Same(Main.myLoadedVehicleList[0], Main.GetVehicleController(Main.myLoadedVehicleList[0].uniqueID));
        // A selected horse wins (kind 1), then a dragon (kind 2), then the figure (kind 0); each
        // opening fills only the buffer for that kind.
        Cmd("MainManager OnClickOpenModelPresetPopup");
        Assert.Equal(1, Main.modelPosePopupManager.curKind);
        Assert.True(Main.currentHorseDataBuffer != null && Main.currentDragonDataBuffer == null);
        Main.curSelectedHorse = null;
        Cmd("MainManager OnClickOpenModelPresetPopup");
        Assert.Equal(2, Main.modelPosePopupManager.curKind);
        Assert.True(Main.currentDragonDataBuffer != null && Main.currentModelDataBuffer == null);
        Main.curSelectedDragon = null;
        Cmd("MainManager OnClickOpenModelPresetPopup");
        Assert.Equal(0, Main.modelPosePopupManager.curKind);
        Assert.NotNull(Main.currentModelDataBuffer);
    }

    [Fact]
    public void SelectorElementsFocusClickDoubleClickAndCheck()
    {
        Start();
        Buy(PRODUCTS_ID.ez_dragon, PRODUCTS_ID.ez_bicycle);
        var figure = Figure(3);
        var horse = Horse();
        Load(2, "Animal_1");
        Load(3, "Vehicle_0");
        Main.selector.AddElement((int)UI_CATEGORY.PROPS, 0, 99);
        var elements = Main.selector.myElements;
        Func<string> icons = () => string.Join(",", elements.Select(e => e.myIcon.spriteName.Substring(17)));
        // Substring(17) drops the common sprite prefix; the numbers switch between a selected and
        // an unselected form.
        Assert.Equal("ModelSelected09,Animal_02,Animal_02,ModelSelected27,SelectedObject02", icons());
        // Selecting the figure changes both its icon and the vehicle's.
        Cmd("SelectorElement OnClickThis");
        Assert.Same(figure, Main.curSelectedModel);
        Assert.Equal("ModelSelected08,Animal_02,Animal_02,ModelSelected28,SelectedObject02", icons());
        // A double click selects the horse, clears the selected model and opens PosePopup for
        // horses.
        Cmd("SelectorElement#2 OnDoubleClick");
        Assert.True(Main.curSelectedHorse == horse && Main.curSelectedModel == null);
        Assert.Equal("ModelSelected09,Animal_01,Animal_02,ModelSelected28,SelectedObject02", icons());
        Assert.True(On("PosePopup") && Main.modelPosePopupManager.curKind == 1);
        Assert.False(elements[0].toggleOnOffSprite.gameObject.activeSelf);
        // OnClickCheck toggles the check sprite on each call.
        Host.Invoke(elements[0].OnClickCheck);
        Assert.True(elements[0].toggleOnOffSprite.gameObject.activeSelf);
        Host.Invoke(elements[0].OnClickCheck);
        Assert.False(elements[0].toggleOnOffSprite.gameObject.activeSelf);
    }

    [Fact]
    public void TabElementClicksReachTheirPopups()
    {
        Start();
        foreach (string name in new[] { "ModelPresetPopup", "HeadPropPopup", "MainPropPopup", "AnimationPresetPopup", "HandPosePopup", "ColorPickPopup", "FingerEditPopup", "WingEditPopup", "DragonFootPopup" })
        {
            Cmd(name + "_Tab2 OnClickThis");
            var popup = Get<PoserTabPopup>(name);
            Assert.Equal(2, popup.curTab);
            // Substring(26) keeps each tab sprite's suffix: the selected third tab uses 01 and the
            // others 02.
            Assert.Equal("020201", string.Concat(popup.myTabs.Select(t => t.thisButton.normalSprite.Substring(26))));
        }
        Cmd("WingEditPopup_Joint1 OnClickThis");
        var wing = Get<PoserWingEditManager>("WingEditPopup");
        // Choosing a wing joint sets curJoint and keeps the current tab.
        Assert.Equal(new[] { 1, 2 }, new[] { wing.curJoint, wing.curTab });
        var color = Get<PoserTabPopup>("ColorPickPopup").myTabs;
        // The selected tab shares one colour between background and hover and has a white label;
        // an unselected tab has a white background and grey label.
        Assert.Equal("RGBA(1.000, 0.647, 0.000, 1.000) RGBA(1.000, 0.647, 0.000, 1.000) RGBA(1.000, 1.000, 1.000, 1.000)", color[2].background.color + " " + color[2].thisButton.hover + " " + color[2].labelTitle.color);
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000) RGBA(0.722, 0.722, 0.722, 1.000)", color[0].background.color + " " + color[0].labelTitle.color);
        Cmd("LoadModelPopup openPopup 0,0");
        Host.Invoke(Popup.myTapList[3].OnClickThis);
        Assert.True(On("Vehicles"));
    }

    [Fact]
    public void SwitchButtonWrapsSlidesAndTellsParent()
    {
        Start();
        UISprite current = Get<UISprite>("SwitchCurrent"), next = Get<UISprite>("SwitchNext");
        Assert.Equal("Model Move Img_PoserUI_Icon_CharacterMove01", Text("SwitchLabel") + " " + current.spriteName);
        Cmd("SwitchButton OnClickThis");
        Assert.Equal(ControlModeType.CameraMove, Main.curControlMode);
        // The mode changes at once, while the label keeps the old text during the slide and the
        // next sprite, already showing the new icon, sits 80 units to the right.
        Assert.Equal("Model Move Img_PoserUI_Icon_CameraMove01", Text("SwitchLabel") + " " + next.spriteName);
        Assert.InRange(current.transform.localPosition.x, -79f, -1f);
        Assert.Equal(current.transform.localPosition.x + 80f, next.transform.localPosition.x, 3);
        // After 12 frames the slide is done: the current sprite is back at x 0 with the new icon,
        // the next one is hidden and both labels show Camera Move.
        Cmd("frame 12");
        Assert.Equal("Camera Move Camera Move Img_PoserUI_Icon_CameraMove01", Text("ControlModeLabel") + " " + Text("SwitchLabel") + " " + current.spriteName);
        Assert.Equal(0f, current.transform.localPosition.x);
        Assert.False(next.enabled);
        Cmd("SwitchButton OnClickThis");
        Assert.Equal(ControlModeType.ModelMove, Main.curControlMode);
    }

    [Fact]
    public void EyeKeepsDirectionAndMaterial()
    {
        Start();
        Cmd("HumanoidRoot set_localEulerAngles 0 90 0");
        // The arguments are the parent name, direction 2 and a position; the eye keeps that
        // position and takes the root's rotation.
        Cmd("Eye SetDirection HumanoidRoot,2,0.5 1 0");
        Assert.Equal("(0.5, 1.0, 0.0) (0.0, 90.0, 0.0) 2", Cmd("Eye get_localPosition") + " " + Cmd("Eye get_localEulerAngles") + " " + Cmd("Eye GetDirection"));
        Cmd("Eye SetMaterial EyeBlue,3");
        Assert.Equal("EyeBlue 3", Get<MeshRenderer>("Eye").material.name + " " + Cmd("Eye GetMaterialIndex"));
    }

    [Fact]
    public void TestHumanoidSlidersDriveThreeMuscles()
    {
        Start();
        // index 4 picks the first muscle, and the three sliders drive muscles 4, 5 and 6 in turn.
        foreach (string slider in new[] { "index 4", "sliderValue1 0.5", "sliderValue2 -0.25", "sliderValue3 1" })
            Cmd("set TestHumanoid " + slider);
        Assert.Equal(new[] { "Muscle 4 Chest Left-Right: 0.5", "Muscle 5 Chest Twist Left-Right: -0.25", "Muscle 6 UpperChest Front-Back: 1" }, output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Muscle")));
    }

    [Fact]
    public void ScrollShowLabelShowsPosition()
    {
        Start();
        Find("ScrollContent").transform.localPosition = new Vector3(1f, 2f, 3f);
        // The label is refreshed during a frame, so one frame passes before reading it.
        Cmd("frame");
        Assert.Equal("(1.0, 2.0, 3.0)", Text("ScrollLog"));
    }

    [Fact]
    public void AsteroidDestroyedWhenInvisible()
    {
        Start();
        Find("Asteroid").SendMessage("OnBecameInvisible");
        // The object is destroyed at the end of the frame, so Find throws afterwards.
        Cmd("frame");
        Assert.Throws<ArgumentException>(() => Find("Asteroid"));
    }

    [Fact]
    public void VehiclePoseDataCapturesJoints()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        a.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        b.transform.localPosition = new Vector3(1f, 2f, 3f);
        var data = new VehiclePoseData();
        // Rotations come from the first list and positions from the second; moving b afterwards
        // leaves the stored values unchanged.
        data.SetJointsInfo(new List<GameObject> { a, b }, new List<GameObject> { b });
        b.transform.localPosition = Vector3.zero;
        Assert.Equal(new[] { "(0.0, 90.0, 0.0)", "(0.0, 0.0, 0.0)" }, data.listJointRot.Select(v => v.ToString()));
        Assert.Equal("(1.0, 2.0, 3.0)", Assert.Single(data.listJointPos).ToString());
        // A second call replaces both lists rather than appending to them.
        data.SetJointsInfo(new List<GameObject> { b }, new List<GameObject>());
        Assert.True(data.listJointRot.Count == 1 && data.listJointPos.Count == 0);
    }
}
