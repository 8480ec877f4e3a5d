using System.Collections.Generic;
using UnityEngine;

namespace com.sellaria
{
	/// <summary>
	/// Hands the swipes of FingerGestures to its listeners while area gestures are on and the swipe
	/// starts on an area widget or below one; DisableInput turns input off for a while.
	/// </summary>
	public class InputManager : MonoSingleton<InputManager>
	{
		private List<IInputListener> m_lstListeners = new List<IInputListener>();
		private List<UIWidget> m_lstAreaWidgets = new List<UIWidget>();
		private bool m_bAreaGestureEnabled = false;
		private float m_fInputEnabledTime = 0.0f;

		public bool IsInputDisabled
		{
			get
			{
				return Time.realtimeSinceStartup < m_fInputEnabledTime;
			}
		}

		void OnEnable()
		{
			FingerGestures.OnGestureEvent += OnGesture;
		}

		void OnDisable()
		{
			FingerGestures.OnGestureEvent -= OnGesture;
		}

		public void AddListener(IInputListener listener)
		{
			if (!m_lstListeners.Contains(listener))
			{
				m_lstListeners.Add(listener);
			}
		}

		public void EnableAreaGesture(bool bEnable)
		{
			m_bAreaGestureEnabled = bEnable;
		}

		public void AddAreaGestureWidget(UIWidget widget)
		{
			if (!m_lstAreaWidgets.Contains(widget))
			{
				m_lstAreaWidgets.Add(widget);
			}
		}

		/// <summary>
		/// Input stays off for that many seconds of real time, also while the game is paused.
		/// </summary>
		public void DisableInput(float fSeconds)
		{
			m_fInputEnabledTime = Time.realtimeSinceStartup + fSeconds;
		}

		private void OnGesture(Gesture gesture)
		{
			SwipeGesture swipe = gesture as SwipeGesture;
			if (swipe == null || IsInputDisabled || !m_bAreaGestureEnabled || !IsInArea(swipe.Selection))
			{
				return;
			}
			// Listeners destroyed with their scene are dropped.
			m_lstListeners.RemoveAll(listener => listener is Object && (Object)listener == null);
			foreach (IInputListener listener in m_lstListeners.ToArray())
			{
				listener.OnSwipe(swipe, swipe.Selection);
			}
		}

		private bool IsInArea(GameObject startObject)
		{
			return startObject != null && m_lstAreaWidgets.Exists(widget => widget != null && startObject.transform.IsChildOf(widget.transform));
		}
	}
}
