/*
 * Smooths the frame time in Update and draws it each GUI pass as milliseconds and frames per
 * second in white text.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = .1f;

    void Update()
    {
        // Each frame moves the average 10% toward the newest frame time: 0.1 and a 0.02 frame give
        // 0.092.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(128, 128, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1f);
        float msec = deltaTime * 1000.0f;
        float fps = 1f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
