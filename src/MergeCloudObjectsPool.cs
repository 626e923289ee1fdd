/*
 * Keeps a reusable set of merge cloud objects. Init stores this pool in a static reference and
 * prewarms three inactive instances. GetMergeCloud hands out the last pooled one, activated, and
 * each object's showed callback puts it back hidden. The pool grows by one whenever it is empty,
 * so a request is always served. Init must run before any GetMergeCloud call, because the static
 * reference is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class MergeCloudObjectsPool : MonoBehaviour {

    private static MergeCloudObjectsPool current;

    [SerializeField] private Transform mergeCloudObjectsParent;
    [SerializeField] private GameObject mergeCloudObjectPrefab;
    private readonly List<MergeCloudObjectScript> poolMergeCloudObjects = new List<MergeCloudObjectScript>();
    private readonly List<MergeCloudObjectScript> activeMergeCloudObjects = new List<MergeCloudObjectScript>();

    public void Init() {
        current = this;
        for (int i = 0; i < 3; i++)
            CreateMergeCloudObject();
    }

    public static MergeCloudObjectScript GetMergeCloud() {
        return current.GetMergeCloudObject();
    }

    private void CreateMergeCloudObject() {
        MergeCloudObjectScript tempObject = Instantiate(mergeCloudObjectPrefab, mergeCloudObjectsParent).GetComponent<MergeCloudObjectScript>();
        tempObject.Init();
        tempObject.CloudShowedAction = MergeCloudObjectShowedHandler;
        tempObject.gameObject.SetActive(false);
        poolMergeCloudObjects.Add(tempObject);
    }

    /// <summary>
    /// Takes from the end of the list, so the removal shifts no other entries.
    /// </summary>
    private MergeCloudObjectScript GetMergeCloudObject() {
        if (poolMergeCloudObjects.Count == 0)
            CreateMergeCloudObject();

        MergeCloudObjectScript mergeCloudObject = poolMergeCloudObjects[poolMergeCloudObjects.Count - 1];
        poolMergeCloudObjects.RemoveAt(poolMergeCloudObjects.Count - 1);

        mergeCloudObject.gameObject.SetActive(true);
        activeMergeCloudObjects.Add(mergeCloudObject);

        return mergeCloudObject;
    }

    /// <summary>
    /// Hooked up through CloudShowedAction at creation. Deactivating here keeps pooled objects
    /// hidden until they are handed out again.
    /// </summary>
    private void MergeCloudObjectShowedHandler(MergeCloudObjectScript mergeCloud) {
        mergeCloud.gameObject.SetActive(false);
        activeMergeCloudObjects.Remove(mergeCloud);
        poolMergeCloudObjects.Add(mergeCloud);
    }
}
