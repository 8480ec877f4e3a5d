/*
 * Outside the editor, reads the Android default display's metrics once at start through Unity's
 * Java bridge. It then writes them as labelled lines into the GUIText on this object.
 */
using System;
using UnityEngine;

[Serializable]
public class AndroidDisplayInfo : MonoBehaviour
{
    public virtual void Start()
    {
        // In the editor nothing is queried, and the label keeps whatever text it already had.
        if (!Application.isEditor)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics");
            AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
            AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
            // getMetrics fills the passed DisplayMetrics object in place, so the field reads below
            // only hold device values after this call.
            display.Call("getMetrics", metrics);
            float density = metrics.Get<float>("density");
            int densityDpi = metrics.Get<int>("densityDpi");
            int heightPixels = metrics.Get<int>("heightPixels");
            int widthPixels = metrics.Get<int>("widthPixels");
            float scaledDensity = metrics.Get<float>("scaledDensity");
            float xdpi = metrics.Get<float>("xdpi");
            float ydpi = metrics.Get<float>("ydpi");
            // Each value follows its own newline, giving one labelled metric per line.
            this.guiText.text = "android.util.DisplayMetrics" + "\nDensity: " + density + "\nDensityDPI: " + densityDpi + "\nHeightPixels: " + heightPixels + "\nWidthPixels: " + widthPixels + "\nScaledDensity: " + scaledDensity + "\nXDPI: " + xdpi + "\nYDPI: " + ydpi + "\n.";
        }
    }
}
