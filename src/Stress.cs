/*
 * Tracks the player's health and stress during play. AddStress scales incoming points and starts
 * DisplayStress, which animates the stress orb toward StressPoints/DamageMax. Each time the orb
 * fills, it waits for canAddStressKey, shakes the camera and moves a random key from UnusedKeys
 * into Injuries, or deals 2 damage once no keys remain. CheckStressKeys drains health while any
 * Injuries key is released, and TakeDamage calls gameMaster.LoseGame once Damage reaches
 * DamageMax. Reset must run first, because it creates both key collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stress : MonoBehaviour {
    public NewGameMaster gameMaster;
    public Slider HealthBar;
    public Slider StressOrb;
    public SuperTextMesh HoldText;
    public SuperTextMesh HoldPrompt;
    public UnityEngine.Object rat;
    public Transform ratSpawn;
    /// <summary>
    /// Stress total in points; DamageMax points fill the orb, and anything beyond a full orb is
    /// carried over after each new key.
    /// </summary>
    int StressPoints;
    /// <summary>
    /// Accumulated damage from 0 up to DamageMax; the health bar shows 1 - Damage/DamageMax.
    /// </summary>
    float Damage;


    public delegate void HealthLossAction(float currentHealth);
    /// <summary>
    /// Static, so subscribers hear from every Stress instance; the argument is Damage/DamageMax
    /// before this call's damage is applied.
    /// </summary>
    public static event HealthLossAction OnHealthLost;

    public delegate void StressKeyAction(int keyCount);
    public static event StressKeyAction OnStressKeyAdded;

    /// <summary>
    /// Keys not yet used as stress keys; Reset fills it, and each filled orb removes one at random.
    /// </summary>
    private List<KeyCode> UnusedKeys;
    /// <summary>
    /// Letters A to Z; Start resets with these, so a fresh component draws from all 26.
    /// </summary>
    public static KeyCode[] defaultKeys = new KeyCode[] { KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H, KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.M, KeyCode.N, KeyCode.O, KeyCode.P, KeyCode.Q, KeyCode.R, KeyCode.S, KeyCode.T, KeyCode.U, KeyCode.V, KeyCode.W, KeyCode.X, KeyCode.Y, KeyCode.Z };
    /// <summary>
    /// Keys the player must keep held; it grows by one for each filled orb.
    /// </summary>
    private HashSet<KeyCode> Injuries;

    private CameraShake shake;

    private const int StressMax = 10;
    private const float DamageMax = 10f;
    private const float DefaultSecondsItTakesToLose = 3.0f;
    private const float UIUpdateLength = 0.5f;

    /// <summary>
    /// Gates DisplayStress: a full orb waits, re-checked every frame, until this becomes true.
    /// </summary>
    [HideInInspector] public bool canAddStressKey = false;
    [HideInInspector] public bool displayingStress = false;

    private float StressMultiplier;
    private float SecondsItTakesToLose;

    public void Awake()
    {
        // Replaces any inspector-assigned gameMaster with the first NewGameMaster in the scene;
        // Camera.main must carry a CameraShake, or AddStress throws when it shakes.
        gameMaster = FindObjectOfType<NewGameMaster>();
        shake = Camera.main.GetComponent<CameraShake>();
    }

    // Use this for initialization
    public void Start () {
        Reset(defaultKeys);
    }


    /// <summary>
    /// Returns true if all stress keys are still being held
    /// </summary>
    /// <param name="ignoreKey"></param>
    /// <returns>IsOkay</returns>
    public bool CheckStressKeys(KeyCode ignoreKey = KeyCode.None)
    {
        // Every released key fails the check and joins the prompt, ignoreKey included; ignoreKey
        // only skips the damage.
        bool isOkay = true;
        string keyString = string.Empty;
        foreach (KeyCode k in Injuries)
        {
            if (!Input.GetKey(k))
            {
                isOkay = false;
                keyString += "," + k.ToString();

                // Each released key deals deltaTime*DamageMax/SecondsItTakesToLose per call. If
                // this runs once per frame, then with the default 3 s, one released key empties
                // health in 3 s and two released keys in 1.5 s. After a losing hit the loop stops,
                // so later keys are left out of the prompt.
                if (k != ignoreKey)
                {
                    // Only call if were losing health
                    if (OnHealthLost != null)
                    {
                        OnHealthLost(Damage / DamageMax);
                    }

                    // Update bar
                    if(TakeDamage((Time.deltaTime * DamageMax / SecondsItTakesToLose)))
                        break;
                }
            }
        }

        if (!string.IsNullOrEmpty(keyString))
        {
            HoldText.gameObject.SetActive(true);
            HoldPrompt.gameObject.SetActive(true);
            
            // keyString is built as ",A,B", so Substring(1) drops the leading comma and shows
            // "A,B".
            HoldPrompt.Text = keyString.Substring(1);
        }
        else
        {
            HideStressKeys();
        }

        return isOkay;
    }

    public int StressKeyCount()
    {
        return Injuries.Count;
    }

    public void HideStressKeys()
    {
        HoldText.gameObject.SetActive(false);
        HoldPrompt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts a round: _secondsToLose sets how long one released key takes to drain full health,
    /// and _stressMultiplier scales every later AddStress.
    /// </summary>
    public void Reset(KeyCode[] keyList, float _stressMultiplier = 1, float _secondsToLose = DefaultSecondsItTakesToLose)
    {
        StressMultiplier = _stressMultiplier;
        SecondsItTakesToLose = _secondsToLose;

        // The list copies keyList, so drawing keys never changes the caller's array, such as
        // defaultKeys.
        UnusedKeys = new List<KeyCode>(keyList);
        Injuries = new HashSet<KeyCode>();

        Damage = 0.0f;
        HealthBar.value = 1.0f;

        StressPoints = 0;
        StressOrb.value = 0;

        HoldText.gameObject.SetActive(false);
        HoldPrompt.gameObject.SetActive(false);

        canAddStressKey = false;
        displayingStress = false;
    }

    public bool TakeDamage(float _damage)
    {
        Damage += _damage;

        // The bar falls linearly, e.g. Damage 2.5 shows 0.75.
        HealthBar.value = (1.0f - Damage / DamageMax);

        // Returns true on a loss so callers can stop dealing damage in the same pass; any further
        // call at or past DamageMax calls LoseGame again.
        if (Damage >= DamageMax)
        {
            // Lose the game
            gameMaster.LoseGame();

            // Break out of button press frenzy
            return true;
        }
        return false;
    }

    public void AddStress(int _points)
    {
        shake.StartShake(new CameraShake.Properties(0f, UIUpdateLength, 50, 1f / 4f,
            0.136f, 0.253f, 0));

        // Truncates toward zero, e.g. 3 points at multiplier 1.5 add 4, not 4.5; each call starts
        // another DisplayStress coroutine.
        StressPoints += (int)(_points * StressMultiplier);

        StartCoroutine(DisplayStress());
    }

    public IEnumerator DisplayStress()
    {
        displayingStress = true;

        while(true)
        {
            // StressPoints is an int but DamageMax is a float, so the division is in floats. For
            // example, 4 points give a target of 0.4, and at 0.5 per second the orb reaches it in
            // 0.8 s. With 13 points the target is 1.3: the orb fills, a key is added, 10 points
            // are removed, and the orb climbs again from 0 to 0.3.
            if (StressOrb.value < StressPoints / DamageMax)
            {
                // Update from bad to worse health
                StressOrb.value += UIUpdateLength * Time.deltaTime;

                // A full orb is not done: it overflows below.
                if (StressOrb.value >= StressPoints / DamageMax && StressOrb.value < 1.0f)
                {
                    // We'are done!
                    StressOrb.value = StressPoints / DamageMax;
                    displayingStress = false;
                    yield break;
                }


                // Max out at 1
                if (StressOrb.value >= 1.0f)
                {
                    // Add stress, and start over
                    yield return new WaitUntil(CanAddStressKey);

                    // Shake it, baby
                    shake.StartShake(new CameraShake.Properties(0f, 1f, 50, 1f / 4f,
                        0.136f, 0.253f, 0));

                    // Three rats spawn at ratSpawn, and each is destroyed after DamageMax (10)
                    // seconds.
                    for (int i = 0; i < 3; i++)
                    {
                        GameObject baddie = Instantiate(rat, ratSpawn.position, ratSpawn.rotation) as GameObject;
                        Destroy(baddie, DamageMax);
                    }

                    // Did we lose?
                    if (UnusedKeys.Count <= 0)
                    {
                        // With every key used, each further full orb costs 2 of the 10 damage
                        // points instead of a key, and a loss ends the coroutine.
                        if (TakeDamage(2))
                            break;
                    }
                    else
                    {
                        // Get another stress key
                        int index = UnityEngine.Random.Range(0, UnusedKeys.Count);
                        // Random.Range with int arguments excludes the upper bound, so index is
                        // always a valid position in UnusedKeys.
                        KeyCode stressKey = UnusedKeys[index];
                        Injuries.Add(stressKey);
                        UnusedKeys.RemoveAt(index);

                        if(OnStressKeyAdded != null)
                        {
                            OnStressKeyAdded(Injuries.Count);
                        }

                        // Start over!
                        yield return StartCoroutine(gameMaster.AddStressKeySequence(stressKey));
                    }

                    // Lose all the stress
                    StressOrb.value = 0;

                    // But carry the leftovers
                    StressPoints -= StressMax;
                }
                else
                {
                    // The orb is between its target and full, so it waits a frame and keeps
                    // filling.
                    yield return null;
                }
                
            }
            else if(StressOrb.value > StressPoints / DamageMax)
            {
                // Update from bad to worse health
                StressOrb.value += UIUpdateLength * Time.deltaTime;

                // Max out at 1
                if (StressOrb.value >= 1.0f)
                {
                    // Reached when the orb sits above its target. It keeps rising to full instead
                    // of falling, then adds a key and restarts from 0. Unlike the branch above, it
                    // spawns no rats, raises no OnStressKeyAdded and leaves StressPoints
                    // unchanged.
                    yield return new WaitUntil(CanAddStressKey);

                    // Shake it, baby
                    shake.StartShake(new CameraShake.Properties(0f, 1f, 50, 1f / 4f,
                       0.136f, 0.253f, 0));

                    // Did we lose?
                    if (UnusedKeys.Count <= 0)
                    {
                        if (TakeDamage(2))
                            break;
                    }
                    else
                    {
                        // Get another stress key
                        int index = UnityEngine.Random.Range(0, UnusedKeys.Count);
                        KeyCode stressKey = UnusedKeys[index];
                        Injuries.Add(stressKey);
                        UnusedKeys.RemoveAt(index);

                        // Start over!
                        yield return StartCoroutine(gameMaster.AddStressKeySequence(stressKey));
                    }

                    // Lose all the stress
                    StressOrb.value = 0;
                }

                yield return null;
            }
            else
            {
                // The orb equals its target exactly, e.g. after exactly 10 points fill it and it
                // is reset to 0 with 0 points left.
                displayingStress = false;
                yield break;
            }

        }
        // Reached only through a break after a losing TakeDamage.
        displayingStress = false;
    }

    /// <summary>
    /// Wraps the field as a Func&lt;bool&gt; for WaitUntil, which re-reads it every frame.
    /// </summary>
    private bool CanAddStressKey()
    {
        if (canAddStressKey)
            return true;
        else
            return false;
    }
}
