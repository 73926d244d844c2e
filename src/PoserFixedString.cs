using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A label showing one system string by index; it shows it again when the language changes.
/// </summary>
public class PoserFixedString : MonoBehaviour
{
    // Every fixed string that has been given an index, for poserMainManager.RefreshAllText.
    public static List<PoserFixedString> myList = new List<PoserFixedString>();

    public int myIndex = -1;

    public void SetText(int _index)
    {
        myIndex = _index;

        if (!myList.Contains(this))
            myList.Add(this);

        Refresh();
    }

    public void Refresh()
    {
        GetComponent<UILabel>().text = poserMainManager.instance.GetXmlString(myIndex);
    }

    void OnDestroy()
    {
        myList.Remove(this);
    }
}
