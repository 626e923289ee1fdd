// Stand-in for the standard assets' blur image effect (UnityStandardAssets.ImageEffects.BlurOptimized).
// BlurManager only holds a reference to it and sets nothing on it; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}
