/*
 * Flies a pooled object from a start point to a goal in unscaled time along a sine-shaped path. It
 * shrinks the object as it nears the goal. On arrival it signals completion and returns the object
 * to its pool. Init must be called first to set the path and duration.
 */
using Assets.External_Assets.Utils.pool.gameObject;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.utils.graphics{
	public class MoveWithSine : MonoBehaviour
	{

		private Vector3 m_StartPosition;
		private Vector3 m_GoalPosition;
		private float m_TotalTime;
		private float m_CurrentTime;

		private float Offset2 = 0;
		private float Offset3 = 0;
		private int m_Type = 0;

		public Signal SIGNAL_COMPLETED = new Signal();

		public void Init(Vector3 startPosition, Vector3 goalPosition, float initScale = 1, int type = 0)
		{
			transform.localScale = Vector3.one * initScale;
			m_StartPosition = transform.position = startPosition;
			if (type == 2)
			{
				// Type 2 jitters the start by an integer offset from -20 to 19 on each axis.
				startPosition = new Vector3(startPosition.x + Random.Range(-20, 20), startPosition.y + Random.Range(-20, 20), startPosition.z);
				m_StartPosition = transform.position = startPosition;
			}
			m_GoalPosition = goalPosition;
			m_CurrentTime = 0;
			// Each flight lasts between 1 and 1.7 seconds.
			m_TotalTime = 1f + Random.value * 0.7f;

			Offset2 = 0f;
			Offset3 = Random.Range(40, 60);
			m_Type = type;
		}

		void Update()
		{
			// Unscaled time keeps the flight moving even when Time.timeScale is zero.
			m_CurrentTime += Time.unscaledDeltaTime;
			float value = m_CurrentTime / m_TotalTime;
			transform.position = Vector3.LerpUnclamped(m_StartPosition, m_GoalPosition, value);
			//transition with sinus
			if (m_Type == 0 || m_Type == 2)
			{
				// Completes one full sideways wave of amplitude Offset3 (40 to 59) over the
				// flight.
				transform.position += new Vector3(Mathf.Sin(Mathf.Lerp(Offset2, 1, value) * 6.28f) * Offset3, 0, 0);
			}
			else
			{
				// Other types instead dip in a single half-wave arc.
				transform.position += new Vector3(0, -1 * Mathf.Sin(Mathf.Lerp(Offset2, 1, value) * 3.14f) * Offset3, 0);
			}

			// scale
			float distance = Vector2.Distance(m_GoalPosition, transform.position);
			if (distance < 100)
			{
				// Within 100 units, the scale follows the distance with a floor of 0.7. For
				// example, at 85 units it is 0.85, and at 50 units it is 0.7.
				float scale = distance / 100;
				if (scale <= 0.7f)
					scale = 0.7f;
				transform.localScale = new Vector3(scale, scale, scale);
			}

			if (value >= 1)
			{
				SIGNAL_COMPLETED.Dispatch();
				// Clears listeners after the dispatch, so a later reuse of this object starts with
				// none.
				SIGNAL_COMPLETED.RemoveListenerAll();
				GetComponent<PoolableItemGO>()._destroy();
			}
		}
	}
}
