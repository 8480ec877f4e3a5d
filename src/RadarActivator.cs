using UnityEngine;

/// <summary>
/// The radar that warns of what comes: its panel, the radar itself and its alert text.
/// </summary>
public class RadarActivator : MonoSingleton<RadarActivator>
{
	public bool isRadarActive = false;
	public GameObject _AlertTextObj;
	public GameObject m_RadarPanel;
	public GameObject m_Radar;

	public void HideRadarPanel()
	{
		m_RadarPanel.SetActive(false);
	}

	public void UnHideRadarPanel()
	{
		m_RadarPanel.SetActive(true);
	}

	public void HideRadar()
	{
		m_Radar.SetActive(false);
	}

	public void UnHideRadar()
	{
		m_Radar.SetActive(true);
	}
}
