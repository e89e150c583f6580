/*
 * Writes a slider value into a text label as prefix, a space, then the value formatted with
 * numberFormat, e.g. prefix Volume, format 0 and 42.7 give Volume 43.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSliderValue : MonoBehaviour
{
    public string prefix;
    public string numberFormat;
    public Text text;
    public Slider slider;
    
    // Use this for initialization
    public void Start ()
    {
        ShowValue(slider.value);
	}

    public void ShowValue(float _value)
    {
        text.text = prefix + " " + _value.ToString(numberFormat);
    }
}
