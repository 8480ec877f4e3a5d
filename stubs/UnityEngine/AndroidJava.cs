// Stands in for Unity's AndroidJavaClass and AndroidJavaObject: a stand-in device whose display metrics come from Engine.DisplayMetrics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject
	{
		readonly string m_strClass;
		readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();

		/// <summary>
		/// args are ignored and no Java object exists; Unity creates one through JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			m_strClass = className;
		}

		public T Get<T>(string fieldName)
		{
			object v;
			if (!m_fields.TryGetValue(fieldName, out v))
				throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + m_strClass);
			return (T)v;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			if (m_strClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + m_strClass);
		}

		object Invoke(string methodName, object[] args)
		{
			// Only the display-metrics chain is answered; other calls throw, where Unity would run
			// the Java method.
			switch (m_strClass + "." + methodName)
			{
				case "android.app.Activity.getWindowManager":
					return new AndroidJavaObject("android.view.WindowManager");
				case "android.view.WindowManager.getDefaultDisplay":
					return new AndroidJavaObject("android.view.Display");
				case "android.view.Display.getMetrics":
					foreach (FieldInfo f in typeof(Engine.Metrics).GetFields())
						((AndroidJavaObject)args[0]).m_fields[f.Name] = f.GetValue(Engine.DisplayMetrics);
					return null;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + m_strClass);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
