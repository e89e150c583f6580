using UnityEngine;

/// <summary>
/// Connects with an SuperSimpleFont component to define a font to continue with.
/// </summary>
[CreateAssetMenu(fileName = "New Font Data", menuName = "Super Text Mesh/Font Data", order = 1)]
public class STMFontData : ScriptableObject
{
    /// <summary>
    /// Range clamps quality only in the Inspector, not when it is set from code.
    /// </summary>
    public Font font;
    /// <summary>
    /// Only effects dynamic fonts.
    /// </summary>
    [Range(1, 512), Tooltip("Only effects dynamic fonts.")]
    public int quality = 64;
    public FilterMode filterMode = FilterMode.Bilinear;



}
