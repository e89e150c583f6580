using UnityEngine;


/// <summary>
/// Connects with an SuperSimpleClip component to define an array of clips to play in order when the stm component reaches this.
/// </summary>
[CreateAssetMenu(fileName = "New Audio Clip Data", menuName = "Super Text Mesh/Audio Clip Data", order = 1)]
public class STMAudioClipData : ScriptableObject
{
    /// <summary>
    /// The clips play in the order of this array.
    /// </summary>
    public AudioClip[] clips;
}
