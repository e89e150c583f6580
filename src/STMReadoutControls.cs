using UnityEngine;

/// <summary>
/// Assigns the target STM component to be skipped by space bar.
/// </summary>
public class STMReadoutControls : MonoBehaviour
{
    public SuperTextMesh stm;

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {

            // Runs once per press, because GetKeyDown is true only on the first frame.
            stm.Read();
        }

    }
}
