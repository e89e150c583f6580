/*
 * Runs a timed splash sequence as one coroutine. The fade-in cover goes from opaque to clear, the
 * screen holds for playDuration, the fade-out cover goes from clear to opaque, and then
 * levelToLoad is loaded. Each phase accumulates frame time in its own progress counter. When
 * canSkip is set, any key press loads the level at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreenScript : MonoBehaviour
{
    //FadeIn Variables
    public Image fadeInCover;
    public float fadeInDuration;
    float fadeInProgress;

    //FadeOut Variables
    public Image fadeOutCover;
    public float fadeOutDuration;
    float fadeOutProgress;

    //Play
    public float playDuration;
    float playProgress;

    //Aux
    public bool canSkip;
    public string levelToLoad;

	// Use this for initialization
	void Start ()
    {
        //Start Program
        StartCoroutine(Process());
	}

    private void Update()
    {
        //Skip
        if (canSkip && Input.anyKeyDown)
        {
            SceneManager.LoadScene(levelToLoad);
        }
    }

    IEnumerator Process()
    {
        //Recet Progress
        fadeInProgress = 0;
        fadeOutProgress = 0;
        playProgress = 0;
        // The fade-out cover starts fully transparent so it does not hide the fade-in.
        var temp = fadeOutCover.color;
        temp.a = 0;
        fadeOutCover.color = temp;

        //Set Colours
        Color fadeInS = fadeInCover.color;
        fadeInS.a = 1;
        Color fadeInE = fadeInS;
        fadeInE.a = 0;

        //Fade In
        while (fadeInProgress < fadeInDuration)
        {
            fadeInProgress += Time.deltaTime;
            // Color.Lerp clamps t to 0 to 1, so overshooting the duration on the last frame still
            // ends exactly transparent.
            fadeInCover.color = Color.Lerp(fadeInS, fadeInE, fadeInProgress / fadeInDuration);
            yield return null;
        }

        //Set Colours
        Color fadeOutS = fadeOutCover.color;
        fadeOutS.a = 0;
        Color fadeOutE = fadeOutS;
        fadeOutE.a = 1;

        //Play
        while (playProgress < playDuration)
        {
            playProgress += Time.deltaTime;
            yield return null;
        }

        //Fade Out
        while (fadeOutProgress < fadeOutDuration)
        {
            fadeOutProgress += Time.deltaTime;
            fadeOutCover.color = Color.Lerp(fadeOutS, fadeOutE, fadeOutProgress / fadeOutDuration);
            yield return null;
        }

        //Go To next Scene
        SceneManager.LoadScene(levelToLoad);
    }
}
