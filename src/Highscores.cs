/*
 * Sends the score as an HTTP GET to webURL/add/<escaped username>/<score> from a coroutine,
 * logging success or the error text. The static instance is whichever Highscores ran Awake last,
 * so AddNewHighscore needs one to have awoken first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends a new best to the online leaderboard, whose address the scene sets.
/// </summary>
public class Highscores : MonoBehaviour {

    [SerializeField] private string webURL = "";

    private static Highscores instance;

    private void Awake() {
        instance = this;
    }

    public static void AddNewHighscore(string username, int score) {
        instance.StartCoroutine(instance.UploadNewHighscore(username, score));
    }

    private IEnumerator UploadNewHighscore(string username, int score) {
        UnityWebRequest www = UnityWebRequest.Get(webURL + "/add/" + UnityWebRequest.EscapeURL(username) + "/" + score);
        yield return www.SendWebRequest();

        if (string.IsNullOrEmpty(www.error)) {
            Debug.Log("Upload successful");
        } else {
            Debug.Log("Error uploading: " + www.error);
        }
    }
}
