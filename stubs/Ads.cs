// Stand-in for the ad network: showing an ad only prints that one is shown.
using UnityEngine;

public class Ads : MonoBehaviour
{
    public void Show() => System.Console.WriteLine("ad: shown");
}
