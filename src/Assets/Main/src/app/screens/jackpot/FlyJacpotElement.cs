/*
 * Moves one collectible sprite from a start point to a goal along a curving path, then signals
 * once when it arrives. Init scatters the start by up to 50 scaled units in a random direction and
 * uses that direction as an initial sideways push. InitExact starts exactly at the given point
 * with no push. Update steps per frame rather than per second: speed toward the goal grows while
 * the push fades, and arrival is detected by overshoot.
 */
using Assets.External_Assets.Utils;
using System;
using Assets.External_Assets.Utils.time;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.screens.jackpot
{
	public class FlyJacpotElement : MonoBehaviour
	{
		private Vector3								m_StartPosition;
		private Vector3                             m_GoalPosition;

		private Vector3                             m_VectorPower;
		private Vector3								m_Direction;

		private float                              m_SecondPower;

		private float                              m_CurrentSpeed;
		private float                              m_LastDistace;

		public  Signal                             SIGNAL_COMPLETED = new Signal();

		private bool								m_Competed;

		public void Init(Vector3 startPosition, Vector3 goalPosition, float initScale = 1f)
		{
			transform.localScale = Vector3.one * initScale;
			m_Competed = false;
			m_VectorPower = MathHelper.VectorFromAngle(UnityEngine.Random.Range(0f,360f));
			this.m_StartPosition = startPosition + m_VectorPower * (UnityEngine.Random.value * 50f*CanvasScalerCustom.Instance._CanvasScaleX);
			transform.position =  this.m_StartPosition;
			m_GoalPosition = goalPosition;
			this.m_SecondPower = UnityEngine.Random.Range(1f, 1.5f) * CanvasScalerCustom.Instance._CanvasScaleX;
			// The starting speed may be negative, so the element can first drift away from the
			// goal before accelerating back.
			this.m_CurrentSpeed = UnityEngine.Random.Range(-1f, 0.3f) * CanvasScalerCustom.Instance._CanvasScaleX;
			m_LastDistace = Vector2.Distance(m_GoalPosition, m_StartPosition);
		}

		public void InitExact(Vector3 startPosition, Vector3 goalPosition, float initScale = 1f)
		{
			transform.localScale = Vector3.one * initScale;
			m_Competed = false;
			m_VectorPower = Vector3.zero;
			this.m_StartPosition = startPosition + m_VectorPower * (UnityEngine.Random.value * 50f*CanvasScalerCustom.Instance._CanvasScaleX);
			transform.position =  this.m_StartPosition;
			m_GoalPosition = goalPosition;
			this.m_SecondPower = UnityEngine.Random.Range(1f, 1.5f) * CanvasScalerCustom.Instance._CanvasScaleX;
			this.m_CurrentSpeed = UnityEngine.Random.Range(-1f, 0.3f) * CanvasScalerCustom.Instance._CanvasScaleX;
			m_LastDistace = Vector2.Distance(m_GoalPosition, m_StartPosition);
		}

		private void Update()
		{
			if(m_Competed)
				return;
			

			m_CurrentSpeed += 0.4f * CanvasScalerCustom.Instance._CanvasScaleX;
			// The push starts between 1 and 1.5 times the canvas scale and drops by 0.05 times
			// that scale each frame, so it ends after about 20 to 30 frames.
			m_SecondPower -= 0.05f * CanvasScalerCustom.Instance._CanvasScaleX;
			if(m_SecondPower <= 0f)
			{
				m_SecondPower = 0f;
			}

			m_Direction = MathHelper.VectorDirectionFromPosition(transform.position, m_GoalPosition);

			transform.position += m_VectorPower * m_SecondPower + m_Direction * m_CurrentSpeed;
			

			float distace = Vector2.Distance(m_GoalPosition, transform.position);
			float scale;

			if(distace < 100f)
			{
				// Within 100 units the scale follows distance, so 80 gives 0.8, and it never drops
				// below 0.5.
				scale = distace/100f;
				if(scale <= 0.5f)
				{
					scale = 0.5f;
				}
				transform.localScale = new Vector3(scale,scale,scale);
			}
			
			// Arrival is the first frame in which distance grows after the push has ended, meaning
			// the element has passed the goal. m_Competed then stops further movement and prevents
			// a second dispatch.
			if(m_LastDistace < distace && m_SecondPower <= 0f)
			{
				m_Competed = true;
				SIGNAL_COMPLETED.Dispatch();
			}
			m_LastDistace = distace;
		}
	}
}
