using UnityEngine;

/// <summary>
/// The runner: its state and the running, free fall and zip line sounds of the "Player" sound book.
/// </summary>
public class Player : MonoSingleton<Player>
{
	/// <summary>
	/// The state the player is in, by name ("Run", "Freefall", "FreeFall_Damage", "FreeFall_Dead", "ZipLine").
	/// </summary>
	public class PlayerStates
	{
		private string m_strState = string.Empty;

		public bool IsInState(string strState)
		{
			return m_strState == strState;
		}

		public void SetState(string strState)
		{
			m_strState = strState;
		}
	}

	public float m_fRunSpeed = 10.0f;
	public PlayerStates m_playerStates = new PlayerStates();

	public bool CanDoActions
	{
		get
		{
			return m_playerStates.IsInState("Run");
		}
	}

	void Start()
	{
		ChangeState("Run");
	}

	/// <summary>
	/// Stops the sound of the state left and starts the one of the state entered.
	/// </summary>
	public void ChangeState(string strState)
	{
		if (m_playerStates.IsInState("Run"))
			StopFootStepAudio();
		if (IsFreeFall())
			StopFreeFallAudio();
		if (m_playerStates.IsInState("ZipLine"))
			StopZipLineAudio();

		m_playerStates.SetState(strState);

		if (m_playerStates.IsInState("Run"))
			PlayFootStepAudio();
		if (IsFreeFall())
			PlayFreeFallAudio();
		if (m_playerStates.IsInState("ZipLine"))
			PlayZipLineAudio();
	}

	private bool IsFreeFall()
	{
		return m_playerStates.IsInState("Freefall") || m_playerStates.IsInState("FreeFall_Damage") || m_playerStates.IsInState("FreeFall_Dead");
	}

	public void PlayFootStepAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayFootStep);
	}

	public void StopFootStepAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopFootStep);
	}

	public void PlayFreeFallAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayFreeFall);
	}

	public void StopFreeFallAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopFreeFall);
	}

	public void PlayZipLineAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerPlayZipLine);
	}

	public void StopZipLineAudio()
	{
		ExecuteRecipe(Recipe.ERecipeName.ePlayerStopZipLine);
	}

	private void ExecuteRecipe(Recipe.ERecipeName eRecipe)
	{
		CookeryLibrary.Instance.GetBook("Player").ExecuteRecipe(eRecipe);
	}
}
