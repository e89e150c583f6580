/*
 * Builds a two-row grid of toggle buttons, one per key in Stress.defaultKeys, and tracks which
 * keys are active in activeKeys. PopulateFieldWithButtons must run before EnableAllKeys or
 * DisableAllKeys, since it creates the buttons list they walk. Each ToggleKeyButton is given its
 * key and a back-reference to this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSettings : MonoBehaviour
{
    public GameObject container;
    public Object containerPrefab;
    public Object buttonPrefab;
    public Color enabledColour;
    public Color disabledColour;
    [HideInInspector]
    public List<KeyCode> activeKeys;
    private List<ToggleKeyButton> buttons;

    public void PopulateFieldWithButtons()
    {
        //Clear Out Pre-Existing Buttons
        foreach (Transform child in container.transform)
        {
            // Destroy is deferred to frame end, so old children still exist while the new rows are
            // added.
            Destroy(child.gameObject);
        }

        //Set ToggleKey Colours
        ToggleKeyButton.enabledColour = enabledColour;
        // The colours are static on ToggleKeyButton, so every button shares the last values set
        // here.
        ToggleKeyButton.disabledColour = disabledColour;

        //Create list of Buttons
        buttons = new List<ToggleKeyButton>();

        //Activate all keys
        activeKeys = new List<KeyCode>(Stress.defaultKeys);

        //Create buttons for each key
        int buttonCount = Stress.defaultKeys.Length;
        GameObject buttonContainer = Instantiate(containerPrefab, container.transform, false) as GameObject;

        for(int i = 0; i < buttonCount; i++)
        {
            //Create new row if end of row reached
            if ((i >= (buttonCount / 2)) && (i - 1 < (buttonCount / 2)))
            {
                buttonContainer = Instantiate(containerPrefab, container.transform, false) as GameObject;
            }

            //Add new button for key
            GameObject newButton = Instantiate(buttonPrefab, buttonContainer.transform, false) as GameObject;
            newButton.GetComponentInChildren<SuperTextMesh>().Text = Stress.defaultKeys[i].ToString();
            ToggleKeyButton toggleInfo = newButton.GetComponentInChildren<ToggleKeyButton>();
            toggleInfo.toggleKey = Stress.defaultKeys[i];
            toggleInfo.buttonSettings = this;
            buttons.Add(toggleInfo);
        }
    }

    public bool ToggleKey(KeyCode _key)
    {
        //Remove
        if (activeKeys.Contains(_key))
        {
            activeKeys.Remove(_key);
            return false;
        }

        //Add
        else
        {
            activeKeys.Add(_key);
            return true;
        }
    }

    public void EnableAllKeys()
    {
        foreach(ToggleKeyButton button in buttons)
        {
            button.Enable();
        }

        activeKeys = new List<KeyCode>(Stress.defaultKeys);
    }

    public void DisableAllKeys()
    {
        foreach (ToggleKeyButton button in buttons)
        {
            button.Disable();
        }

        activeKeys = new List<KeyCode>();
    }
	
}
