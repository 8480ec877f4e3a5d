/*
 * Shows the mean frame rate in the attached GUIText, refreshed every updateInterval seconds, and
 * tunes game speed and per-layer camera culling. Start seeds the countdown, or disables the
 * component when no GUIText exists, and Update averages samples until the countdown runs out.
 */
using System;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    public int drawDistanceCoins;
    public int coinsLayer;
    public int drawDistanceSmallObjs;
    public int smallObjsLayer;

    public fps()
    {
        this.updateInterval = 0.5f;
        this.drawDistanceCoins = 46;
        this.coinsLayer = 8;
        this.drawDistanceSmallObjs = 47;
        this.smallObjsLayer = 9;
    }

    public virtual void Start()
    {
        Camera.main.farClipPlane = 190f;
        if (!this.guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            base.enabled = false;
        }
        else
            this.timeleft = this.updateInterval;
    }

    public virtual void Update()
    {
        this.timeleft -= Time.deltaTime;
        // Each sample is timeScale divided by deltaTime; deltaTime 0.02 at timeScale 1 adds 50.
        this.accum = this.accum + (Time.timeScale / Time.deltaTime);
        ++this.frames;
        if (this.timeleft > 0f)
            return;
        // For example, 25 frames summing 1500 display 50.00.
        this.guiText.text = (this.accum / this.frames).ToString("f2");
        this.timeleft = this.updateInterval;
        this.accum = 0.0f;
        this.frames = 0;
    }

    public virtual void FixedUpdate()
    {
        // Each scroll step changes game speed by 0.3 of the axis value, never below 0.1, so the
        // fixed steps that read the wheel keep running.
        Time.timeScale = Mathf.Max(0.1f, Time.timeScale + Input.GetAxis("Mouse ScrollWheel") * 0.3f);
        // Unity takes one distance per layer (32 entries), and zero entries fall back to the far
        // clip plane, so only the coin and small-object layers are culled sooner.
        float[] cullDistances = new float[32];
        cullDistances[this.coinsLayer] = this.drawDistanceCoins;
        cullDistances[this.smallObjsLayer] = this.drawDistanceSmallObjs;
        Camera.main.layerCullDistances = cullDistances;
    }
}
