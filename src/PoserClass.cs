/*
 * Keeps the signed-in user's certification and purchase flags in step with ObscuredPrefs, and also
 * declares a separate container for option settings. poserCertificationInfo writes its fields
 * under fixed key strings and reads them back under the same strings. Its constructor reloads
 * every stored value, so a new instance shows whatever was last saved. CreateNewCertification
 * stores the user record and clears the pro and DLC flags. SaveCertification and
 * SaveCertification_Item write the item flags, SaveThis writes every key at once, and
 * ResetCertification blanks the fields and then writes them. poserOptionData only holds values and
 * persists nothing itself.
 */
using UnityEngine;
using LitJson;

using CodeStage.AntiCheat.ObscuredTypes;

public class poserCertificationInfo
{
    public bool isSuccessCertification = false;
    public string token;
    public string userID;

    /// <summary>
    /// Certification Items
    /// </summary>
    public bool bHasCertification = false;
    public bool hasProVersion = false;

    public bool hasDLC1 = false;
    public bool hasDLC2 = false;
    public bool hasDLC3 = false;
    public bool hasDLC4 = false;
    public bool hasDLC5 = false;

    public bool hasSet1 = false;
    public bool hasSet2 = false;

    /// <summary>
    /// 0 : default
    /// 1 : facebook
    /// 2 : google
    /// </summary>
    public int loginType;

    /// <summary>
    /// LoadCertification at the end overwrites these assignments; for keys that were never saved it
    /// falls back to false, empty strings and login type 0.
    /// </summary>
    public poserCertificationInfo()
    {
        token = string.Empty;
        userID = string.Empty;

        isSuccessCertification = false;

        hasDLC1 = false;
        hasDLC2 = false;
        hasDLC3 = false;
        hasDLC4 = false;
        hasDLC5 = false;
        hasProVersion = false;

        LoadCertification();
    }

    /// <summary>
    /// Marks sign-in as successful and stores the token, user ID and login type. It then clears the
    /// pro and DLC1–5 flags and writes the item keys; hasSet1 and hasSet2 keep their current values
    /// but are written too.
    /// </summary>
    public void CreateNewCertification(string _token, string _userID, int _loginType)
    {
        isSuccessCertification = true;
        token = _token;
        userID = _userID;
        loginType = _loginType;

        SaveCertification_User();
        SaveCertification(false, false, false, false, false, false);
    }

    /// <summary>
    /// Replaces the pro and DLC1–5 flags and writes all item keys, including the two set flags,
    /// which this method leaves as they are.
    /// </summary>
    public void SaveCertification(bool _hasPro, bool _hasDLC1, bool _hasDLC2, bool _hasDLC3, bool _hasDLC4, bool _hasDLC5)
    {
        hasProVersion = _hasPro;
        hasDLC1 = _hasDLC1;
        hasDLC2 = _hasDLC2;
        hasDLC3 = _hasDLC3;
        hasDLC4 = _hasDLC4;
        hasDLC5 = _hasDLC5;

        SaveCertification_Item();
    }

    /// <summary>
    /// Writes only the four user keys. The key strings must match LoadCertification and SaveThis
    /// exactly, or those values load back as their defaults.
    /// </summary>
    private void SaveCertification_User()
    {
        ObscuredPrefs.SetBool("certification_done", isSuccessCertification);
        ObscuredPrefs.SetString("certi_token", token);
        ObscuredPrefs.SetString("certi_userID", userID);
        ObscuredPrefs.SetInt("certi_type", loginType);

        ObscuredPrefs.Save();
    }

    public void SaveCertification_Item()
    {
        ObscuredPrefs.SetBool("certi_pro", hasProVersion);
        ObscuredPrefs.SetBool("certi_dlc1", hasDLC1);
        ObscuredPrefs.SetBool("certi_dlc2", hasDLC2);
        ObscuredPrefs.SetBool("certi_dlc3", hasDLC3);
        ObscuredPrefs.SetBool("certi_dlc4", hasDLC4);
        ObscuredPrefs.SetBool("certi_dlc5", hasDLC5);
        ObscuredPrefs.SetBool("certi_set1", hasSet1);
        ObscuredPrefs.SetBool("certi_set2", hasSet2);

        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Writes all twelve keys in one pass, the same set that SaveCertification_User and
    /// SaveCertification_Item write between them, and flushes once at the end.
    /// </summary>
    public void SaveThis()
    {
        ObscuredPrefs.SetBool("certification_done", isSuccessCertification);
        ObscuredPrefs.SetString("certi_token", token);
        ObscuredPrefs.SetString("certi_userID", userID);

        ObscuredPrefs.SetBool("certi_pro", hasProVersion);
        ObscuredPrefs.SetBool("certi_dlc1", hasDLC1);
        ObscuredPrefs.SetBool("certi_dlc2", hasDLC2);
        ObscuredPrefs.SetBool("certi_dlc3", hasDLC3);
        ObscuredPrefs.SetBool("certi_dlc4", hasDLC4);
        ObscuredPrefs.SetBool("certi_dlc5", hasDLC5);
        ObscuredPrefs.SetBool("certi_set1", hasSet1);
        ObscuredPrefs.SetBool("certi_set2", hasSet2);

        ObscuredPrefs.SetInt("certi_type", loginType);

        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Each getter supplies the value used when its key was never written. A first run therefore
    /// loads as uncertified, with an empty token and user ID, no items and login type 0.
    /// </summary>
    public void LoadCertification()
    {
        isSuccessCertification = ObscuredPrefs.GetBool("certification_done", false);
        token = ObscuredPrefs.GetString("certi_token", string.Empty);
        userID = ObscuredPrefs.GetString("certi_userID", string.Empty);

        hasProVersion = ObscuredPrefs.GetBool("certi_pro", false);
        hasDLC1 = ObscuredPrefs.GetBool("certi_dlc1", false);
        hasDLC2 = ObscuredPrefs.GetBool("certi_dlc2", false);
        hasDLC3 = ObscuredPrefs.GetBool("certi_dlc3", false);
        hasDLC4 = ObscuredPrefs.GetBool("certi_dlc4", false);
        hasDLC5 = ObscuredPrefs.GetBool("certi_dlc5", false);
        hasSet1 = ObscuredPrefs.GetBool("certi_set1", false);
        hasSet2 = ObscuredPrefs.GetBool("certi_set2", false);

        loginType = ObscuredPrefs.GetInt("certi_type", 0);
    }

    /// <summary>
    /// Clears every field except loginType, which SaveThis then writes back unchanged.
    /// </summary>
    public void ResetCertification()
    {
        token = string.Empty;
        userID = string.Empty;

        isSuccessCertification = false;
        hasProVersion = false;
        hasDLC1 = false;
        hasDLC2 = false;
        hasDLC3 = false;
        hasDLC4 = false;
        hasDLC5 = false;

        hasSet1 = false;
        hasSet2 = false;

        SaveThis();
    }

    /// <summary>
    /// Returns "Guest" whenever the stored ID is empty, for example after ResetCertification or on
    /// a first run where LoadCertification yields string.Empty.
    /// </summary>
    public string GetUserIDString()
    {
        if (userID == string.Empty)
        {
            return "Guest";
        }

        return userID;
    }
}

/// <summary>
/// Only viewModeAAStep, ShadowDistance, bHasShadow and screen_rot have initializers; every other
/// field starts at its C# default (false, 0, null or a zero vector).
/// </summary>
public class poserOptionData
{
    public bool bPurchased;
    public string id_Purchased;
    public string date_Purchased;

    public int curMaterial;
    public int curUniqueSeed;
    public int resolutionType;

    public Vector3 lightValue;
    public Vector3 backlightValue;

    public float sliderPower;
    public float sliderAcce;

    public float FOV;

    public int cntRunApp;

    public bool bReverseDragMode;

    public int AAStep;

    public int DPI_Mode;

    public poserLanguage curLanguage;

    public bool viewModeShadow;
    public int viewModeAAStep = 0;

    public bool isPurchaseDLC1;
    public bool isPurchaseDLC2;
    public bool isPurchaseDLC3;
    public bool isPurchaseDLC4;
    public bool isPurchaseDLC5;

    public bool isPurchaseSet1;
    public bool isPurchaseSet2;

    public float ShadowDistance = 0.0f;

    public bool bHasShadow = true;

    /// <summary>
    /// Set backGroundSprite Rot Angle
    /// </summary>
    public float screen_rot = 1.0f;
}
