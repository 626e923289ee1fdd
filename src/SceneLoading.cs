/*
 * Loads the configured scene in the background while showing a timed percentage counter. The new
 * scene is allowed to activate only once the counter reaches its end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using Dordevel;

public class SceneLoading : MonoBehaviour
{
    public Text loadingText;
    public Image loadingImage;
    public string scene;
    public float FakeTimeLoad;

    IEnumerator Start()
    {
        yield return LoadLevelWithProgress(scene);
    }

    IEnumerator LoadLevelWithProgress(string level)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        // While activation is held, the load stops short of done. The isDone loop below can only
        // finish after this flag is set back to true.
        async.allowSceneActivation = false;
        yield return FakeLoad();
        async.allowSceneActivation = true;

        while (!async.isDone) yield return null;
    }


    private IEnumerator FakeLoad()
    {
        float time = FakeTimeLoad;
        WaitForFixedUpdate fixedTime = new WaitForFixedUpdate();
        while (time > 0)
        {
            // Counts down by the fixed step and clamps at zero. With FakeTimeLoad 2 and a 0.02
            // step, the text climbs 1% per step up to 100%. With FakeTimeLoad zero or less, the
            // loop never runs.
            time -= Time.fixedDeltaTime;
            if (time <= 0)
                time = 0;
            loadingText.text = Localizator.Translate("loading") + Mathf.Round((FakeTimeLoad - time) / FakeTimeLoad * 100).ToString() + "%";
            yield return fixedTime;
        }
    }
}
