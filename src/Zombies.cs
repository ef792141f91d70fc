using UnityEngine;

/// <summary>
/// Fire and Pistol lower health. At zero the zombie dies and counts for the player; alive it walks
/// to the player and bites within reach.
/// </summary>
public class Zombies : MonoBehaviour
{
    public float health = 100f;
    public int points = 10;
    public float speed = 1.5f;
    public float reach = 1.5f;
    public float biteDamage = 10f;
    public float biteRate = 1f;
    float biteTimer;

    void Update()
    {
        if (health <= 0)
        {
            Player.bodyCount += 1;
            Player.score += points;
            Destroy(gameObject);
            return;
        }
        // Walks on its own level toward the player.
        Vector3 player = Player.Instance.transform.position;
        Vector3 target = new Vector3(player.x, transform.position.y, player.z);
        if (Vector3.Distance(transform.position, target) > reach)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            biteTimer = 0;
            return;
        }
        biteTimer += Time.deltaTime;
        if (biteTimer >= biteRate && Player.health > 0)
        {
            Player.health -= biteDamage;
            biteTimer = 0;
        }
    }
}
