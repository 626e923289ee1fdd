using System;
using UnityEngine;

/// <summary>
/// Raises BackPressEvent when the back key (Escape) is pressed. It polls the key on a persistent
/// object, made when the first listener subscribes.
/// </summary>
public class BackPressHandler : MonoBehaviour
{
    private static BackPressHandler instance;
    private static Action backPress;

    public static event Action BackPressEvent
    {
        add
        {
            if (instance == null)
            {
                GameObject handlerObject = new GameObject("BackPressHandler");
                DontDestroyOnLoad(handlerObject);
                instance = handlerObject.AddComponent<BackPressHandler>();
            }
            backPress += value;
        }
        remove { backPress -= value; }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && backPress != null)
        {
            backPress();
        }
    }
}
