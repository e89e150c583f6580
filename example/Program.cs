// The host's part for the game's scene: builds its objects as the scene would, wires them, then plays
// as a player would, pressing keys and clicking, one frame at a time, and prints what the player sees.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Each call makes a new GameObject, which the stub's constructor already puts in the scene, and
// returns the one component added to it; with a null parent the object stays at the root.
T Make<T>(string name, Transform parent = null) where T : Component
{
    GameObject go = new GameObject(name);
    go.transform.SetParent(parent, false);
    return go.AddComponent<T>();
}

Make<Camera>("Main Camera").gameObject.AddComponent<CameraShake>();
NewGameMaster master = Make<NewGameMaster>("Game Master");

Stress stress = Make<Stress>("Stress");
stress.HealthBar = Make<Slider>("Health Bar");
stress.StressOrb = Make<Slider>("Stress Orb");
stress.HoldText = Make<SuperTextMesh>("Hold Text");
stress.HoldText.text = "Hold:";
stress.HoldPrompt = Make<SuperTextMesh>("Hold Prompt");
stress.ratSpawn = new GameObject("Rat Spawn").transform;
stress.ratSpawn.position = new Vector3(0, 1, 20);
GameObject rat = new GameObject("Rat");
rat.AddComponent<Rigidbody>();
rat.AddComponent<AddRandomRotation>();
// MakePrefab takes the rat out of the scene's object list, so it gets no messages and
// FindObjectsOfType never finds it; only copies made from it join the scene.
stress.rat = Host.MakePrefab(rat);

Slider screen = Make<Slider>("Custom Game Screen");
// Hiding the screen makes every child under it inactive in hierarchy too, so the sliders, seed
// field and key buttons get no messages until the screen is shown.
screen.gameObject.SetActive(false);
StartCustomGame menu = Make<StartCustomGame>("Custom Game Menu");
menu.GameMaster = master;
menu.CustomGameScreen = screen;
// The maximum is raised before the value is set because the stub Slider clamps on assignment: with
// the default maxValue of 1, setting 3 first would store 1.
Slider MakeSlider(string name, float value)
{
    Slider slider = Make<Slider>(name, screen.transform);
    slider.maxValue = 10;
    slider.value = value;
    return slider;
}
menu.HealthSlider = MakeSlider("Health", 3);
menu.StressSlider = MakeSlider("Stress", 1.5f);
menu.MaxPeopleSlider = MakeSlider("Max People", 5);
menu.MinVisitsSlider = MakeSlider("Min Visits", 2);
menu.SeedField = Make<InputField>("Seed", screen.transform);
ButtonSettings settings = menu.buttonSettings = Make<ButtonSettings>("Key Buttons", screen.transform);
settings.container = new GameObject("Container");
settings.container.transform.SetParent(screen.transform, false);
settings.containerPrefab = Host.MakePrefab(new GameObject("Row"));
settings.enabledColour = new Color(0.2f, 0.8f, 0.2f);
settings.disabledColour = new Color(0.4f, 0.4f, 0.4f);
ToggleKeyButton button = Make<ToggleKeyButton>("Key Button");
button.button = button.gameObject.AddComponent<Image>();
Make<SuperTextMesh>("Label", button.transform);
// The prefab is made only after the Label child exists, so copies of it carry the label too.
settings.buttonPrefab = Host.MakePrefab(button.gameObject);

// The first frame sends Awake and Start to every active behaviour; all objects already exist, so
// NewGameMaster's Awake finds the Stress whatever the order.
Host.Step();
Console.WriteLine("The player opens the custom game screen.");
menu.OpenCustomGameScreenMethod();
Host.Step(30);
Console.WriteLine($"Screen shown: {screen.gameObject.activeSelf}, wiped open to {screen.value:F2}");

settings.PopulateFieldWithButtons();
Host.Step();
foreach (Transform row in settings.container.transform)
    Console.WriteLine("Row: " + string.Join(" ", row.Cast<Transform>().Select(b => b.GetComponentInChildren<SuperTextMesh>().text)));

Console.WriteLine("The player presses Q to turn that key off.");
// The key counts as down only during the next Step, because Input.EndFrame clears the down set;
// releasing it before any later frame keeps it from staying held.
Input.Press(KeyCode.Q);
Host.Step();
Input.Release(KeyCode.Q);
ToggleKeyButton q = Object.FindObjectsOfType<ToggleKeyButton>().First(b => b.toggleKey == KeyCode.Q);
// The stub Color has no Equals of its own, so this compares all four channels field by field.
Console.WriteLine($"Active keys: {settings.activeKeys.Count}; Q drawn {(q.button.color.Equals(settings.disabledColour) ? "disabled" : "enabled")}");

menu.SeedField.text = "rats";
Console.WriteLine("The player types the seed \"rats\" and presses start.");
menu.StartCustomGameMethod();
Host.Step(30);
Console.WriteLine($"Screen shown: {screen.gameObject.activeSelf}; game running: {master.gameRunning}");

// Nothing in the game's code calls Stress.AddStress yet; the example stands in for that caller.
int frame = 0;
string shown = null;
bool lettingGo = false;
// The cap ends the loop after 5000 frames, 100 seconds at 0.02 seconds a frame, even if the game
// is never lost.
while (master.gameRunning && frame < 5000)
{
    frame++;
    // Once three or more default keys are held together, lettingGo stays true for the rest of the
    // run, since |= never clears it.
    lettingGo |= Stress.defaultKeys.Count(Input.GetKey) >= 3;
    // Every 50th frame is once a second; stress is added only while no stress display runs and
    // before the player starts letting go.
    if (!stress.displayingStress && !lettingGo && frame % 50 == 0)
    {
        Console.WriteLine("Stress rises by 4 points.");
        stress.AddStress(4);
    }
    string prompt = stress.HoldPrompt.gameObject.activeSelf ? stress.HoldPrompt.text : "";
    // Pressing a key already held changes nothing, because Input.Press marks it down only when it
    // was not yet held.
    foreach (string key in prompt.Split(',', StringSplitOptions.RemoveEmptyEntries))
    {
        if (lettingGo)
            break;
        Console.WriteLine($"The player holds {key}.");
        Input.Press(Enum.Parse<KeyCode>(key));
    }
    // Every 200th frame, four seconds apart, the first held key in defaultKeys order is released.
    if (lettingGo && frame % 200 == 0)
    {
        KeyCode first = Stress.defaultKeys.First(Input.GetKey);
        Console.WriteLine($"The player lets go of {first}.");
        Input.Release(first);
    }
    Host.Step();
    // Rats are counted by their AddRandomRotation component among active scene objects, so the
    // prefab is never counted.
    string now = $"health {stress.HealthBar.value:F2}, orb {stress.StressOrb.value:F2}, hold {(stress.HoldPrompt.gameObject.activeSelf ? stress.HoldPrompt.text : "-")}, rats {Object.FindObjectsOfType<AddRandomRotation>().Length}";
    // A line is printed every 25 frames, half a second, and only when the summary differs from the
    // last one printed.
    if (frame % 25 == 0 && now != shown)
        Console.WriteLine($"{Time.time,5:F2}s  " + (shown = now));
}
Console.WriteLine($"{Time.time,5:F2}s  health {stress.HealthBar.value:F2}; game running: {master.gameRunning}");
