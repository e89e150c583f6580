/*
 * Records the material, font, textures and filter mode that one group of triangles in a
 * SuperTextMesh is drawn with. Per-character TextInfo overrides take precedence over the mesh
 * defaults. AsMaterial turns that record into a new Material.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SubMeshData
{
    public List<int> tris = new List<int>();
    public Material refMat;
    public Font refFont;
    public Texture refTex;
    public Texture refMask;
    public Vector2 maskTiling;
    public FilterMode refFilter;

    public SubMeshData(SuperTextMesh stm)
    {
        refMat = stm.textMat;
        refFont = stm.font;
		refFilter = stm.filterMode;
    }

    public SubMeshData(SuperTextMesh stm, TextInfo info)
    {
        refMat = (info.materialData != null) ? info.materialData.material : stm.textMat;
        refFont = (info.fontData != null) ? info.fontData.font : stm.font;
		// Filter mode prefers the quad's, then the font override's, then the mesh default.
		refFilter = (info.quadData != null) ? info.quadData.filterMode : ((info.fontData != null) ? info.fontData.filterMode : stm.filterMode);
		refMask = (info.textureData != null) ? info.textureData.texture : null;
        maskTiling = (info.textureData != null) ? info.textureData.tiling : Vector2.one;

        if(info.quadData != null)
        {
            // A non-silhouette quad uses its own texture as the mask, replacing any textureData
            // mask.
            if (!info.quadData.silhouette)
            {
                refMask = info.quadData.texture;
            }
        }
            
        refTex = (info.quadData != null) ? info.quadData.texture : null;
    }

    public Material AsMaterial
    {
        get
        {
            // Each get builds a fresh Material copy, and the main texture falls back to the font's
            // texture when no quad texture is set.
            Material mat = new Material(refMat.shader);
            mat.CopyPropertiesFromMaterial(refMat);
            mat.SetTexture("_MainTex", refTex ?? refFont.material.mainTexture);
            mat.SetTexture("_MaskTex", refMask);
            mat.SetTextureScale("_MaskTex", maskTiling);
			mat.mainTexture.filterMode = refFilter;
            return mat;
        }
    }
}
