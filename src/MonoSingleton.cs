using UnityEngine;

/// <summary>
/// Base of the scene singletons: Instance is the T that woke, else the active T of the scene, else null.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance = null;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(T)) as T;
			}
			return m_Instance;
		}
	}

	protected virtual void Awake()
	{
		m_Instance = (T)this;
	}
}
