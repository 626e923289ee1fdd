/*
 * Pools components of a prefab. Init pre-creates inactive instances under a parent, Get hands out
 * the first inactive one or creates another, and Reset deactivates them all. An object counts as
 * free only by being inactive, so callers must activate what they take.
 */
using System.Collections.Generic;
using UnityEngine;

public class GOStack<T> where T : Component
{
    private readonly LinkedList<T> objects = new LinkedList<T>();
    private GameObject prefab;
    private Transform parent;

    public GOStack()
    {
        
    }

    /// <summary>
    /// Init must come before Get, because CreateObject instantiates the stored prefab under the
    /// stored parent.
    /// </summary>
    public void Init(GameObject prefab, Transform parent, int size = 20)
    {
        this.prefab = prefab;
        this.parent = parent;
        
        for (var i = 0; i < size; i++)
        {
            CreateObject();
        }
    }

    public void Reset()
    {
        foreach (var objectT in objects)
        {
            objectT.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scans in creation order; the pool grows by one when every object is active.
    /// </summary>
    public T Get()
    {
        foreach (var objectT in objects)
        {
            if (!objectT.gameObject.activeSelf)
                return objectT;
        }

        return CreateObject();
    }
    
    private T CreateObject()
    {
        var newGameObject = Object.Instantiate(prefab, parent);
        var newObject = newGameObject.GetComponent<T>();
        objects.AddLast(newObject);

        // New objects start inactive, so Get treats them as free.
        newObject.gameObject.SetActive(false);

        return newObject;
    }
}
