using UnityEngine;

/// <summary>
/// The player's health points, from full at the start of the run down to 0, shown by the HUD's
/// health bar.
/// </summary>
public class PlayerHealth : MonoSingleton<PlayerHealth>
{
	public int m_iMaxHealth = 3;
	public UIHealthBar m_HealthBar;

	private int m_iHealth = 0;

	void Start()
	{
		m_iHealth = m_iMaxHealth;
		m_HealthBar.InitHP(m_iMaxHealth);
	}

	/// <summary>
	/// Takes one health point; at 0 GameLogic stops the run and offers the second chance.
	/// </summary>
	public void Hurt()
	{
		Health--;
		if (m_iHealth == 0)
		{
			MonoSingleton<GameLogic>.Instance.OnHealthOut();
		}
	}

	public int Health
	{
		set
		{
			m_iHealth = value;
			m_HealthBar.ResetHP(m_iHealth);
		}

		get
		{
			return m_iHealth;
		}
	}
}
