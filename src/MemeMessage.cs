/*
 * Holds one text label at a random on-screen spot that fits its measured size; Draw paints it and
 * NeedToRemove counts its lifetime.
 */
using UnityEngine;

public class MemeMessage  {

    private string message;
    private Color color;
    private Rect position;
    private GUIStyle customStyle;
    private float elapsedTime;
    public MemeMessage(string message,Color color, GUIStyle customStyle)
    {
        this.message = message;
        this.color = color;
        this.customStyle = customStyle;


        Vector2 size = customStyle.CalcSize(new GUIContent(message));

        var x = Random.Range(0,Screen.width - size.x);
        var y = Random.Range(0,Screen.height - size.y);

        position = new Rect(x,y,size.x,size.y);
    }

    public void Draw()
    {
        // GUI.color is global, so later GUI calls also draw in this color until it is reset.
        GUI.color = color;
        GUI.Label(position, message, customStyle);
    }

    public bool NeedToRemove()
    {
        // Adds fixedDeltaTime on each call, so at 0.02 about 50 calls pass before it returns true.
        elapsedTime += Time.fixedDeltaTime;
        if (elapsedTime >= 1)
        {
            return true;
        }
        return false;
    }
}
