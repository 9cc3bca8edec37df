/*
 * Loads the next scene at boot. 0.2 seconds after Start it begins a coroutine that waits one frame
 * plus a short unscaled delay, loads sceneNameToLoad asynchronously and writes the percentage to
 * percentLoaded each frame until the load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreloadScene : MonoBehaviour
{
    public string sceneNameToLoad = "_MainMenu";
    public Object _FirstPlayableScene;
    public string bootText = "Booting stuff: ";
    private AsyncOperation loadingOperation;
    public Text percentLoaded;

    // Use this for initialization
    void Start()
    {
        Invoke("LateAss", .2f);
    }

    public void LateAss()
    {
        StartCoroutine(LoadYourAsyncScene(sceneNameToLoad));
    }

    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        yield return null;
        float wait = 0.01f;

        while (wait > 0)
        {
            wait -= Time.unscaledDeltaTime;
            yield return null;
        }

        // Begin to load the Scene you specify
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        
        // When the load is still in progress, output the Text and progress bar
        while(!asyncLoad.isDone)       
        {
            // Unity's async load progress stops at 0.9 until the scene activates, so it is
            // rescaled: 0.45 becomes 0.5 and displays as 50%.
            float prog01 = Mathf.Clamp01(asyncLoad.progress / 0.9f);
              
            percentLoaded.text = bootText + (Mathf.Round(prog01 * 100)) + "%";
            yield return null;
        }
    }
}
