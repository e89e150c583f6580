// Stand-in for the SuperTextMesh text component and the data types it reads: it keeps its text and
// settings plainly, builds no mesh and reads its text out to the console. It is not SuperTextMesh;
// see README.md.
using UnityEngine;

public class SuperTextMesh : MonoBehaviour
{
    public string text = "";
    public Material textMat;
    public Font font;
    public FilterMode filterMode = FilterMode.Bilinear;

    /// <summary>Sets the text and rebuilds.</summary>
    public string Text { get { return text; } set { text = value; Rebuild(); } }

    public void Rebuild()
    {
        // No mesh to build: the stand-in shows its text as it stands.
    }

    public void Append(string newText)
    {
        text += newText;
        Rebuild();
    }

    public void Read()
    {
        Debug.Log(text);
    }
}

/// <summary>What one character is drawn with.</summary>
public class TextInfo
{
    public STMMaterialData materialData;
    public STMFontData fontData;
    public STMQuadData quadData;
    public STMTextureData textureData;
}

public class STMMaterialData : ScriptableObject
{
    public Material material;
}

public class STMQuadData : ScriptableObject
{
    public Texture texture;
    public FilterMode filterMode = FilterMode.Bilinear;
    public bool silhouette;
}

public class STMTextureData : ScriptableObject
{
    public Texture texture;
    public Vector2 tiling = Vector2.one;
}
