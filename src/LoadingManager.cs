/*
 * Runs on the loading scene. It starts an asynchronous load of the "TapOrcs" scene and hides the
 * progress bar and percentage text, which stay hidden while loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour {
    public Slider levelProgressBar;
    public Text txtLoading;
    public Text txtPerLoading;
    public string[] TextDOT;
    private byte indexDot = 0;
    private float counterDot = 0;

    void Start() {
        StartCoroutine(LoadNewScene("TapOrcs"));
        levelProgressBar.gameObject.SetActive(false);
        txtPerLoading.gameObject.SetActive(false);
    }

    IEnumerator LoadNewScene(string nameScene) {
        AsyncOperation async = Application.LoadLevelAsync(nameScene);
        // Yields once per frame until the load finishes. Nothing reads async.progress, so no
        // progress is shown.
        while (!async.isDone) {
            yield return null;
        }
    }
}
