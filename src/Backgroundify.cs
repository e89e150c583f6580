/*
 * Picks a palette texture and a pattern texture, loaded once from Resources folders, and writes
 * them to a shared background material. Public methods choose randomly or step forward and back
 * through either list. Every path stores paletteIndex and patternIndex and then applies them
 * through SetBackground(int, int).
 */
using UnityEngine;

public class Backgroundify : MonoBehaviour
{
    public Material backgroundMaterial;
    public float textureTiling = 1;
    private Texture2D[] Palettes;
    private Texture2D[] Patterns;
    int paletteIndex = 0;
    int patternIndex = 0;

    void Awake()
    {
        LoadBackgrounds();
    }

    void LoadBackgrounds()
    {
        Palettes = Resources.LoadAll<Texture2D>("Textures/BackgroundPalettes");
        Patterns = Resources.LoadAll<Texture2D>("Textures/BackgroundPatterns");

        RandomBackground();
    }

    void Start()
    {
        RandomBackground();
    }

    public void RandomBackground()
    {
        paletteIndex = Random.Range(0, Palettes.Length);
        patternIndex = Random.Range(0, Patterns.Length);
        SetBackground();
    }

    public void SetBackground()
    {
        SetBackground(paletteIndex, patternIndex);
    }

    public void SetBackground(int _palette, int _pattern)
    {
        // Modulo lets callers pass indices past the list length; an empty Resources folder gives
        // zero length, and the modulo then throws.
        Texture2D palette = Palettes[_palette % Palettes.Length];
        Texture2D pattern = Patterns[_pattern % Patterns.Length];

        backgroundMaterial.SetTexture("_MainTex", palette);

        // Scale is screen pixels over texture pixels, so a 1920-wide screen and a 64-wide pattern
        // tile 30 times, then times textureTiling.
        Vector2 scale = new Vector2((float)Screen.width / pattern.width, (float)Screen.height / pattern.height);
		backgroundMaterial.SetTexture("_Pattern", pattern);
		backgroundMaterial.SetTextureScale("_Pattern", scale * textureTiling);
    }

    public void NextPattern()
    {
        patternIndex++;
        patternIndex = patternIndex % Patterns.Length;
        SetBackground();
    }

    public void PreviousPattern()
    {
        patternIndex--;
        if(patternIndex < 0)
        {
            // The index is -1 here, so -1 % Length is -1 and Length - 1 wraps to the last pattern.
            patternIndex = Patterns.Length + (patternIndex % Patterns.Length);
        }
        SetBackground();
    }

    public void NextPalette()
    {
        paletteIndex++;
        paletteIndex = paletteIndex % Palettes.Length;
        SetBackground();
    }

    public void PreviousPalette()
    {
        paletteIndex--;
        if (paletteIndex < 0)
        {
            paletteIndex = Palettes.Length + (paletteIndex % Palettes.Length);
        }
        SetBackground();
    }
}
