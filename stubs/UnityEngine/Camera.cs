// Stands in for Unity's Camera and GUIText (no rendering).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float[] m_layerCullDistances = new float[32];
		public float farClipPlane = 1000f;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public float[] layerCullDistances
		{
			get { return (float[])m_layerCullDistances.Clone(); }
			set
			{
				if (value == null || value.Length != 32)
				{
					Debug.LogError("Array needs to contain exactly 32 floats for layerCullDistances.");
					return;
				}
				m_layerCullDistances = (float[])value.Clone();
			}
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
