using UnityEngine;

/// <summary>
/// Connects with an SuperSimpleGradient component to define a color gradient to continue with.
/// </summary>
[CreateAssetMenu(fileName = "New Gradient Data", menuName = "Super Text Mesh/Gradient Data", order = 1)]
public class STMGradientData : ScriptableObject
{

    public Gradient gradient;
    /// <summary>
    /// Zero, the default, leaves the gradient without scrolling.
    /// </summary>
    public float scrollSpeed = 0;
    public GradientDirection direction = GradientDirection.Horizontal;
    public float gradientSpread = 0.1f;
    public bool smoothGradient = true;

    /// <summary>
    /// The axis the gradient runs along; direction defaults to Horizontal.
    /// </summary>
    public enum GradientDirection
    {
        Horizontal,
        Vertical
    }

}
