/*
 * Gives a drawn line a lifetime: it starts blinking at 6 s and is destroyed at 8 s, handing one
 * line back to BallScript.drawableLines.
 */
using UnityEngine;

public class RemoveLine : MonoBehaviour {

    private LineRenderer myLine;

    private void Start() {

        myLine = GetComponent<LineRenderer>();

        Invoke("RemoveMe", 8);
        Invoke("StartBlinking", 6f);

        // The first line ever drawn ends the tutorial and restores normal time; the flag limits
        // this to once per PlayerPrefs store.
        if (!PlayerPrefs.HasKey("tutorialDone")) {
            PlayerPrefs.SetInt("tutorialDone", 1);
            FindObjectOfType<BallScript>().StopTutorial();
            Time.timeScale = 1f;
        }
    }

    private void RemoveMe() {
        BallScript.drawableLines++;
        Destroy(gameObject);
    }

    private void StartBlinking() {
        // Two 0.5 s repeats offset by 0.25 s hide and then show the line, giving about four blinks
        // before removal.
        InvokeRepeating("Blink", 0.0f, 0.5f);
        InvokeRepeating("Blink2", 0.25f, 0.5f);
    }

    private void Blink() {
        myLine.enabled = false;
    }

    private void Blink2() {
        myLine.enabled = true;
    }

}
