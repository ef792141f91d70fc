using UnityEngine;

/// <summary>
/// Counts down, spawns the wave's zombies at the spawn points, waits until none is left, then
/// moves to the next wave and counts again. ExitAndRestart expects it on its own GameObject.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
    public enum SPAWN_STATE { SPAWNING, WAITING, COUNTING };

    [System.Serializable]
    public class Wave
    {
        public string name;
        public int count;
        public float rate;
    }

    public Wave[] waves;
    public Wave wave;
    public SPAWN_STATE state = SPAWN_STATE.COUNTING;
    public GameObject zombie;
    public Transform[] spawnPoints;
    public float timeBetweenWaves = 5f;
    public float waveCountdown;
    int spawned;
    float spawnTimer;

    void Start()
    {
        wave = waves[0];
        waveCountdown = timeBetweenWaves;
    }

    void Update()
    {
        if (state == SPAWN_STATE.WAITING)
        {
            if (GameObject.FindGameObjectWithTag("Zombies") != null)
            {
                return;
            }
            // After the last wave the waves start over.
            wave = waves[(System.Array.IndexOf(waves, wave) + 1) % waves.Length];
            state = SPAWN_STATE.COUNTING;
            waveCountdown = timeBetweenWaves;
        }
        if (state == SPAWN_STATE.COUNTING)
        {
            waveCountdown -= Time.deltaTime;
            if (waveCountdown > 0)
            {
                return;
            }
            state = SPAWN_STATE.SPAWNING;
            spawned = 0;
            spawnTimer = 0;
        }
        spawnTimer -= Time.deltaTime;
        if (spawnTimer <= 0)
        {
            Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
            Instantiate(zombie, point.position, point.rotation);
            spawned++;
            spawnTimer = 1f / wave.rate;
            if (spawned >= wave.count)
            {
                state = SPAWN_STATE.WAITING;
            }
        }
    }
}
