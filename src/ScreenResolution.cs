/*
 * Stores the canvas reference resolution as this instance's width and height and exposes them
 * through static getters. The getters read the instance assigned in Start, so they need a Start to
 * have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenResolution : MonoBehaviour
{
    private float m_width;
    private float m_height;

    private static ScreenResolution s_instance = null;

    public static float getWidth()
    {
        return s_instance.m_width;
    }

    public static float getHeight()
    {
        return s_instance.m_height;
    }

    void Start()
    {
        s_instance = this;

        var parentCanvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        var diffWidth = parentCanvasScaler.referenceResolution.x - Screen.width;
        var diffHeight = parentCanvasScaler.referenceResolution.y - Screen.height;

        // Screen.width cancels out, leaving the reference width: with Screen.width 1080 and a
        // reference of 750, diffWidth is -330 and the result is 750.
        this.m_width = Screen.width + diffWidth;
        this.m_height = Screen.height + diffHeight;
    }
}
