using UnityEngine;

/// <summary>
/// Connects with an SuperSimpleDelay component to define a delay before the STM component continues.
/// </summary>
[CreateAssetMenu(fileName = "New Delay Data", menuName = "Super Text Mesh/Delay Data", order = 1)]
public class STMDelayData : ScriptableObject
{

    /// <summary>
    /// Stays 0 unless it is set through the constructor or the Inspector.
    /// </summary>
    public int count = 0;

    public STMDelayData(int delay)
    {

        count = delay;
    }

}
