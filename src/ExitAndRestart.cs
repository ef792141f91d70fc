/*
 * Restarts or quits the game: Restart reloads scene index 1, resets the static player and weapon
 * state, removes tagged zombies, and sets the WaveSpawner on this object back to its first wave in
 * counting state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitAndRestart : MonoBehaviour
{

    WaveSpawner waveSpawn;

    public void Awake()
    {
        waveSpawn = GetComponent<WaveSpawner>();
    }

    public void Restart()
    {
        SceneManager.LoadScene(1);
        // Static fields outlive a scene load, so they are reset by hand here.
        Player.health = Player.maxHealth;
        Player.score = 0;
        GameObject[] allZomb = GameObject.FindGameObjectsWithTag("Zombies");
        for (int i = 0; i < allZomb.Length; i++)
        {
            Destroy(allZomb[i]);
        }
        Player.Instance.deathCam.enabled = false;
        Player.Instance.firstPerson.enabled = true;
        Fire.ammo = Fire.maxAmmo;
        Fire.mags = Fire.maxMags;
        waveSpawn.wave = waveSpawn.waves[0];
        waveSpawn.state = WaveSpawner.SPAWN_STATE.COUNTING;
        Player.score = 0;
        Player.bodyCount = 0;
        Player.headShots = 0;
        Player.Instance.scoreText.text = Player.score.ToString();
    }

    public void Exit()
    {
        Application.Quit();
    }


}
