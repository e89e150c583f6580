/*
 * Builds the main game scene in code, with a shaking camera, a game master and a Stress component
 * wired to its sliders, prompt texts, rat spawn point and rat prefab, then plays it frame by frame
 * with Host.Step and the simulated Input. Each test gets a fresh scene, because xUnit makes a new
 * instance per test and the constructor starts with Host.Reset. Tests run one at a time since they
 * all share the static Host and Input state. Timing assertions assume 50 frames a second, so each
 * step is 0.02 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's scene, built as the scene would build it, played frame by frame.</summary>
public class GameTests
{
    readonly Camera camera;
    readonly NewGameMaster master;
    readonly Stress stress;

    /// <summary>
    /// Wires every reference Stress is given before the first frame, then steps once so the new
    /// components have run a frame before a test acts on them.
    /// </summary>
    public GameTests()
    {
        Host.Reset();
        camera = Make<Camera>("Main Camera");
        camera.gameObject.AddComponent<CameraShake>();
        master = Make<NewGameMaster>("Game Master");
        stress = Make<Stress>("Stress");
        stress.HealthBar = Make<Slider>("Health Bar");
        stress.StressOrb = Make<Slider>("Stress Orb");
        stress.HoldText = Make<SuperTextMesh>("Hold Text");
        stress.HoldPrompt = Make<SuperTextMesh>("Hold Prompt");
        stress.ratSpawn = new GameObject("Rat Spawn").transform;
        GameObject rat = new GameObject("Rat");
        rat.AddComponent<Rigidbody>();
        rat.AddComponent<AddRandomRotation>();
        stress.rat = Host.MakePrefab(rat);
        Host.Step();
    }

    /// <summary>
    /// Adds a T on a new named GameObject. Passing false for worldPositionStays keeps the child's
    /// local transform at its defaults under a parent, and a null parent leaves it at the scene
    /// root. SceneTests reuses this helper.
    /// </summary>
    internal static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Counts rats by the AddRandomRotation component the rat prefab carries.
    /// </summary>
    int Rats() => Object.FindObjectsOfType<AddRandomRotation>().Length;

    /// <summary>
    /// Checks done before each step and stops as soon as it holds, so a condition that is already
    /// true takes no steps. After most frames the final assert fails the test instead of looping
    /// forever.
    /// </summary>
    void StepUntil(System.Func<bool> done, int most = 1000)
    {
        for (int i = 0; i < most && !done(); i++)
            Host.Step();
        Assert.True(done());
    }

    [Fact]
    public void KeyButtonsAreBuiltInTwoRowsAndToggleByKeyAndClick()
    {
        ButtonSettings settings = Make<ButtonSettings>("Key Buttons");
        settings.container = new GameObject("Container");
        settings.containerPrefab = Host.MakePrefab(new GameObject("Row"));
        ToggleKeyButton button = Make<ToggleKeyButton>("Key Button");
        button.button = button.gameObject.AddComponent<Image>();
        Make<SuperTextMesh>("Label", button.transform);
        settings.buttonPrefab = Host.MakePrefab(button.gameObject);
        settings.enabledColour = new Color(0, 1, 0);
        settings.disabledColour = new Color(1, 0, 0);

        // Populating twice must still end with two rows and 26 buttons, so a repeated call does
        // not add a second set.
        settings.PopulateFieldWithButtons();
        Host.Step();
        settings.PopulateFieldWithButtons();
        Host.Step();

        List<Transform> rows = settings.container.transform.Cast<Transform>().ToList();
        Assert.Equal(2, rows.Count);
        Assert.Equal("ABCDEFGHIJKLM", string.Concat(rows[0].Cast<Transform>().Select(b => b.GetComponentInChildren<SuperTextMesh>().text)));
        Assert.Equal("NOPQRSTUVWXYZ", string.Concat(rows[1].Cast<Transform>().Select(b => b.GetComponentInChildren<SuperTextMesh>().text)));
        ToggleKeyButton[] buttons = Object.FindObjectsOfType<ToggleKeyButton>();
        Assert.Equal(26, buttons.Length);
        Assert.All(buttons, b => Assert.Equal(settings.enabledColour, b.button.color));
        // Assert.Equal on lists also compares order, so the keys start out in exactly the order of
        // Stress.defaultKeys.
        Assert.Equal(Stress.defaultKeys, settings.activeKeys);

        ToggleKeyButton q = buttons.Single(b => b.toggleKey == KeyCode.Q);
        // A key press toggles the matching button, the same as the click through ToggleKey below,
        // and the button's colour follows the key's state.
        Input.Press(KeyCode.Q);
        Host.Step();
        Host.Step();
        Assert.DoesNotContain(KeyCode.Q, settings.activeKeys);
        Assert.Equal(settings.disabledColour, q.button.color);

        q.ToggleKey();
        Assert.Contains(KeyCode.Q, settings.activeKeys);
        Assert.Equal(settings.enabledColour, q.button.color);

        settings.DisableAllKeys();
        Assert.Empty(settings.activeKeys);
        Assert.All(buttons, b => Assert.Equal(settings.disabledColour, b.button.color));
        // Enabling all keys restores the default order, not just the default set.
        settings.EnableAllKeys();
        Assert.Equal(Stress.defaultKeys, settings.activeKeys);
        Assert.All(buttons, b => Assert.Equal(settings.enabledColour, b.button.color));
    }

    [Fact]
    public void CustomGameScreenWipesOpenStartsTheGameAndWipesShut()
    {
        Slider screen = Make<Slider>("Custom Game Screen");
        screen.gameObject.SetActive(false);
        StartCustomGame menu = Make<StartCustomGame>("Menu");
        menu.GameMaster = master;
        menu.CustomGameScreen = screen;
        menu.HealthSlider = Make<Slider>("Health", screen.transform);
        menu.StressSlider = Make<Slider>("Stress", screen.transform);
        menu.MaxPeopleSlider = Make<Slider>("Max People", screen.transform);
        menu.MinVisitsSlider = Make<Slider>("Min Visits", screen.transform);
        foreach (Slider slider in new[] { menu.HealthSlider, menu.StressSlider, menu.MaxPeopleSlider, menu.MinVisitsSlider })
            slider.maxValue = 10;
        menu.HealthSlider.value = 2;
        menu.StressSlider.value = 1.5f;
        menu.MaxPeopleSlider.value = 6;
        menu.MinVisitsSlider.value = 3;
        menu.SeedField = Make<InputField>("Seed", screen.transform);
        menu.buttonSettings = Make<ButtonSettings>("Key Buttons", screen.transform);
        menu.buttonSettings.activeKeys = new List<KeyCode> { KeyCode.A };
        // At 0.02 s a frame the 0.2 s wipe takes 10 frames: after 5 the slider is about halfway,
        // and after 11 it is full.
        master.menuWipeDuration = 0.2f;
        Host.Step();

        menu.OpenCustomGameScreenMethod();
        Host.Step(5);
        Assert.True(screen.gameObject.activeSelf);
        Assert.InRange(screen.value, 0.3f, 0.7f);
        Host.Step(6);
        Assert.Equal(1f, screen.value);

        menu.SeedField.text = "seed";
        // Starting reads the sliders and the key list straight away, so gameRunning and the copied
        // limits are set before any frame runs. The screen then wipes shut and is deactivated.
        menu.StartCustomGameMethod();
        Assert.True(master.gameRunning);
        Assert.True(stress.canAddStressKey);
        Assert.Equal(6, master.maxPeople);
        Assert.Equal(3, master.minVisits);
        Host.Step(5);
        Assert.InRange(screen.value, 0.3f, 0.7f);
        Host.Step(6);
        Assert.Equal(0f, screen.value);
        Assert.False(screen.gameObject.activeSelf);

        // 3 points at the 1.5 multiplier are truncated to 4, so the orb settles at 0.4.
        stress.AddStress(3);
        StepUntil(() => !stress.displayingStress);
        Assert.Equal(0.4f, stress.StressOrb.value, 3);
    }

    [Fact]
    public void NewKeyIsSparedUntilHeldThenLettingGoDrainsHealthAndLoses()
    {
        master.StartCustomGame(1, 1f, 1f, 0, 0, new[] { KeyCode.A });
        // Eleven points overflow the orb, which brings in A as the new key and shows it on the
        // hold prompt.
        stress.AddStress(11);
        StepUntil(() => stress.HoldPrompt.gameObject.activeSelf);
        Assert.Equal("A", stress.HoldPrompt.text);

        // While the sequence introduces A, the released key is shown but does no damage.
        Host.Step(60);
        Assert.Equal(1f, stress.HealthBar.value);
        Assert.True(stress.displayingStress);

        // Holding A hides the prompt, and CheckStressKeys then returns true.
        Input.Press(KeyCode.A);
        Host.Step(2);
        Assert.False(stress.HoldPrompt.gameObject.activeSelf);
        Assert.True(stress.CheckStressKeys());

        // One released key empties the bar in SecondsItTakesToLose (1 s: 50 frames).
        Input.Release(KeyCode.A);
        // 25 frames is 0.5 s, half of the one second, so half the bar is left.
        Host.Step(25);
        Assert.Equal(0.5f, stress.HealthBar.value, 2);
        Assert.True(master.gameRunning);
        // 26 more frames pass the 50 needed to empty the bar; at zero the game stops and no more
        // keys may be added.
        Host.Step(26);
        Assert.Equal(0f, stress.HealthBar.value);
        Assert.False(master.gameRunning);
        Assert.False(stress.canAddStressKey);
    }

    [Fact]
    public void OverflowingOrbShakesSpawnsRatsAndAddsAnUnusedKey()
    {
        master.StartCustomGame(1, 3f, 1f, 0, 0, new[] { KeyCode.A, KeyCode.B });
        stress.AddStress(11);
        StepUntil(() => stress.HoldPrompt.gameObject.activeSelf);
        Assert.Equal(1, stress.StressKeyCount());
        Assert.NotEqual(Vector3.zero, camera.transform.localPosition);
        Assert.Equal(3, Rats());
        // The prompt shows the key's enum name, so parsing it recovers which of the two unused
        // keys was chosen.
        KeyCode key = System.Enum.Parse<KeyCode>(stress.HoldPrompt.text);
        Assert.Contains(key, new[] { KeyCode.A, KeyCode.B });

        Input.Press(key);
        StepUntil(() => !stress.displayingStress);
        // 11 points into a 10-point orb leave 1, so the orb settles at 0.1. By then the shake has
        // returned the camera to zero.
        Assert.Equal(0.1f, stress.StressOrb.value, 3);
        Assert.Equal(Vector3.zero, camera.transform.localPosition);

        // The second overflow takes the other key, and the rats are gone after ten seconds.
        stress.AddStress(10);
        // 1 + 10 = 11 overflows again and spawns three more rats.
        StepUntil(() => stress.StressKeyCount() == 2);
        Assert.Equal(6, Rats());
        // 450 frames is 9 s more; together with the frames already stepped, only the first three
        // rats are old enough to have gone.
        Host.Step(450);
        Assert.Equal(3, Rats());
    }

    [Fact]
    public void OverflowingOrbWithNoUnusedKeyDealsTwoDamage()
    {
        master.StartCustomGame(1, 3f, 1f, 0, 0, new KeyCode[0]);
        stress.AddStress(11);
        // With no unused key to add, the overflow costs health instead: two damage takes 0.2 off
        // the bar, and the extra point stays in the orb.
        StepUntil(() => !stress.displayingStress);
        Assert.Equal(0, stress.StressKeyCount());
        Assert.Equal(0.8f, stress.HealthBar.value, 3);
        Assert.Equal(0.1f, stress.StressOrb.value, 3);

        // The leftover point and 9 more fill the orb exactly, which overflows too.
        stress.AddStress(9);
        StepUntil(() => !stress.displayingStress);
        // Reaching exactly 10 counts as an overflow: health drops another 0.2 to 0.6 and nothing
        // is left over.
        Assert.Equal(0.6f, stress.HealthBar.value, 3);
        Assert.Equal(0f, stress.StressOrb.value);
    }

    [Fact]
    public void SpawnedRatSpinsIsLaunchedAlongMinusZAndPushedBack()
    {
        Rigidbody rat = ((GameObject)Object.Instantiate(stress.rat, Vector3.zero, Quaternion.identity)).GetComponent<Rigidbody>();
        Host.Step();
        // A launch of 2000 to 3500 along -Z and a push of 50 along +Z, for one 0.02 s step.
        Assert.InRange(rat.velocity.z, -69f, -39f);
        Assert.Equal(4f, rat.angularVelocity.magnitude, 3);
        float z = rat.velocity.z;
        Host.Step();
        // Only the push carries on: 50 × 0.02 = 1 is added each step, so the launch acted on the
        // first step alone.
        Assert.Equal(z + 1f, rat.velocity.z, 3);
    }
}
