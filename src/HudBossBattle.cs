using UnityEngine;
using System.Collections;

/// <summary>
/// The boss battle HUD; the fill buttons follow its sequence type. Attack and defence take turns, each
/// until the round button's fill is full: the cutlasses tapped in order hurt the boss, a right swipe on
/// the slider's handle blocks, and a defence not blocked hurts the player.
/// </summary>
public class HudBossBattle : MonoBehaviour
{
	public enum ESequenceType
	{
		eAttacking,
		eDefense,
	};

	public int m_iBossHealth = 3;
	public UIHealthBar m_BossHealthBar;
	public SRC_FillRoundButton m_RoundButton;
	public SRC_FillSwipeButton m_SwipeButton;
	public UICutlassElement[] m_Cutlasses;

	private int m_iBossHP = 0;
	private ESequenceType m_eSequence = ESequenceType.eAttacking;
	private int m_iNextCutlass = 0;
	private bool m_bBlocked = false;

	/// <summary>
	/// The run has stopped at the End piece: the battle shows, with the boss's health bar full.
	/// </summary>
	public void StartBattle()
	{
		m_iBossHP = m_iBossHealth;
		m_eSequence = ESequenceType.eAttacking;
		NGUITools.SetActive(gameObject, true);
		m_BossHealthBar.InitHP(m_iBossHP);
		if (MonoSingleton<TutorialBossBattle>.Instance.ShowTutorial)
		{
			MonoSingleton<TutorialBossBattle>.Instance.PlayMsg(MonoSingleton<TutorialBossBattle>.Instance.FightMsg);
		}
		if (MonoSingleton<TutorialTryAgain>.Instance.BossBattleDeath)
		{
			MonoSingleton<TutorialTryAgain>.Instance.Activate();
		}
	}

	/// <summary>
	/// Hidden by the pause, the battle stops; shown again, it goes on with the sequence it was in.
	/// </summary>
	void OnEnable()
	{
		FingerGestures.OnGestureEvent += OnGesture;
		if (m_iBossHP > 0)
		{
			StartCoroutine(Battle());
		}
	}

	void OnDisable()
	{
		FingerGestures.OnGestureEvent -= OnGesture;
	}

	private IEnumerator Battle()
	{
		// Shown again after a pause, it waits a frame for the tutorials that the resume shows after it.
		yield return null;
		while (true)
		{
			StartSequence();
			UIFilledSprite fill = m_eSequence == ESequenceType.eAttacking ? m_RoundButton.attackCircle : m_RoundButton.defendCircle;
			while (fill.fillAmount < 1.0f)
			{
				yield return null;
			}
			if (m_eSequence == ESequenceType.eDefense && !m_bBlocked)
			{
				PlayerHealth health = MonoSingleton<PlayerHealth>.Instance;
				health.Hurt();
				// At 0 the second chance is asked; used, health is full again.
				while (health.Health <= 0)
				{
					yield return null;
				}
			}
			m_eSequence = m_eSequence == ESequenceType.eAttacking ? ESequenceType.eDefense : ESequenceType.eAttacking;
		}
	}

	private void StartSequence()
	{
		m_iNextCutlass = 0;
		m_bBlocked = false;
		foreach (UICutlassElement cutlass in m_Cutlasses)
		{
			cutlass.AlreadySelected = false;
		}
		// A fill still running from the last sequence would go on filling the new one.
		m_RoundButton.StopAllCoroutines();
		m_SwipeButton.StopAllCoroutines();
		m_RoundButton.SetSequenceType(m_eSequence);
		m_SwipeButton.SetSequenceType(m_eSequence);
		m_RoundButton.FillButton();
		m_SwipeButton.FillButton();
		TutorialBossBattle tutorial = MonoSingleton<TutorialBossBattle>.Instance;
		if (tutorial.ShowTutorial)
		{
			tutorial.PlayMsg(m_eSequence == ESequenceType.eAttacking ? tutorial.AttackMsg : tutorial.DefendMsg);
			tutorial.PlayMsg(m_eSequence == ESequenceType.eAttacking ? tutorial.TapMsg : tutorial.SwipeMsg);
		}
	}

	/// <summary>
	/// Attacking, the next cutlass in Index order is tapped; the last one takes a health point of the
	/// boss, and the boss at 0 wins the level. Defending, a right swipe that starts on the slider's handle
	/// blocks.
	/// </summary>
	private void OnGesture(Gesture gesture)
	{
		if (gesture.Selection == null || m_iBossHP <= 0 || MonoSingleton<PlayerHealth>.Instance.Health <= 0)
		{
			return;
		}
		if (m_eSequence == ESequenceType.eAttacking && gesture is TapGesture)
		{
			UICutlassElement cutlass = gesture.Selection.GetComponent<UICutlassElement>();
			if (cutlass == null || cutlass.m_Type != UICutlassElement.EElementType.eButton || cutlass.Index != m_iNextCutlass || m_RoundButton.attackCircle.fillAmount >= 1.0f)
			{
				return;
			}
			cutlass.AlreadySelected = true;
			if (++m_iNextCutlass == m_Cutlasses.Length)
			{
				m_BossHealthBar.ResetHP(--m_iBossHP);
				if (m_iBossHP == 0)
				{
					MonoSingleton<GameLogic>.Instance.EndRun(true);
				}
			}
		}
		SwipeGesture swipe = gesture as SwipeGesture;
		if (m_eSequence == ESequenceType.eDefense && swipe != null && swipe.Direction == FingerGestures.SwipeDirection.Right && gesture.Selection.transform.parent != null)
		{
			UICutlassElement slider = gesture.Selection.transform.parent.GetComponent<UICutlassElement>();
			m_bBlocked |= slider != null && slider.m_Type == UICutlassElement.EElementType.eSlider;
		}
	}
}
