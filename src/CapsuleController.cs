using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns a pool of Capsule objects, the capsule counterpart of CatController. A capsule shows a
/// saved CapsuleItem by its index; opening it hatches the creature and drops the saved item.
/// </summary>
public class CapsuleController : MonoBehaviour
{
    public event Action<int> CapsuleOpenedEvent;

    [SerializeField]
    private Transform capsulesParent;
    [SerializeField]
    private GameObject capsulePrefab;
    [SerializeField]
    private int numberOfCapsules = 16;

    private readonly GOStack<Capsule> poolCapsules = new GOStack<Capsule>();
    /// <summary>
    /// Every capsule already given its Init, since GOStack hands out new ones without it.
    /// </summary>
    private readonly List<Capsule> initedCapsules = new List<Capsule>();
    private readonly List<Capsule> activeCapsules = new List<Capsule>();

    public void Init()
    {
        // Prewarms the pool with the most capsules the field can hold; it still grows when needed.
        poolCapsules.Init(capsulePrefab, capsulesParent, numberOfCapsules);
    }

    /// <summary>
    /// Shows the saved capsule of this index at position; withAnim drops it in from above.
    /// </summary>
    public void SendCapsule(int index, Vector3 position, bool withAnim)
    {
        Capsule capsule = GetCapsule();
        // Capsule clears its opened event after raising it, so each showing subscribes again.
        capsule.CapsuleOpenedEvent += CapsuleOpenedHandler;
        capsule.Show(index, position, withAnim);
    }

    /// <summary>
    /// Fades every capsule on the field out over time; each returns to the pool when hidden.
    /// </summary>
    public void HideCapsules(float time)
    {
        foreach (Capsule capsule in activeCapsules.ToArray())
        {
            capsule.HideCapsule(time);
        }
    }

    private Capsule GetCapsule()
    {
        Capsule capsule = poolCapsules.Get();
        if (!initedCapsules.Contains(capsule))
        {
            capsule.Init();
            capsule.CapsuleHidEvent += PutCapsuleToPool;
            initedCapsules.Add(capsule);
        }

        capsule.gameObject.SetActive(true);
        activeCapsules.Add(capsule);
        return capsule;
    }

    /// <summary>
    /// The event goes first: its handler reads the saved capsule to hatch the creature, and only
    /// then is the saved capsule removed.
    /// </summary>
    private void CapsuleOpenedHandler(Capsule capsule)
    {
        int index = capsule.GetIndexCapsule;
        CapsuleOpenedEvent?.Invoke(index);
        PlayerData.PlayerResourcesData.GetCapsule(index, true);
        PutCapsuleToPool(capsule);
    }

    private void PutCapsuleToPool(Capsule capsule)
    {
        // A hidden capsule was never opened, so it still holds this subscription.
        capsule.CapsuleOpenedEvent -= CapsuleOpenedHandler;
        capsule.gameObject.SetActive(false);
        activeCapsules.Remove(capsule);
    }
}
