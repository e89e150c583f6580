using UnityEngine;

/// <summary>
/// Connects with an SuperSimpleClip component to define a one-shot unfiltered sound to play when the stm component reaches this.
/// </summary>
[CreateAssetMenu(fileName = "New Sound Clip Data", menuName = "Super Text Mesh/Sound Clip Data", order = 1)]
public class STMAutoClipData : ScriptableObject
{
    /// <summary>
    /// A single clip, played once and unfiltered.
    /// </summary>
    public AudioClip clip;

}
