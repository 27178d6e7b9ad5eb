using UnityEngine;

// Attach this script to a GameObject to display the FPS.
public class FPSDisplay : MonoBehaviour
{
    private float deltaTime = 0.0f;

    void Start()
    {
        // Asks for at most 60 frames per second.
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// A moving average with weight 0.1, using unscaled time so it keeps updating while timeScale
    /// is 0.
    /// </summary>
    void Update()
    {
        //Smoothing - averaging to reduce spikes in FPS
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Text height is 2% of screen height in integer math. For example, 1920 gives 38 px.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
