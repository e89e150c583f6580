/*
 * Exercises the menu and demo scripts, each on its own component: splash screen timing and
 * skipping, background pattern and palette cycling, the slider label, the rotating heart and the
 * screenshot key, the SuperTextMesh demos, and how SubMeshData picks its material, font, filter
 * and textures. The scene is reset for each test and advanced with Host.Step at 0.02 s a frame,
 * with Logged capturing what the scripts write to the console.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The other scenes' scripts, run from their MonoBehaviour messages.</summary>
public class SceneTests
{
    public SceneTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// Names each object after its component type.
    /// </summary>
    static T Make<T>() where T : Component => GameTests.Make<T>(typeof(T).Name);

    /// <summary>
    /// Swaps Console.Out for a StringWriter while action runs and returns what was written. The
    /// finally restores the real writer even if action throws.
    /// </summary>
    internal static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void SplashFadesInHoldsFadesOutThenLoadsTheLevel()
    {
        SplashScreenScript splash = Make<SplashScreenScript>();
        splash.fadeInCover = Make<Image>();
        splash.fadeOutCover = Make<Image>();
        // Each phase lasts 0.1 s, or five frames, so the whole splash takes about fifteen frames.
        splash.fadeInDuration = splash.playDuration = splash.fadeOutDuration = 0.1f;
        splash.levelToLoad = "Menu";

        // Three frames into the fade-in the cover is partly transparent, while the fade-out cover
        // is still clear.
        Host.Step(3);
        Assert.InRange(splash.fadeInCover.color.a, 0.1f, 0.9f);
        Assert.Equal(0f, splash.fadeOutCover.color.a);
        // At eight frames the fade-in is over, the fade-out has not begun, and nothing is loaded
        // yet.
        Host.Step(5);
        Assert.Equal(0f, splash.fadeInCover.color.a);
        Assert.Equal(0f, splash.fadeOutCover.color.a);
        Assert.Null(SceneManager.loadedScene);
        // By 23 frames the fade-out has covered the screen and the level has loaded.
        Host.Step(15);
        Assert.Equal(1f, splash.fadeOutCover.color.a);
        Assert.Equal("Menu", SceneManager.loadedScene);
    }

    [Fact]
    public void SplashIsSkippedByAnyKeyOnlyWhenAllowed()
    {
        SplashScreenScript splash = Make<SplashScreenScript>();
        splash.fadeInCover = Make<Image>();
        splash.fadeOutCover = Make<Image>();
        // A 5 s fade-in keeps the splash running, so only a skip could load the level this soon.
        splash.fadeInDuration = 5;
        splash.levelToLoad = "Menu";
        Host.Step();

        Input.Press(KeyCode.A);
        Host.Step();
        Assert.Null(SceneManager.loadedScene);
        // Once canSkip is set, any key, here B, loads the level on the next frame.
        splash.canSkip = true;
        Input.Press(KeyCode.B);
        Host.Step();
        Assert.Equal("Menu", SceneManager.loadedScene);
    }

    [Fact]
    public void BackgroundTilesAPatternAndWrapsBothWays()
    {
        Material material = new Material(Shader.Find("Background"));
        Backgroundify background = Make<Backgroundify>();
        background.backgroundMaterial = material;
        background.textureTiling = 2;
        Host.Step();

        Texture pattern = material.GetTexture("_Pattern");
        Texture palette = material.mainTexture;
        Assert.StartsWith("Pattern", pattern.name);
        Assert.StartsWith("Palette", palette.name);
        Assert.Equal(64, pattern.width);
        // The scale is screen size over pattern size times textureTiling; for example, a
        // 1280-pixel-wide screen gives 1280 / 64 × 2 = 40.
        Assert.Equal((float)Screen.width / pattern.width * 2, material.GetTextureScale("_Pattern").x);
        Assert.Equal((float)Screen.height / pattern.height * 2, material.GetTextureScale("_Pattern").y);

        // Two of each: stepping twice either way comes back round to the same texture.
        background.NextPattern();
        Assert.NotSame(pattern, material.GetTexture("_Pattern"));
        background.NextPattern();
        Assert.Same(pattern, material.GetTexture("_Pattern"));
        background.PreviousPattern();
        background.PreviousPattern();
        Assert.Same(pattern, material.GetTexture("_Pattern"));
        background.PreviousPalette();
        Assert.NotSame(palette, material.mainTexture);
        background.PreviousPalette();
        background.NextPalette();
        background.NextPalette();
        Assert.Same(palette, material.mainTexture);
    }

    [Fact]
    public void SliderLabelHeartAndScreenshotKey()
    {
        ShowSliderValue label = Make<ShowSliderValue>();
        label.text = Make<Text>();
        label.slider = Make<Slider>();
        label.slider.value = 0.75f;
        label.prefix = "Volume";
        label.numberFormat = "F1";
        rotateheart heart = Make<rotateheart>();
        heart.anglesPerSecond = 90;
        heart.rotationAxis = new Vector3(0, 1, 0);
        ScreenshotCreator screenshots = Make<ScreenshotCreator>();
        string folder = Directory.CreateTempSubdirectory().FullName;
        string working = Directory.GetCurrentDirectory();
        // Screenshots go under the working directory, so it is moved to a temporary folder and
        // restored in the finally.
        Directory.SetCurrentDirectory(folder);
        try
        {
            Host.Step();
            Input.PressButton("Screenshot");
            // One step above plus 49 here makes 50 frames, or one second, for the heart.
            Host.Step(49);
        }
        finally { Directory.SetCurrentDirectory(working); }

        // With the F1 format 0.75 shows as 0.8, after the prefix and a space.
        Assert.Equal("Volume 0.8", label.text.text);
        label.ShowValue(2);
        Assert.Equal("Volume 2.0", label.text.text);
        // A quarter turn about Y after one second.
        Assert.Equal(0.7071f, heart.transform.rotation.y, 3);
        Assert.Equal(0.7071f, heart.transform.rotation.w, 3);
        string shot = Assert.Single(Directory.GetFiles(Path.Combine(folder, "screenshots")));
        Assert.Matches(@"Screenshot_\d{8}_\d{9}\.png$", shot);
        // A single file was written, and it starts with the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot)[..4]);
    }

    [Fact]
    public void TextDemosAppendEditReadAndLink()
    {
        SuperTextMesh raw = Make<SuperTextMesh>();
        SuperTextMesh box = Make<SuperTextMesh>();
        STMInputStringDemo input = Make<STMInputStringDemo>();
        input.rawstm = raw;
        input.stm = box;
        STMAppendExample append = Make<STMAppendExample>();
        append.text = box;
        STMReadoutControls readout = Make<STMReadoutControls>();
        readout.stm = box;
        Host.Step();

        Input.inputString = "ab";
        Host.Step();
        Input.Press(KeyCode.Backspace);
        // The backspace character in the input string removes the last letter before c is
        // appended, turning ab into ac.
        Input.inputString = "\bc";
        Host.Step();
        Assert.Equal("ac", raw.text);
        // UpdateBox copies the raw text into the display box.
        input.UpdateBox();
        Assert.Equal("ac", box.text);

        Input.Press(KeyCode.Space);
        // Space appends Hello! and the new text is logged, so this step runs inside Logged.
        string read = Logged(() => Host.Step());
        Assert.Equal("acHello!", box.text);
        Assert.Contains("acHello!", read);
        // A further frame appends nothing, so the append fires once per press.
        Host.Step();
        Assert.Equal("acHello!", box.text);

        // Backspace on empty text leaves it empty.
        raw.text = "";
        // Backspace was pressed earlier, so it is released first for the press to count as new.
        Input.Release(KeyCode.Backspace);
        Input.Press(KeyCode.Backspace);
        Host.Step();
        Assert.Equal("", raw.text);

        STMSampleLink link = Make<STMSampleLink>();
        link.linkName = "Help";
        // OnMouseDown logs the link name it is going to.
        Assert.Contains("Going to: Help", Logged(link.OnMouseDown));
    }

    [Fact]
    public void SubMeshDataFallsBackToTheComponentAndFollowsFilterPrecedence()
    {
        SuperTextMesh stm = Make<SuperTextMesh>();
        stm.textMat = new Material(Shader.Find("Text"));
        stm.font = new Font();
        stm.filterMode = FilterMode.Point;
        Texture mask = new Texture2D(4, 4);
        Texture quad = new Texture2D(8, 8);

        // With an empty TextInfo every reference falls back to the component: its material, font
        // and filter, no mask or quad texture, and unit mask tiling.
        SubMeshData plain = new SubMeshData(stm, new TextInfo());
        Assert.Same(stm.textMat, plain.refMat);
        Assert.Same(stm.font, plain.refFont);
        Assert.Equal(FilterMode.Point, plain.refFilter);
        Assert.Null(plain.refMask);
        Assert.Null(plain.refTex);
        Assert.Equal(Vector2.one, plain.maskTiling);

        TextInfo info = new TextInfo { fontData = new STMFontData { font = new Font(), filterMode = FilterMode.Bilinear }, materialData = new STMMaterialData { material = new Material(Shader.Find("Glow")) }, textureData = new STMTextureData { texture = mask, tiling = new Vector2(2, 3) } };
        // Font, material and texture data override the component, including the font's filter
        // mode, and the texture becomes the mask with its tiling.
        SubMeshData withFont = new SubMeshData(stm, info);
        Assert.Same(info.materialData.material, withFont.refMat);
        Assert.Same(info.fontData.font, withFont.refFont);
        Assert.Equal(FilterMode.Bilinear, withFont.refFilter);
        Assert.Same(mask, withFont.refMask);
        Assert.Equal(new Vector2(2, 3), withFont.maskTiling);

        info.quadData = new STMQuadData { texture = quad, filterMode = FilterMode.Trilinear, silhouette = true };
        // Quad data takes precedence for the filter. A silhouette quad keeps the mask from the
        // texture data and uses its own texture as refTex.
        SubMeshData silhouette = new SubMeshData(stm, info);
        Assert.Equal(FilterMode.Trilinear, silhouette.refFilter);
        Assert.Same(mask, silhouette.refMask);
        Assert.Same(quad, silhouette.refTex);
        info.quadData.silhouette = false;
        // Without silhouette, the quad texture becomes the mask instead.
        Assert.Same(quad, new SubMeshData(stm, info).refMask);
    }

    [Fact]
    public void SubMeshMaterialTakesTheFontTextureWithoutAQuad()
    {
        SuperTextMesh stm = Make<SuperTextMesh>();
        stm.textMat = new Material(Shader.Find("Text"));
        stm.textMat.SetTexture("_Outline", new Texture2D(2, 2));
        stm.font = new Font { material = new Material(Shader.Find("Font")) { mainTexture = new Texture2D(16, 16) } };
        stm.filterMode = FilterMode.Point;
        TextInfo info = new TextInfo { textureData = new STMTextureData { texture = new Texture2D(4, 4), tiling = new Vector2(2, 2) } };
        SubMeshData data = new SubMeshData(stm, info);

        // AsMaterial builds a new Material on every read, so each use gets its own copy.
        Material material = data.AsMaterial;
        Assert.NotSame(material, data.AsMaterial);
        Assert.Same(stm.textMat.shader, material.shader);
        // It keeps the text material's shader and its _Outline texture.
        Assert.Same(stm.textMat.GetTexture("_Outline"), material.GetTexture("_Outline"));
        // With no quad, the main texture is the font material's, set to the component's Point
        // filter.
        Assert.Same(stm.font.material.mainTexture, material.mainTexture);
        Assert.Equal(FilterMode.Point, material.mainTexture.filterMode);
        // The texture data goes in as _MaskTex, with its tiling as the texture scale.
        Assert.Same(info.textureData.texture, material.GetTexture("_MaskTex"));
        Assert.Equal(new Vector2(2, 2), material.GetTextureScale("_MaskTex"));
        // Built without a TextInfo, the data takes the component's filter.
        Assert.Equal(FilterMode.Point, new SubMeshData(stm).refFilter);
    }
}
