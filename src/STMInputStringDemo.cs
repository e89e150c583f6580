/*
 * Turns raw keyboard input into text on one SuperTextMesh. Each frame, typed characters are
 * appended to rawstm and Backspace removes its last character. UpdateBox then copies that raw text
 * into stm.
 */
using UnityEngine;


/// <summary>
/// Uses Input.inputString to get keyboard input.
/// </summary>
public class STMInputStringDemo : MonoBehaviour
{


    public SuperTextMesh rawstm;
    public SuperTextMesh stm;

    void Update ()
    {
        string keysPressed = Input.inputString;

        // The length check stops Substring from getting a length of -1 when the text is already
        // empty.
        if (Input.GetKeyDown(KeyCode.Backspace) && rawstm.text.Length > 0)
        {

            rawstm.text = rawstm.text.Substring(0, rawstm.text.Length - 1);
            rawstm.Rebuild();
        }

        int length = keysPressed.Length;

        for (int i = 0; i < length; i++)
        {
            if (keysPressed[i] == 8) continue;      // 8 is the value for backspace. 
            rawstm.text += keysPressed[i].ToString();

        }

        if (keysPressed.Length > 0)
        {


            rawstm.Rebuild();

        }

    }

    public void UpdateBox()
    {

        stm.Text = rawstm.text;

    }

}
