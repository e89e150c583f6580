using System.Collections;
using UnityEngine;

/// <summary>
/// Starts and ends a game: hands the custom game's settings to Stress, has it check the held keys
/// every frame, and waits for the player to take hold of each new stress key.
/// </summary>
public class NewGameMaster : MonoBehaviour
{
    public float menuWipeDuration = 0.5f;
    public AnimationCurve menuWipeCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public int maxPeople;
    public int minVisits;
    [HideInInspector] public bool gameRunning = false;

    private Stress stress;
    private KeyCode newStressKey = KeyCode.None;

    void Awake()
    {
        stress = FindObjectOfType<Stress>();
    }

    public void StartCustomGame(int _seed, float _health, float _stress, int _maxPeople, int _minVisits, KeyCode[] _keys)
    {
        Random.InitState(_seed);

        // Health is the seconds that one released key takes to empty the bar.
        stress.Reset(_keys, _stress, _health);
        maxPeople = _maxPeople;
        minVisits = _minVisits;

        stress.canAddStressKey = true;
        gameRunning = true;
    }

    void Update()
    {
        if (gameRunning)
        {
            // The key being introduced does not hurt until the player has taken hold of it.
            stress.CheckStressKeys(newStressKey);
        }
    }

    public IEnumerator AddStressKeySequence(KeyCode _key)
    {
        newStressKey = _key;
        yield return new WaitUntil(() => Input.GetKey(_key));
        newStressKey = KeyCode.None;
    }

    public void LoseGame()
    {
        gameRunning = false;
        stress.canAddStressKey = false;
        Debug.Log("Game lost");
    }
}
