/*
 * Cycles obj1's Image through random colours from a four-entry palette. Color.Lerp clamps t, so
 * starting t at -3 holds color1 for three durations before blending: with duration 3, the colour
 * stays steady for 9 seconds, then fades to color2 over 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class background_color_change : MonoBehaviour
{

    public Color color1;
    public Color color2;
    public GameObject obj1;

    Color[] BG_Color = {new Color32(46,204,113,255),new Color32(142,68,173,255),new Color32(231,76,60,255),new Color32(52,152,219,255) };

    public float duration = 3f;
    float t = -3f;

    // Use this for initialization
    void Start()
    {
        color1 = BG_Color[Random.Range(0, BG_Color.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime / duration;
        obj1.GetComponent<Image>().color = Color.Lerp(color1, color2, t);
        if (t > 1)
        {
            t = -3;
            color1 = color2;
            color2 = BG_Color[Random.Range(0, BG_Color.Length)];
            Debug.Log("hello" + color2);
        }
    }
}
