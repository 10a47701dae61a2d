/*
 * Draws the smoothed frame time and frames per second as a label in the top-left corner, and
 * survives scene loads. Update smooths the frame time and OnGUI turns it into text.
 */
using UnityEngine;using System.Collections;

public class fps : MonoBehaviour 
{   
    private float deltaTime = 0.0f;   
    public Color color;   
    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
     
    void Update()   
    {     
        // A moving average that closes a tenth of the gap each frame: an average of 0.020 s with a
        // 0.030 s frame becomes 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;   
    }   
    
    void OnGUI()   
    {     
        int w = Screen.width, h = Screen.height;     
        GUIStyle style = new GUIStyle();      
        // The label box is 2% of the screen height and the font is 4% of it, so the text overflows
        // the box downward.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);     
        style.alignment = TextAnchor.UpperLeft;     
        style.fontSize = h * 4 / 100;     
        style.normal.textColor = color;    
        
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);     
        GUI.Label(rect, text, style);
    }
}
