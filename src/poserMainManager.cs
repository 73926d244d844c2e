/*
 * Handles three jobs for the poser scene. It opens the pose preset popup for the selected object.
 * It toggles between camera-move and model-move control. It finds loaded controllers by unique ID.
 * Before each popup opens or right after, the selected object's current pose is copied into a
 * matching buffer field.
 */
using UnityEngine;

public partial class poserMainManager : MonoBehaviour
{
    public void OnClickOpenModelPresetPopup()
    {
        // Horse is checked first, then dragon, then model. If both a horse and a dragon are
        // selected, the horse popup (1) opens.
        if (curSelectedHorse != null)
        {
            modelPosePopupManager.OpenPopup(1);//말넣기
            curSelectedHorse.FillCurPose(out currentHorseDataBuffer);
            popupsBG.SetActive(true);
        }
        else if (curSelectedDragon != null)
        {
            modelPosePopupManager.OpenPopup(2);//용 넣기
            // The dragon pose goes into its own buffer, so the horse, dragon and model buffers
            // never share data.
            curSelectedDragon.FillCurPose(out currentDragonDataBuffer);
            popupsBG.SetActive(true);
        }
        else if (curSelectedModel == null)
        {
            // Reached only when nothing is selected. It shows a two-second toast and opens no
            // popup.
            toastMessageController.SetText(string.Empty, GetXmlString(1), 2f);
		}
		else // 포즈만 변경.
        {
            curSelectedModel.FillModelData(out currentModelDataBuffer);
            modelPosePopupManager.OpenPopup(0); 
            popupsBG.SetActive(true);
        }
    }
    public void OnClickChangeWorkMode()
    {
		// Any mode other than CameraMove switches to CameraMove, and CameraMove switches to
		// ModelMove, so repeated clicks alternate between the two.
		if (curControlMode != ControlModeType.CameraMove)
        {
            curControlMode = ControlModeType.CameraMove;

            toastMessageController.SetText(GetXmlString(8), GetXmlString(12), 2f);

            labelControlModeCurrent.gameObject.GetComponent<PoserFixedString>().SetText(10);
            spriteControlModeIcon.spriteName = "Img_PoserUI_Icon_CameraMove01";
            spriteControlModeIcon.MakePixelPerfect();

            // Entering camera mode calls SelectAll(false) on the selected model. Entering model
            // mode calls SelectAll(true) below.
            if (curSelectedModel != null)
                curSelectedModel.SelectAll(false);
        }
        else
        {
            curControlMode = ControlModeType.ModelMove;

            toastMessageController.SetText(GetXmlString(8), GetXmlString(11), 2f);

            labelControlModeCurrent.gameObject.GetComponent<PoserFixedString>().SetText(9);
            spriteControlModeIcon.spriteName = "Img_PoserUI_Icon_CharacterMove01";
            spriteControlModeIcon.MakePixelPerfect();
            if (curSelectedModel != null)
                curSelectedModel.SelectAll(true);
        }
    }

    /// <summary>
    /// Returns the first list entry whose uniqueID matches, or null when none does. The other
    /// lookups scan their own lists the same way.
    /// </summary>
    public PoserVehicleController GetVehicleController(int _uniqueID)
    {
        for (int i = 0; i < myLoadedVehicleList.Count; i++)
        {
            if (myLoadedVehicleList[i].uniqueID == _uniqueID)
                return myLoadedVehicleList[i];
        }

        return null;
    }
    public PoserDragonController GetDragonController(int _uniqueID)
    {
        for (int i = 0; i < myLoadedDragonList.Count; i++)
        {
            if (myLoadedDragonList[i].uniqueID == _uniqueID)
                return myLoadedDragonList[i];
        }

        return null;
    }
    public poserHorseController GetHorseController(int _uniqueID)
    {
        for (int i = 0; i < myLoadedHorseList.Count; i++)
        {
            if (myLoadedHorseList[i].uniqueID == _uniqueID)
                return myLoadedHorseList[i];
        }

        return null;
    }
    public poserPropController GetPropController(int _uniqueID)
    {
        for (int i = 0; i < myLoadedPropList.Count; i++)
        {
            if (myLoadedPropList[i].uniqueID == _uniqueID)
                return myLoadedPropList[i];
        }

        return null;
    }
    public poserModelController GetModelController(int _uniqueID)
    {
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            if (myLoadedModelList[i].uniqueID == _uniqueID)
                return myLoadedModelList[i];
        }

        return null;
    }
}
