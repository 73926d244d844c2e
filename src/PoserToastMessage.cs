using UnityEngine;

/// <summary>
/// A short message with a title that hides itself after the given seconds.
/// </summary>
public class PoserToastMessage : MonoBehaviour
{
    public UILabel labelTitle;
    public UILabel labelMessage;

    float hideTime;

    public void SetText(string _title, string _message, float _seconds)
    {
        labelTitle.text = _title;
        labelMessage.text = _message;
        hideTime = Time.time + _seconds;

        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Time.time >= hideTime)
            gameObject.SetActive(false);
    }
}
