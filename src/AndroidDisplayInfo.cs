using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AndroidDisplayInfo : MonoBehaviour
{
    public virtual void Start()
    {
        // Java calls only work on a device, so in the editor the text is left as it is.
        if (!Application.isEditor)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics");
            AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics", new object[0]);
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager", new object[0]);
            AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay", new object[0]);
            // getMetrics fills the passed DisplayMetrics object in place; its fields are only read
            // after this call.
            display.Call("getMetrics", new object[1] { metrics });
            float density = metrics.Get<float>("density");
            int densityDpi = metrics.Get<int>("densityDpi");
            int heightPixels = metrics.Get<int>("heightPixels");
            int widthPixels = metrics.Get<int>("widthPixels");
            float scaledDensity = metrics.Get<float>("scaledDensity");
            float xdpi = metrics.Get<float>("xdpi");
            float ydpi = metrics.Get<float>("ydpi");
            // Builds one line per metric under a header, ending with a line holding a single dot;
            // this needs a GUIText on the same object.
            this.guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("android.util.DisplayMetrics", "\nDensity: "), (object) density), "\nDensityDPI: "), (object) densityDpi), "\nHeightPixels: "), (object) heightPixels), "\nWidthPixels: "), (object) widthPixels), "\nScaledDensity: "), (object) scaledDensity), "\nXDPI: "), (object) xdpi), "\nYDPI: "), (object) ydpi), "\n.");
        }
    }
}
