/*
 * Shows frame time and frames per second in the top-left corner, based on a smoothed frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    // Update is called once per frame
    void Update()
    {
        // Moves the average a tenth of the way toward the latest frame time; an average of 0.02
        // and a new frame of 0.03 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime)  * 0.1f;
        
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // The label height and font size are both 2% of screen height, so 1080 pixels gives 21.
        Rect rect = new Rect(0,0,w , h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
