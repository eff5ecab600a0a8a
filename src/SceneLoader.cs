/*
 * Loads a scene by build index asynchronously in a coroutine, which Start launches when
 * IsLoadSceneOnStart is set. Each frame it fills a UI image and a percentage text with the highest
 * progress seen so far, then shows Done at full fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {

    public int SceneIndex;

    public Image LoadingBar;
    public Text ProgressBarText;

    public bool IsLoadSceneOnStart;

    void Start() {
        if (IsLoadSceneOnStart) {
            StartCoroutine(LoadScene());
        }
    }

    private IEnumerator LoadScene() {
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(SceneIndex);
        float maxProgress = 0.0f;

        while ( !ao.isDone) {

            float progress = Mathf.Clamp01(ao.progress);
            // Stops the bar from moving backward: readings of 0.4 then 0.3 both display 40%.
            if (progress >= maxProgress) {
                maxProgress = progress;
            }

            string progressString = ((int)(maxProgress * 100)) + "%";
            UpdateView(progressString, maxProgress);

            yield return null;
        }

        yield return null;
        UpdateView("Done", 1f);
        yield return null;
        
        ao.allowSceneActivation = true;
    }

    private void UpdateView(string str, float progress) {

        LoadingBar.fillAmount = progress;
        ProgressBarText.text = str;
    }
}
