using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using pridelio;

public enum ControlModeType
{
    ModelMove,
    CameraMove
}

/// <summary>
/// The saved project: the figures and horses it loads again.
/// </summary>
public class PoserProjectData
{
    public List<PoserModelData> models = new List<PoserModelData>();
    public List<HorsePoseData> horses = new List<HorsePoseData>();
}

public partial class poserMainManager : MonoBehaviour
{
    public static poserMainManager instance;

    const int LIMIT_LOAD_MODEL = 10;
    const float FREE_MODE_SECONDS = 600f;
    const string SETUP_FILE = "setup.json";
    const string PROJECT_FILE = "project.json";
    const string START_POSE_FILE = "StartPoses";

    public PoserStartMenu startMenu;
    public PoserSelectAccountPopup selectAccountPopup;
    public PoserPermissionsAPI permissionAPI;
    public AdMobManager myAdManager;
    public PoserRotationChecker rotaionChecker;
    public PoserToastMessage toastMessageController;
    public PoserModelPosePopupManager modelPosePopupManager;
    public GameObject popupsBG;
    public UILabel labelControlModeCurrent;
    public UISprite spriteControlModeIcon;
    public PoserUserAccountManager accountManager;
    public PoserShop shop;
    public poserLoadModelPopupController loadModelPopup;
    public poserShoePropPopupManager shoePopup;
    public poserPopupStartPoseManager startPosePopup;
    public GameObject underMainMenu;
    public PoserUISelectorController selector;
    public Transform modelRoot;

    public bool privacyPolicy;
    public poserOptionData myOptionData = new poserOptionData();
    public poserCertificationInfo myOfflineCertification;

    public poserModelController curSelectedModel;
    public poserHorseController curSelectedHorse;
    public PoserDragonController curSelectedDragon;

    public PoserModelData currentModelDataBuffer;
    public HorsePoseData currentHorseDataBuffer;
    public DragonPoseData currentDragonDataBuffer;

    public ControlModeType curControlMode = ControlModeType.ModelMove;

    public List<poserModelController> myLoadedModelList = new List<poserModelController>();
    public List<poserHorseController> myLoadedHorseList = new List<poserHorseController>();
    public List<PoserDragonController> myLoadedDragonList = new List<PoserDragonController>();
    public List<poserPropController> myLoadedPropList = new List<poserPropController>();
    public List<PoserVehicleController> myLoadedVehicleList = new List<PoserVehicleController>();

    List<xmlSystemStrings> mySystemStrings;

    // For each start pose, a rotation for each joint of a figure's joint list.
    List<List<Vector3>> myStartPoses;

    // Time.time at which each ad-granted free period ends.
    float freeEndTime_MainPresetAndProps;
    float freeEndTime_ShoeProp;

    // The shoe shown by SetChangeShoe and not yet accepted; -1 when none.
    int curShoeIndex = -1;

    void Awake()
    {
        instance = this;

        string setupPath = Path.Combine(Application.persistentDataPath, SETUP_FILE);
        if (File.Exists(setupPath))
            myOptionData = JsonMapper.ToObject<poserOptionData>(File.ReadAllText(setupPath));

        myOfflineCertification = new poserCertificationInfo();

        mySystemStrings = MonoXmlParser.Read<xmlSystemStrings>("xmlData/SystemStrings", false, false);
        myStartPoses = JsonMapper.ToObject<List<List<Vector3>>>((Resources.Load(START_POSE_FILE) as TextAsset).text);
    }

    void Start()
    {
        accountManager.Init();
    }

    /// <summary>
    /// The string of that index in the current language, the English one when that column is
    /// empty, and an empty string for an unknown index. The columns are those of
    /// PoserLoginPopup.GetDescLabel, the swapped Chinese ones included.
    /// </summary>
    public string GetXmlString(int _index)
    {
        xmlSystemStrings row = mySystemStrings.Find(x => x.index == _index);
        if (row == null)
            return string.Empty;

        string str;
        switch (myOptionData.curLanguage)
        {
            case poserLanguage.Korean: str = row.str_kr; break;
            case poserLanguage.Japanese: str = row.str_jp; break;
            case poserLanguage.ChineseSimplified: str = row.str_cn_kan; break;
            case poserLanguage.ChineseTraditional: str = row.str_cn_simp; break;
            case poserLanguage.Russian: str = row.str_ru; break;
            case poserLanguage.Indonesian: str = row.str_id; break;
            case poserLanguage.Spanish: str = row.str_es; break;
            case poserLanguage.Portuguese: str = row.str_pt; break;
            case poserLanguage.German: str = row.str_de; break;
            case poserLanguage.Vietnamese: str = row.str_vi; break;
            case poserLanguage.French: str = row.str_fr; break;
            case poserLanguage.Arabic: str = row.str_ar; break;
            default: str = row.str_en; break;
        }

        return string.IsNullOrEmpty(str) ? row.str_en : str;
    }

    public void RefreshAllText()
    {
        foreach (PoserFixedString fixedString in PoserFixedString.myList)
        {
            if (fixedString != null)
                fixedString.Refresh();
        }
    }

    public bool IsPurchaseUser()
    {
        return myOptionData.bPurchased;
    }

    public bool IsPurchaseDLC(string _code)
    {
        switch (_code)
        {
            case PRODUCTS_ID.ez_fantasy: return myOptionData.isPurchaseDLC1;
            case PRODUCTS_ID.ez_weapons: return myOptionData.isPurchaseDLC2;
            case PRODUCTS_ID.ez_horse: return myOptionData.isPurchaseDLC3;
            case PRODUCTS_ID.ez_dragon: return myOptionData.isPurchaseDLC4;
            case PRODUCTS_ID.ez_bicycle: return myOptionData.isPurchaseDLC5;
            case PRODUCTS_ID.ez_pro_horse: return myOptionData.isPurchaseSet1;
            case PRODUCTS_ID.ez_pro_dragon: return myOptionData.isPurchaseSet2;
        }

        return false;
    }

    // The purchase, load and shoe members are internal: the app calls them only behind its own
    // purchase, lock and ad checks.
    internal void SuccessPurchase(bool _bPurchased)
    {
        myOptionData.bPurchased = _bPurchased;
        myOfflineCertification.hasProVersion = _bPurchased;
        myOfflineCertification.SaveCertification_Item();
    }

    /// <summary>
    /// _index 1 to 5 is DLC1 to DLC5; another index changes nothing but still saves.
    /// </summary>
    internal void SuccessPurchaseDLC(int _index, bool _bPurchased)
    {
        switch (_index)
        {
            case 1: myOptionData.isPurchaseDLC1 = myOfflineCertification.hasDLC1 = _bPurchased; break;
            case 2: myOptionData.isPurchaseDLC2 = myOfflineCertification.hasDLC2 = _bPurchased; break;
            case 3: myOptionData.isPurchaseDLC3 = myOfflineCertification.hasDLC3 = _bPurchased; break;
            case 4: myOptionData.isPurchaseDLC4 = myOfflineCertification.hasDLC4 = _bPurchased; break;
            case 5: myOptionData.isPurchaseDLC5 = myOfflineCertification.hasDLC5 = _bPurchased; break;
        }

        myOfflineCertification.SaveCertification_Item();
    }

    /// <summary>
    /// _index 101 is Set1 (pro horse), 102 Set2 (pro dragon). A bought set also gives the pro version
    /// and its pack, so that what takes those back takes back the set's too.
    /// </summary>
    internal void SuccessPurchaseSet(int _index, bool _bPurchased)
    {
        if (_bPurchased)
        {
            SuccessPurchase(true);
            SuccessPurchaseDLC(_index == 101 ? 3 : 4, true);
        }

        if (_index == 101)
            myOptionData.isPurchaseSet1 = myOfflineCertification.hasSet1 = _bPurchased;
        else if (_index == 102)
            myOptionData.isPurchaseSet2 = myOfflineCertification.hasSet2 = _bPurchased;

        myOfflineCertification.SaveCertification_Item();
    }

    public void SaveFile_Setup()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, SETUP_FILE), JsonMapper.ToJson(myOptionData));
    }

    /// <summary>
    /// Loads the figures and horses of the saved project, when there is one.
    /// </summary>
    internal void LoadFile_ProjectData()
    {
        string path = Path.Combine(Application.persistentDataPath, PROJECT_FILE);
        if (!File.Exists(path))
            return;

        PoserProjectData project = JsonMapper.ToObject<PoserProjectData>(File.ReadAllText(path));

        foreach (PoserModelData model in project.models)
            LoadNewModel(model.modelID, 0).SetModelData(model);

        foreach (HorsePoseData horse in project.horses)
            LoadNewHorse(horse.srcModelID, false, false, 0).SetCopyPose(horse, true);
    }

    public string GetVersionString()
    {
        return Application.version;
    }

    /// <summary>
    /// DPI mode 0 is the device's own resolution, mode n is 1/(n+1) of it on each side.
    /// </summary>
    public void RefreshDPI()
    {
        Resolution native = Screen.currentResolution;
        int divisor = myOptionData.DPI_Mode + 1;

        Screen.SetResolution(native.width / divisor, native.height / divisor, true);
    }

    public void OpenStartMenu()
    {
        startMenu.Open();
    }

    public void ShowUnderMainMenu(bool _bShow)
    {
        underMainMenu.SetActive(_bShow);
    }

    public void OpenShop()
    {
        shop.Open();
    }

    public Color GetColor(int _r, int _g, int _b, int _a)
    {
        return new Color(_r / 255f, _g / 255f, _b / 255f, _a / 255f);
    }

    public bool isLimitLoadModel()
    {
        return myLoadedModelList.Count >= LIMIT_LOAD_MODEL;
    }

    /// <summary>
    /// A rewarded video starts that free period and refreshes the popup that asked for it.
    /// </summary>
    public void StartVideoAds(AdRewardType _type)
    {
        myAdManager.ShowRewardedVideo(_bRewarded =>
        {
            if (!_bRewarded)
                return;

            if (_type == AdRewardType.rewardMovieAds_MainPresetAndProps)
            {
                freeEndTime_MainPresetAndProps = Time.time + FREE_MODE_SECONDS;
                loadModelPopup.RefreshThisCategory();
            }
            else
            {
                freeEndTime_ShoeProp = Time.time + FREE_MODE_SECONDS;
                shoePopup.RefreshThisCategory();
            }
        });
    }

    public float FreeModeRemainTime_MainPresetAndProps()
    {
        return System.Math.Max(0f, freeEndTime_MainPresetAndProps - Time.time);
    }

    public float FreeModeRemainTime_ShoeProp()
    {
        return System.Math.Max(0f, freeEndTime_ShoeProp - Time.time);
    }

    internal void OpenSelectStartingPosePopup(int _modelID)
    {
        startPosePopup.OpenPopup(_modelID);
    }

    /// <summary>
    /// Loads a figure of that model in that start pose.
    /// </summary>
    internal poserModelController LoadNewModel(int _modelID, int _startPose)
    {
        poserModelController model = AddObject<poserModelController>("PoserModel");
        model.uniqueID = myOptionData.curUniqueSeed++;
        model.modelID = _modelID;
        myLoadedModelList.Add(model);

        List<Vector3> pose = myStartPoses[_startPose];
        for (int i = 0; i < pose.Count; ++i)
            model.myJointList[i].transform.localEulerAngles = pose[i];

        SelectNewObject(UI_CATEGORY.MODEL, _modelID, model.uniqueID);
        return model;
    }

    internal void ChangeNewModel(int _modelID)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(1), 2f);
            return;
        }

        curSelectedModel.modelID = _modelID;
        selector.ChangeElementType((int)UI_CATEGORY.MODEL, curSelectedModel.uniqueID, _modelID);
    }

    // The flags and the last int of the LoadNew* methods are kept for their callers; nothing
    // defines what they do, so they are not used.
    internal poserHorseController LoadNewHorse(int _horseID, bool _bFlag1, bool _bFlag2, int _option)
    {
        poserHorseController horse = AddObject<poserHorseController>("PoserHorse");
        horse.uniqueID = myOptionData.curUniqueSeed++;
        horse.horseID = _horseID;
        myLoadedHorseList.Add(horse);

        SelectNewObject(UI_CATEGORY.HORSE, _horseID, horse.uniqueID);
        return horse;
    }

    internal void LoadNewDragon(int _dragonID, bool _bFlag, int _option)
    {
        PoserDragonController dragon = AddObject<PoserDragonController>("PoserDragon");
        dragon.uniqueID = myOptionData.curUniqueSeed++;
        myLoadedDragonList.Add(dragon);

        SelectNewObject(UI_CATEGORY.DRAGON, _dragonID, dragon.uniqueID);
    }

    internal void LoadNewVehicle(int _vehicleIndex, bool _bFlag, int _option)
    {
        PoserVehicleController vehicle = AddObject<PoserVehicleController>("PoserVehicle");
        vehicle.uniqueID = myOptionData.curUniqueSeed++;
        vehicle.vehicleID = _vehicleIndex;
        myLoadedVehicleList.Add(vehicle);

        SelectNewObject(UI_CATEGORY.VEHICLE, _vehicleIndex, vehicle.uniqueID);
    }

    T AddObject<T>(string _prefabPath) where T : Component
    {
        return NGUITools.AddChild(modelRoot.gameObject, Resources.Load(_prefabPath) as GameObject).GetComponent<T>();
    }

    void SelectNewObject(UI_CATEGORY _category, int _type, int _uniqueID)
    {
        selector.AddElement((int)_category, _type, _uniqueID);
        selector.OnClickElement((int)_category, _uniqueID);
        loadModelPopup.closePopup();
    }

    /// <summary>
    /// The control-mode switch (PoserSwitchButton) tells the mode it moved to.
    /// </summary>
    void OnClickSwitchButton(int _mode)
    {
        if (_mode != (int)curControlMode)
            OnClickChangeWorkMode();
    }

    /// <summary>
    /// Only the object of that category and id stays selected; other categories select nothing.
    /// </summary>
    public void SelectObject(int _category, int _uniqueID)
    {
        curSelectedModel = null;
        curSelectedHorse = null;
        curSelectedDragon = null;

        if (_category == (int)UI_CATEGORY.MODEL)
            curSelectedModel = GetModelController(_uniqueID);
        else if (_category == (int)UI_CATEGORY.HORSE)
            curSelectedHorse = GetHorseController(_uniqueID);
        else if (_category == (int)UI_CATEGORY.DRAGON)
            curSelectedDragon = GetDragonController(_uniqueID);
    }

    /// <summary>
    /// Shows that shoe on the selected figure; SetChangeShoeAccept keeps it.
    /// </summary>
    internal void SetChangeShoe(int _index)
    {
        curShoeIndex = _index;
        curSelectedModel.ShowShoe(_index);
    }

    internal void SetChangeShoeAccept()
    {
        if (curShoeIndex < 0)
            return;

        curSelectedModel.myShoeIndex = curShoeIndex;
        curShoeIndex = -1;
    }
}
