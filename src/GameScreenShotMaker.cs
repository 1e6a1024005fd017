/*
 * Declares inspector settings and two private fields but has no methods, so nothing in it reads or
 * acts on them.
 */
using UnityEngine;

public class GameScreenShotMaker : MonoBehaviour
{
    public string location = "C:/Screenshots";
    public KeyCode captureKey;
    public KeyCode slowmoKey;

    public float stopSlowmo;
    public float runInSlowmo;

    public Camera[] cameras;
    public RenderTexture[] rts;

    private bool waitForCapture;
    private Vector2 screenSize;
}
