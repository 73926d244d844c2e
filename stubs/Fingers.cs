// Stand-in for the Fingers gesture library (DigitalRubyShared): the pan/rotate/scale script, here only removable.
using UnityEngine;

namespace DigitalRubyShared
{
    public class FingersPanRotateScaleScript : MonoBehaviour
    {
        public void DestroyThis()
        {
            Destroy(gameObject);
        }
    }
}
