/*
 * Asset-backed player options: four bindable keys, music volume, screen-shake strength and a
 * background animation flag, creatable from the editor's asset menu. ValidateOptions pulls the
 * numeric values into range, and SetAll copies every field from another options asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Options", menuName = "ScriptableObjects/Options", order = 1)]
public class ScriptableOptions : ScriptableObject {
    public KeyCode key1;
    public KeyCode key2;
    public KeyCode key3;
    public KeyCode key4;
    public int musicVolume;
    public float screenShakeMultiplier;
    public bool animateBackgrounds;

    public bool ValidateOptions()
    {
        bool valid = true;

        // Clamps in place, e.g. a volume of 150 becomes 100 and a shake multiplier of -0.5 becomes
        // 0.
        musicVolume = Mathf.Clamp(musicVolume, 0, 100);
        screenShakeMultiplier = Mathf.Clamp(screenShakeMultiplier, 0f, 2f);

        return valid;
    }

    /// <summary>
    /// Copies field by field, so this asset keeps its identity while taking the other's values; a
    /// null _options throws on the first read.
    /// </summary>
    public void SetAll(ScriptableOptions _options)
    {
        this.key1 = _options.key1;
        this.key2 = _options.key2;
        this.key3 = _options.key3;
        this.key4 = _options.key4;

        this.musicVolume            = _options.musicVolume;
        this.screenShakeMultiplier  = _options.screenShakeMultiplier;
        this.animateBackgrounds     = _options.animateBackgrounds;
    }
}
