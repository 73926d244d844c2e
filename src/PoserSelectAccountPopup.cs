/*
 * Login popup: it opens at a given panel depth with a connect type, closes when a provider is
 * picked, and passes that connect type to the chosen login method.
 */
using UnityEngine;

public class PoserSelectAccountPopup : MonoBehaviour
{
    private int connectType;

    public void OpenAccountPopup(int _depth, int _connectType, int _third = 0)
    {
        GetComponent<UIPanel>().depth = _depth;
        connectType = _connectType;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 0 : Google Play, 1 : Facebook, 2 : Google
    /// </summary>
    public void OnClickLogin(int _index)
    {
        // Closed first, so it is hidden whatever the login call does; an index outside 0 to 2 only
        // closes it.
        OnClickClose();

        PoserUserAccountManager l_manager = poserMainManager.instance.accountManager;
        switch (_index)
        {
            case 0:
                l_manager.Login_Google(connectType);
                break;

            case 1:
                l_manager.Login_FB(connectType);
                break;

            case 2:
                l_manager.Login_GooglePlus(connectType);
                break;
        }
    }

    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
