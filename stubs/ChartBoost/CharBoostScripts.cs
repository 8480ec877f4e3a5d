// Stands in for the ChartBoost plug-in's start-up script: placed in a scene, it marks ChartBoost initialized.
using UnityEngine;

public class CharBoostScripts : MonoBehaviour
{
	public static bool m_initialized;

	void Awake()
	{
		Debug.Log("ChartBoost initialized");
		m_initialized = true;
	}
}
