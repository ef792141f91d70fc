using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Activates Play Games and signs the local player in, so Player's achievement checks can report.
/// </summary>
public class GooglePlayServiceManager : MonoBehaviour
{
    void Start()
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            Debug.Log(success ? "SUCCESS: SIGNED IN" : "SIGN IN FAILED");
        });
    }
}
