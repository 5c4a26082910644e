/*
 * On start, builds a default Play Games configuration, activates it as the Social backend, then
 * signs in the local user and logs once the attempt finishes, whatever the result.
 */
using UnityEngine;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GPServices : MonoBehaviour {

    void Start ()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Auth complete");
        });
    }
}
