/*
 * Cycles the public color through every hue, starting from red and advancing the hue by speed each
 * FixedUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HSBColorRainbowAnimation : MonoBehaviour  {

    DogeRun.HSBColor hsbColorSpeed;
    public Color color;
    public float speed = 0.007f;
    
    // Use this for initialization
	void Start () {
        hsbColorSpeed = DogeRun.HSBColor.FromColor(Color.red);
        color = Color.red;
    }

    void FixedUpdate()
    {
        hsbColorSpeed.h += speed;
        // Resets to exactly 0 rather than carrying the overshoot: from 0 at a speed of 0.007,
        // about 143 steps reach 1.
        hsbColorSpeed.h = hsbColorSpeed.h >= 1.0f ? 0 : hsbColorSpeed.h;
        color = hsbColorSpeed.ToColor();

    }
}
