/*
 * Holds a region button's background image and attention marker, lets callers toggle the marker,
 * and reports whether the marker is visible in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegionButton : MonoBehaviour 
{
    public Image BackGroundImage;
    public GameObject AttentionObject;

    public void SetActiveAttention(bool value)
    {
        AttentionObject.SetActive(value);
    }

    public bool IsAttentionActive
    {
        get
        {
            return AttentionObject.activeInHierarchy;
        }
    }
}
