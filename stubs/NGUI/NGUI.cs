// Replacement for the NGUI UI library: called members only, no atlas, drawing or input.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float _relative) { relative = _relative; }
    }

    // As in NGUI, the sides start on the target's sides; no target means the screen.
    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    // As NGUI's default (OnUpdate): a rect anchored to a target follows it every frame.
    protected virtual void Update()
    {
        if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
            ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Places the rect from its four anchors: a side is lerp(target's low side, high side,
    /// relative) + absolute, and the rect's centre becomes transform.localPosition.
    /// </summary>
    public void ResetAndUpdateAnchors()
    {
        float left = GetSide(leftAnchor, true);
        float right = GetSide(rightAnchor, true);
        float bottom = GetSide(bottomAnchor, false);
        float top = GetSide(topAnchor, false);

        transform.localPosition = new Vector3((left + right) / 2f, (bottom + top) / 2f, transform.localPosition.z);
        OnAnchor(right - left, top - bottom);
    }

    protected virtual void OnAnchor(float _width, float _height)
    {
    }

    static float GetSide(AnchorPoint _anchor, bool _horizontal)
    {
        float centre = 0f;
        float size = _horizontal ? Screen.width : Screen.height;

        if (_anchor.target != null)
        {
            // A target without a widget (a panel) spans the screen, as an unclipped panel does.
            UIWidget widget = _anchor.target.GetComponent<UIWidget>();
            Vector3 pos = _anchor.target.localPosition;
            centre = _horizontal ? pos.x : pos.y;
            if (widget != null)
                size = _horizontal ? widget.width : widget.height;
        }
        return centre + size * (_anchor.relative - 0.5f) + _anchor.absolute;
    }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    public Color color = Color.white;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    protected int mWidth = 100;
    protected int mHeight = 100;

    // With BasedOnWidth, a new width takes the height along at the current ratio.
    public int width
    {
        get { return mWidth; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth && mWidth > 0)
                mHeight = (int)System.Math.Round((double)value * mHeight / mWidth);
            mWidth = value;
        }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    protected override void OnAnchor(float _width, float _height)
    {
        mWidth = (int)System.Math.Round(_width);
        mHeight = (int)System.Math.Round(_height);
    }

    // There is no atlas to take a sprite's pixel size from, so the size stays as it is.
    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public string normalSprite;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
}

public class UIPanel : UIRect
{
    public int depth;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    /// <summary>
    /// Puts the active children in cells of one row, in child order, left to right.
    /// </summary>
    public void Reposition()
    {
        int index = 0;

        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;

            child.localPosition = new Vector3(index * cellWidth, 0f, child.localPosition.z);
            ++index;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    // Nothing drags the view here, so it never leaves its start: there is nothing to reset.
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public static class NGUITools
{
    /// <summary>
    /// Instantiates the prefab under the parent at local position zero, no rotation, scale one.
    /// </summary>
    public static GameObject AddChild(GameObject _parent, GameObject _prefab)
    {
        GameObject go = Object.Instantiate(_prefab, _parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}
