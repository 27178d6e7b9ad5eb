/*
 * Loads scenes from UI buttons. Each public entry plays the select sound, sets Time.timeScale back
 * to 1 and starts a coroutine by its name string. That coroutine waits 0.1 s, clears
 * GameController.paused and loads a scene. The time scale is restored first because WaitForSeconds
 * counts scaled time, so at scale 0 the wait would never finish. The reload path uses the scene
 * name captured in Start.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Set once in Start and read only by ReloadDelayed, so a reload returns to the scene this
    /// component started in.
    /// </summary>
    string sceneName;

    private void Start() {

        sceneName = SceneManager.GetActiveScene().name;
    }

    public void Haupt() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        Time.timeScale = 1f;
        // The string must match the coroutine's method name exactly, or nothing starts.
        StartCoroutine("OpenHauptDelayed");
    }

    public IEnumerator OpenHauptDelayed() {
        yield return new WaitForSeconds(0.1f);

        GameController.paused = false;
        SceneManager.LoadScene("Mainmenu");
    }

    public void Level() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        Time.timeScale = 1f;
        StartCoroutine("NormalDelayed");
    }

    public IEnumerator NormalDelayed() {
        yield return new WaitForSeconds(0.1f);

        GameController.paused = false;
        SceneManager.LoadScene("LevelNormal");
    }

    public void LevelHard() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        Time.timeScale = 1f;
        StartCoroutine("HardDelayed");
    }

    public IEnumerator HardDelayed() {
        yield return new WaitForSeconds(0.1f);

        GameController.paused = false;
        SceneManager.LoadScene("LevelHard");
    }

    public void LevelEasy() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        Time.timeScale = 1f;
        StartCoroutine("EasyDelayed");
    }

    public IEnumerator EasyDelayed() {
        yield return new WaitForSeconds(0.1f);

        GameController.paused = false;
        SceneManager.LoadScene("LevelEasy");
    }

    public void ReloadCurrentLevel() {

        MasterAudio.PlaySoundAndForget("ui_select_4");

        Time.timeScale = 1f;
        StartCoroutine("ReloadDelayed");
    }

    public IEnumerator ReloadDelayed() {
        yield return new WaitForSeconds(0.1f);

        GameController.paused = false;
        SceneManager.LoadScene(sceneName);
    }
}
