/*
 * Keeps a key button's colour in step with its key: clicking it or pressing toggleKey flips that
 * key in ButtonSettings, and the button is painted from the state that call returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleKeyButton : MonoBehaviour {

    public KeyCode toggleKey;
    public ButtonSettings buttonSettings;
    public Image button;

    /// <summary>
    /// Static, so every button shares one pair of colours.
    /// </summary>
    public static Color enabledColour;
    public static Color disabledColour;

    void Start () {
        button.color = enabledColour;
	}

    private void Update()
    {
        if (Input.GetKeyDown(toggleKey))
        {
            ToggleKey();
        }
    }

    public void ToggleKey()
    {
        bool nowActive = buttonSettings.ToggleKey(toggleKey);
        if (nowActive)
        {
            button.color = enabledColour;
        }
        else
        {
            button.color = disabledColour;
        }
    }

    public void Enable()
    {
        button.color = enabledColour;
    }

    public void Disable()
    {
        button.color = disabledColour;
    }
}
