using UnityEngine;

/// <summary>
/// Start spots of the creature in the Apocal, Forest and Cave scenes, and the scene's coins, which
/// are inactive until EnableCoins turns the first ones on.
/// </summary>
public class GamePositions : MonoBehaviour
{
    public Transform[] apocalSpots;
    public Transform[] forestSpots;
    public Transform[] caveSpots;
    public GameObject[] coins;

    public Vector3 ApocalPos(int i)
    {
        return apocalSpots[i].position;
    }

    public float ApocalDir(int i)
    {
        return apocalSpots[i].eulerAngles.y;
    }

    public Vector3 ForestPos(int i)
    {
        return forestSpots[i].position;
    }

    public float ForestDir(int i)
    {
        return forestSpots[i].eulerAngles.y;
    }

    public Vector3 CavePos(int i)
    {
        return caveSpots[i].position;
    }

    public float CaveDir(int i)
    {
        return caveSpots[i].eulerAngles.y;
    }

    public void EnableCoins(int count)
    {
        for (int i = 0; i < count; i++)
        {
            coins[i].SetActive(true);
        }
    }
}
