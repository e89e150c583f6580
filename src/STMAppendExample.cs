using UnityEngine;


/// <summary>
/// Appends this on the current text every time the space bar is pressed.
/// </summary>
public class STMAppendExample : MonoBehaviour {


    public SuperTextMesh text;
    public string appendThis = "Hello!";	

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
        {

            // GetKeyDown is true only on the frame the key goes down, so holding space appends one
            // copy.
            text.Append(appendThis);

        }

    }
}
