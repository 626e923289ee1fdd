/*
 * A falling popup that exposes its use-magnet button object to callers.
 */
using UnityEngine;

public class MagnetPopup : FallAnimationPopup
{
    #region InspectorFields

    [SerializeField] 
    private GameObject useMagnetButton;
    
    #endregion
    
    public GameObject GetUseMagnetButton()
    {
        return useMagnetButton;
    }
}
