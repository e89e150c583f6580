/*
 * Round-trips one set of options through JSON and XML, both plain and encrypted, and checks the
 * file queries and the clamping of out-of-range options. The constructor gives each test its own
 * empty temporary config folder through XDG_CONFIG_HOME, where Application's paths end up, so
 * files saved by one test never show up in another.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Options and save files, with Application's paths in a temporary folder.</summary>
public class SaveTests
{
    /// <summary>
    /// Only some fields are set; key2 and key3 keep their defaults and are compared too.
    /// </summary>
    readonly ScriptableOptions options = new ScriptableOptions { key1 = KeyCode.W, key4 = KeyCode.Space, musicVolume = 70, screenShakeMultiplier = 1.5f, animateBackgrounds = true };

    public SaveTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
    }

    void AssertSameOptions(ScriptableOptions loaded)
    {
        // Tuples compare field by field, so a loaded copy passes without being the same object.
        Assert.Equal((options.key1, options.key2, options.key3, options.key4), (loaded.key1, loaded.key2, loaded.key3, loaded.key4));
        Assert.Equal((options.musicVolume, options.screenShakeMultiplier, options.animateBackgrounds), (loaded.musicVolume, loaded.screenShakeMultiplier, loaded.animateBackgrounds));
    }

    [Fact]
    public void JsonSavesAndLoadsPlainAndEncrypted()
    {
        JSON.Save(options, "options.json", false);
        Assert.Contains("\"musicVolume\":70", SerializeTools.Read("options.json"));
        ScriptableOptions loaded = new ScriptableOptions();
        JSON.Load(ref loaded, "options.json", false);
        AssertSameOptions(loaded);

        JSON.Save(options, "saves/options.json", true);
        // Encrypted output no longer shows the field names in its text.
        Assert.DoesNotContain("musicVolume", SerializeTools.Read("saves/options.json"));
        loaded = new ScriptableOptions();
        // Loading by company and product names reaches the same file that the short form saved to.
        JSON.Load(ref loaded, Application.companyName, Application.productName, "saves/options.json", true);
        AssertSameOptions(loaded);
    }

    [Fact]
    public void XmlSavesAndLoadsPlainAndEncryptedInTheChosenEncoding()
    {
        XML.Save(options, "saves/slot1.xml", false);
        Assert.Contains("<musicVolume>70</musicVolume>", SerializeTools.Read("saves/slot1.xml"));
        // A null variable is filled with a new object of its declared type.
        ScriptableOptions loaded = null;
        XML.Load(ref loaded, "saves/slot1.xml", false);
        AssertSameOptions(loaded);

        // encodeMode is static, so the finally puts UTF8 back whether or not the save and load
        // succeed, which keeps other tests on the default.
        SerializeTools.encodeMode = EncodeMode.Unicode;
        try
        {
            Assert.Same(System.Text.Encoding.Unicode, SerializeTools.XMLEncoding());
            Assert.Same(System.Text.Encoding.Unicode, SerializeTools.JSONEncoding());
            XML.Save(options, "slot2.xml", true);
            loaded = new ScriptableOptions();
            XML.Load(ref loaded, Application.companyName, Application.productName, Application.bundleIdentifier, "slot2.xml", true);
        }
        finally { SerializeTools.encodeMode = EncodeMode.UTF8; }
        AssertSameOptions(loaded);
    }

    [Fact]
    public void QueriesFindSavedFilesAndAMissingFileLoadsNothing()
    {
        // A missing file reads as the string "NULL" instead of null or an exception.
        Assert.Equal("NULL", SerializeTools.Read("notes.txt"));
        Assert.False(SerializeTools.FileExists(Application.companyName, Application.productName, "notes.txt"));
        // PathAndCreate gives the full path under persistentDataPath and makes the notes folder,
        // without which WriteAllText would fail.
        File.WriteAllText(SerializeTools.PathAndCreate(Application.persistentDataPath, "notes/notes.txt"), "saved");
        Assert.Equal("saved", SerializeTools.Read("notes/notes.txt"));
        Assert.True(SerializeTools.FileExists(Application.companyName, Application.productName, "notes/notes.txt"));
        // GameExists is true for this product now that something is saved, and false for another
        // product name.
        Assert.True(SerializeTools.GameExists(Application.companyName, Application.productName));
        Assert.False(SerializeTools.GameExists(Application.companyName, "Other Game"));

        ScriptableOptions kept = options;
        string log = SceneTests.Logged(() =>
        {
            XML.Load(ref kept, "missing.xml", false);
            JSON.Load(ref kept, "missing.json", true);
        });
        // Loading a missing file, plain or encrypted, leaves the variable holding the same object
        // with its values, and logs a message.
        Assert.Same(options, kept);
        Assert.Equal(70, kept.musicVolume);
        Assert.Contains("File doesn't exist at path", log);
    }

    [Fact]
    public void OptionsAreClampedAtBothEndsAndCopied()
    {
        ScriptableOptions high = new ScriptableOptions { musicVolume = 150, screenShakeMultiplier = 3 };
        ScriptableOptions low = new ScriptableOptions { musicVolume = -5, screenShakeMultiplier = -1 };
        Assert.True(high.ValidateOptions());
        Assert.True(low.ValidateOptions());
        // Volume is clamped to 0–100 and shake to 0–2, and ValidateOptions returns true in both
        // cases.
        Assert.Equal((100, 2f), (high.musicVolume, high.screenShakeMultiplier));
        Assert.Equal((0, 0f), (low.musicVolume, low.screenShakeMultiplier));

        // SetAll copies every compared field over the clamped values.
        high.SetAll(options);
        AssertSameOptions(high);
    }
}
