/*
 * Plays the intro comic once: each child of Parent is one page, and OnNext advances to the next.
 * After the last page the shown flag is saved and the main scene loads. Later launches skip
 * straight to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ComicsController : MonoBehaviour 
{
    public Transform Parent;

    private int current;
    void Start ()
    {
        if(PlayerData.PlayerStatisticData.IsComicsShown)
        {
            SceneManager.LoadScene((int)SceneNames.Main);
        }
        else
        {
            // Only a launch that has not yet seen the comic is marked as the first play.
            PlayerData.PlayerStatisticData.IsFirstPlay = true;
            Show(0);
        }
    }

    private void Show(int id) 
    {
        // Stepping past the last child ends the comic. The flag is saved before the scene changes.
        if(id >= Parent.childCount)
        {
            PlayerData.PlayerStatisticData.IsComicsShown = true;
            PlayerData.Save();
            SceneManager.LoadScene((int)SceneNames.Main);
        }
        else
        {
            current = id;
            for(int i = 0; i < Parent.childCount;i++)
            {
                // Exactly one page is active at a time.
                Parent.GetChild(i).gameObject.SetActive(i == id);
            }
        }
    }
	
    public void OnNext()
    {
        Show(current + 1);
    }
}
