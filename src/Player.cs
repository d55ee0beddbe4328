using UnityEngine;

/// <summary>
/// The creature. Both attacks kill the active people within their reach and report each kill to
/// the GameManager; walking onto an active coin collects it. Both stop once the level is finished.
/// </summary>
public class Player : MonoBehaviour
{
    [Range(0, 10)] public float attack1Reach = 3f;
    [Range(0, 20)] public float attack2Reach = 10f;
    [Range(0, 5)] public float collectReach = 1.5f;
    GameManager manager;
    bool gameFinished;

    void Start ()
    {
        manager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void Update ()
    {
        if (gameFinished) return;
        foreach (GameObject coin in GameObject.FindGameObjectsWithTag("Collect"))
        {
            if (Vector3.Distance(transform.position, coin.transform.position) < collectReach)
            {
                coin.SetActive(false);
                manager.CollectCoin();
                return;
            }
        }
    }

    public void Attack1()
    {
        Attack(attack1Reach);
    }

    public void Attack2()
    {
        Attack(attack2Reach);
    }

    void Attack(float reach)
    {
        if (gameFinished) return;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            if (Vector3.Distance(transform.position, enemy.transform.position) < reach)
            {
                enemy.SetActive(false);
                manager.KilledEnemy(enemy.transform.position);
            }
        }
    }

    public void GameFinished(bool win)
    {
        gameFinished = true;
    }
}
