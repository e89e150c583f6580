/*
 * Starts a custom game from the menu's sliders and seed field, then plays the CustomGameScreen
 * wipe backwards to close it; opening plays the same wipe forwards. Both directions read
 * menuWipeCurve and menuWipeDuration from GameMaster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartCustomGame : MonoBehaviour {
    public NewGameMaster GameMaster;
    public Slider CustomGameScreen;
    public Slider HealthSlider;
    public Slider StressSlider;
    public Slider MaxPeopleSlider;
    public Slider MinVisitsSlider;
    public InputField SeedField;
    public ButtonSettings buttonSettings;

    public void StartCustomGameMethod()
    {
        // The seed text becomes an int through string.GetHashCode, and the people and visit slider
        // values are truncated to ints.
        GameMaster.StartCustomGame(SeedField.text.GetHashCode(), HealthSlider.value, StressSlider.value, (int)MaxPeopleSlider.value, (int)MinVisitsSlider.value, buttonSettings.activeKeys.ToArray());
        StartCoroutine(CloseCustomGameScreen());
    }

    public void OpenCustomGameScreenMethod()
    {
        StartCoroutine(OpenCustomGameScreen());
    }

    IEnumerator OpenCustomGameScreen()
    {
        CustomGameScreen.gameObject.SetActive(true);

        // Runs the wipe curve forwards from 0 to 1 over menuWipeDuration seconds.
        float t = 0;
        while(t < 1)
        {
            // With a 0.5 s duration at 60 fps, t grows about 0.033 per frame, so the wipe takes
            // about 30 frames.
            t += Time.deltaTime / GameMaster.menuWipeDuration;
            CustomGameScreen.value = GameMaster.menuWipeCurve.Evaluate(t);
            yield return null;
        }
    }

    IEnumerator CloseCustomGameScreen()
    {
        float t = 1.0f;
        while (t > 0)
        {
            t -= Time.deltaTime / GameMaster.menuWipeDuration;
            CustomGameScreen.value = GameMaster.menuWipeCurve.Evaluate(t);
            yield return null;
        }

        // Deactivated only once t has passed 0, so the closing wipe stays visible until it ends.
        CustomGameScreen.gameObject.SetActive(false);
    }

}
