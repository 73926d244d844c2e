/*
 * Drives a model selection popup with four tabs: humans, costumes, animals and vehicles. openPopup
 * rebuilds the tab buttons, and then SelectTap shows the matching list. Refresh locks or unlocks
 * each entry from the overall purchase state, the remaining free-mode time and per-item DLC
 * ownership. SelectModel reads those lock flags and, depending on the tab and currentMode, loads a
 * model, changes the current one, starts an ad, opens the shop or does nothing. FixedUpdate keeps
 * the free-time label current for users who have not purchased.
 */
using UnityEngine;
using System.Collections.Generic;
using pridelio;
using CodeStage.AntiCheat.ObscuredTypes;

public class poserLoadModelPopupController : MonoBehaviour {

    public UILabel labelPopupName;
    public UISprite spriteIcon;
    /// <summary>
    /// A value of 0 loads a new model and any other value changes the current one; openPopup sets
    /// it and SelectModel branches on it.
    /// </summary>
    private int currentMode = 0;

    public UILabel labelPurchase;
    public UILabel labelPurchaseDesc;
    public UILabel labelWatchAds;

    public PoserUIButtonController_ModelSelect[] myChildren;
    public PoserUIButtonController_ModelSelect[] myAnimal;
    public PoserUIButtonController_ModelSelect[] myCostumes;
    public PoserUIButtonController_ModelSelect[] myVehicles;
    public UIGrid TapGrid;

    public UIScrollView scrollTap;

    /// <summary>
    /// Stays at -1 until the first SelectTap, so no real tab index matches it before a tab has been
    /// chosen.
    /// </summary>
    int curSelectedTap = -1;
    /// <summary>
    /// openPopup sets this so that the next SelectTap fully applies the tab, even when it matches
    /// the index chosen during the previous opening.
    /// </summary>
    bool isRefresh = false;

    public List<PoserTapElementController> myTapList = new List<PoserTapElementController>();

    public ScrollColider scrollColider;

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Queries the main manager on every read, so each use sees the current time rather than a
    /// cached value.
    /// </summary>
    float remainTime
    {
        get
        {
            return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps();
        }
    }

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyUp(KeyCode.Escape))
            closePopup();
    }

    public GameObject[] lists;

    /// <summary>
    /// Runs every physics step. It turns the remaining seconds into mm:ss: for example, 125.7 casts
    /// to 125, giving 2 minutes and 5 seconds, shown as 02:05.
    /// </summary>
    public void FixedUpdate()
    {
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            if (remainTime > 0)
            {
                float tr = remainTime;
                int min = (int)tr / 60;
                int sec = (int)tr % 60;

                labelWatchAds.text = string.Format("{0:00}:{1:00}", min, sec);
            }
            else
            {
                // Once the free time is used up, the label shows text from the manager instead of
                // a countdown.
                labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
            }
        }
    }

    /// <summary>
    /// While free time remains, this only refreshes the current tab and does not start another
    /// video.
    /// </summary>
    public void OnClickWatchAds()
    {
        if (remainTime <= 0)
        {
            poserMainManager.instance.StartVideoAds(pridelio.AdRewardType.rewardMovieAds_MainPresetAndProps);
        }
        else
        {
            Refresh(curSelectedTap);
        }
    }

    /// <summary>
    /// Locks only entries past index 3, and only once free time has run out. For example, with no
    /// purchase and zero time, index 4 is locked and index 3 is not.
    /// </summary>
    bool IsLock(int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
            return false;

        if (remainTime > 0)
            return false;

        if (_index > 3)
            return true;

        return false;
    }

    /// <summary>
    /// Reads the flag from myChildren, so the index means something only for the human tab.
    /// </summary>
    bool IsProOnly(int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
            return false;

        return myChildren[_index].isProOnly;
    }

    public void RefreshThisCategory()
    {
        Refresh(curSelectedTap);
    }

    /// <summary>
    /// Tabs 0 and 1 depend on the overall purchase state, tab 2 on the horse and dragon DLCs, and
    /// tab 3 on the bicycle DLC. Other tab indexes change nothing.
    /// </summary>
    public void Refresh(int _selectedTap)
    {
        if (_selectedTap == 0)
        {
            if (poserMainManager.instance.IsPurchaseUser())
            {
                labelWatchAds.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(false);
                labelPurchaseDesc.gameObject.SetActive(false);

                for (int i = 0; i < myChildren.Length; ++i)
                {
                    myChildren[i].SetLock(false);
                }
            }
            else
            {
                labelWatchAds.gameObject.SetActive(true);
                labelPurchaseDesc.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(true);

                for (int i = 0; i < myChildren.Length; ++i)
                {
                    // Pro-only entries stay locked. The others unlock only while IsLock is false,
                    // which means during free time or for indexes 0 to 3.
                    if (IsProOnly(i))
                    {
                        myChildren[i].SetLock(true);
                    }
                    else
                    {
                        if (!IsProOnly(i) && !IsLock(i))
                        {
                            myChildren[i].SetLock(false);
                        }
                        else
                        {
                            myChildren[i].SetLock(true);
                        }
                    }
                }
            }
        }
        else if (_selectedTap == 1)
        {
            if (poserMainManager.instance.IsPurchaseUser())
            {
                labelWatchAds.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(false);
                labelPurchaseDesc.gameObject.SetActive(false);

                for (int i = 0; i < myCostumes.Length; ++i)
                {
                    myCostumes[i].SetLock(false);
                }
            }
            else
            {
                // Costumes have no free-time unlock: without a purchase every costume is locked,
                // and the ads label is left as it was.
                labelPurchaseDesc.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(true);

                for (int i = 0; i < myCostumes.Length; ++i)
                {
                    myCostumes[i].SetLock(true);
                }
            }
        }
        else if(_selectedTap == 2)
        {
            // Each animal is checked against its own DLC: the horse at position 0 and the dragon
            // at position 1.
            if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_horse))
            {
                myAnimal[0].SetLock(false);
            }
            else
            {
                myAnimal[0].SetLock(true);
            }

            if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_dragon))
            {
                myAnimal[1].SetLock(false);
            }
            else
            {
                myAnimal[1].SetLock(true);
            }
        }
        else if (_selectedTap == 3)
        {
            if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_bicycle))
            {
                // Only the first four vehicle entries are set, so myVehicles needs at least four
                // elements.
                for (int i = 0; i < 4; ++i)
                    myVehicles[i].SetLock(false);
            }
            else
            {
                for (int i = 0; i < 4; ++i)
                    myVehicles[i].SetLock(true);
            }
        }
    }

    /// <summary>
    /// Old tab objects are detached from the grid before they are destroyed. Unity defers
    /// destruction to the end of the frame, so without detaching, Reposition below would still
    /// count them and repeated opens would stack tabs.
    /// </summary>
    public void openPopup(int _mode, int _selectedTap)
    {
        isRefresh = true;
        poserMainManager.instance.ShowUnderMainMenu(false);
        labelPurchase.gameObject.SetActive(false);
        currentMode = _mode;
        this.gameObject.SetActive(true);

        for(int i=0;i<myTapList.Count;++i)
        {
            myTapList[i].transform.parent = null;
            GameObject.DestroyObject(myTapList[i].gameObject);
        }

        myTapList.Clear();

        // Creates one tab per value, in tab order 0 to 3; each value is a string ID passed to
        // GetXmlString for the tab label.
        int[] textIndex = { 321, 329, 322, 350 };

        // The prefab is loaded from Resources on each open; every tab becomes a child of TapGrid
        // so that Reposition can lay them out.
        GameObject sObj = Resources.Load("PoseTabElement") as GameObject;

        for(int i=0;i<textIndex.Length;++i)
        {
            GameObject newTapObj = NGUITools.AddChild(TapGrid.gameObject, sObj);
            newTapObj.GetComponent<PoserTapElementController>().Init(this.gameObject, poserMainManager.instance.GetXmlString(textIndex[i]), i, false, 7);
            myTapList.Add(newTapObj.GetComponent<PoserTapElementController>());
        }

        TapGrid.Reposition();

        // isRefresh is still true here, so SelectTap applies the tab even if it equals the last
        // one. Refresh then runs a second time after SelectTap's own call.
        SelectTap(_selectedTap);
        Refresh(_selectedTap);

        if(_mode == 0)
        {
            labelPopupName.gameObject.GetComponent<PoserFixedString>().SetText(31); //LOAD_MODEL
            spriteIcon.spriteName = "Img_PoserUI_Icon_ImportModel02";
            spriteIcon.MakePixelPerfect();
        }
        else
        {
            labelPopupName.gameObject.GetComponent<PoserFixedString>().SetText(33); //MODEL_CHANGE
            spriteIcon.spriteName = "Img_PoserUI_Icon_ModelChange01";
            spriteIcon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// A repeat click on the current tab only refreshes the locks. Otherwise the matching list is
    /// shown, the scroll collider is switched and the locks are refreshed. Each tab button's
    /// highlight is then set by comparing its myIndex. An index outside 0 to 3 still becomes
    /// curSelectedTap but leaves the lists as they were.
    /// </summary>
    public void SelectTap(int _tapIndex)
    {
        if (isRefresh == false)
        {
            if (_tapIndex == curSelectedTap)
            {
                Refresh(_tapIndex);
                return;
            }
        }

        isRefresh = false;

        curSelectedTap = _tapIndex;

        if (_tapIndex == 0)
        {
            lists[0].SetActive(true);
            lists[1].SetActive(false);
            lists[2].SetActive(false);
            lists[3].SetActive(false);

            scrollColider.SetHuman();
        }
        else if (_tapIndex == 1)
        {
            lists[0].SetActive(false);
            lists[1].SetActive(true);
            lists[2].SetActive(false);
            lists[3].SetActive(false);

            scrollColider.SetCostume();
        }
        else if (_tapIndex == 2)
        {
            lists[0].SetActive(false);
            lists[1].SetActive(false);
            lists[2].SetActive(true);
            lists[3].SetActive(false);

            scrollColider.SetAnimal();
        }
        else if (_tapIndex == 3)
        {
            lists[0].SetActive(false);
            lists[1].SetActive(false);
            lists[2].SetActive(false);
            lists[3].SetActive(true);

            scrollColider.SetVehicle();
        }

        Refresh(_tapIndex);

        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (myTapList[i].myIndex == _tapIndex)
                myTapList[i].SetSelect(true);
            else
                myTapList[i].SetSelect(false);
        }
    }

    public void closePopup()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each tab maps the clicked myIndex back to an array position by linear search before reading
    /// that entry's lock state.
    /// </summary>
    public void SelectModel(int _modelIndex)
    {
        if(curSelectedTap == 0)
        {
            int curAvatarIndex = -1;

            for(int i=0;i< myChildren.Length;++i)
            {
                if(myChildren[i].myIndex == _modelIndex)
                {
                    curAvatarIndex = i;
                    break;
                }
            }

            // A locked human model that is not pro-only goes through OnClickWatchAds; a pro-only
            // one returns without any action.
            if(myChildren[curAvatarIndex].isLock)
            {
                if(myChildren[curAvatarIndex].isProOnly == false)
                    OnClickWatchAds();

                return;
            }

            labelPurchaseDesc.gameObject.SetActive(false);

            if (currentMode == 0)
            {
                // In load mode, the limit check can block loading with a toast. Otherwise the
                // starting-pose popup takes over and this popup hides without restoring the under
                // main menu, unlike the change-model path.
                if (poserMainManager.instance.isLimitLoadModel())
                {
                    poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(116), 2);

                    return;
                }
                else
                {
                    poserMainManager.instance.OpenSelectStartingPosePopup(_modelIndex);
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                poserMainManager.instance.ChangeNewModel(_modelIndex);
                this.gameObject.SetActive(false);
                poserMainManager.instance.ShowUnderMainMenu(true);
            }
        }
        else if(curSelectedTap == 1)
        {
            int curCostumeIndex = -1;

            for (int i = 0; i < myCostumes.Length; ++i)
            {
                if (myCostumes[i].myIndex == _modelIndex)
                {
                    curCostumeIndex = i;
                    break;
                }
            }

            // A locked costume is ignored and the popup stays open.
            if (myCostumes[curCostumeIndex].isLock)
            {
                ;
            }
            else
            {
                if (currentMode == 0)
                {
                    if (poserMainManager.instance.isLimitLoadModel())
                    {
                        poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(116), 2);

                        return;
                    }
                    else
                    {
                        poserMainManager.instance.OpenSelectStartingPosePopup(_modelIndex);
                        this.gameObject.SetActive(false);
                    }
                }
                else
                {
                    poserMainManager.instance.ChangeNewModel(_modelIndex);
                    this.gameObject.SetActive(false);
                    poserMainManager.instance.ShowUnderMainMenu(true);
                }
            }
        }
        else if(curSelectedTap == 2)
        {
            // Animals load only in load mode: index 0 is the horse and any other index is the
            // dragon. A locked animal closes this popup and opens the shop.
            if (currentMode == 0)
            {
                if (_modelIndex == 0)
                {
                    //Horse
                    if (myAnimal[0].isLock == false)
                    {
                        poserMainManager.instance.LoadNewHorse(1, false, false, 0);
                    }
                    else
                    {
                        closePopup();
                        poserMainManager.instance.OpenShop();
                    }
                }
                else
                {
                    //Dragon
                    if (myAnimal[1].isLock == false)
                    {
                        poserMainManager.instance.LoadNewDragon(1, false, -1);
                    }
                    else
                    {
                        closePopup();
                        poserMainManager.instance.OpenShop();
                    }
                }
            }
            else
            {

            }
        }
        else if(curSelectedTap == 3)
        {
            // Vehicles are looked up the same way as humans. A locked vehicle sends the user to
            // the shop, and change mode does nothing.
            int curVehicleIndex = -1;

            for (int i = 0; i < myVehicles.Length; ++i)
            {
                if (myVehicles[i].myIndex == _modelIndex)
                {
                    curVehicleIndex = i;
                    break;
                }
            }

            if (currentMode == 0)
            {
                if (myVehicles[curVehicleIndex].isLock == false)
                {
                    // Passes the button's own myIndex, which can differ from its array position.
                    poserMainManager.instance.LoadNewVehicle(myVehicles[curVehicleIndex].myIndex, false, -1);
                }
                else
                {
                    closePopup();
                    poserMainManager.instance.OpenShop();
                }
            }
            else
            {
                ;
            }
        }
    }

    /// <summary>
    /// Used by the tab buttons and has the same effect as calling SelectTap directly.
    /// </summary>
    public void OnClickTap(int _index)
    {
        SelectTap(_index);
    }
}
