/*
 * Saves a screenshot into a screenshots folder each time the Screenshot input button goes down,
 * named by local time to the millisecond and scaled up by supersize.
 */
using UnityEngine;
using System;
using System.IO;

public class ScreenshotCreator : MonoBehaviour
{
    public int supersize = 1;

	void Start () {
        supersize = Mathf.Max(supersize, 0);
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetButtonDown("Screenshot"))
        {
            Debug.Log("working");
            Directory.CreateDirectory("screenshots");
            Application.CaptureScreenshot("screenshots/Screenshot_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + ".png", supersize);
        }
    }
}
