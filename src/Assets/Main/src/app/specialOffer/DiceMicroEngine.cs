/*
 * Spins a die model to show a chosen face from 1 to 6 with a DOTween rotation and dispatches
 * SIGNAL_COMPLETED when it stops. Every public entry point builds the face table lazily, so calls
 * work before any Unity lifecycle method has run.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.specialOffer {
	public class DiceMicroEngine : MonoBehaviour, IInspectable {
		public Signal SIGNAL_COMPLETED = new Signal();

		[Range(1, 6)]
		public int Number = 1;

		private Dictionary<int, List<Vector3>> m_rotations;

		/// <summary>
		/// Each face maps to the Euler angles that present it; only element 0 of each list is read.
		/// </summary>
		private void TryToInit() {
			if (m_rotations == null) {
				m_rotations = new Dictionary<int, List<Vector3>>();
				m_rotations[1] = new List<Vector3> { new Vector3(0, 0, 0) };
				m_rotations[2] = new List<Vector3> { new Vector3(0, 90, 0) };
				m_rotations[3] = new List<Vector3> { new Vector3(90, 0, 0) };
				m_rotations[4] = new List<Vector3> { new Vector3(270, 0, 0) };
				m_rotations[5] = new List<Vector3> { new Vector3(0, 270, 0) };
				m_rotations[6] = new List<Vector3> { new Vector3(0, 180, 0) };
			}
		}

		[ShowAsButton("Rotate")]
		public void RotateText() {
			TryToInit();
			RotateNow(Number, 7 + UnityEngine.Random.value * 3);
		}

		public void SetToDefault() {
			TryToInit();
			this.transform.localRotation = Quaternion.Euler(m_rotations[1][0]);
		}

		/// <summary>
		/// number must be 1–6, or the dictionary lookup throws KeyNotFoundException. Added whole
		/// turns leave the final orientation at the face's angles.
		/// </summary>
		public void RotateNow(int number, float time) {
			TryToInit();
			Number = number;

			Vector3 vector = m_rotations[Number][0];
			// Integer Random.Range excludes the top value, giving 15–19 turns and 2–4 turns, each
			// with a random sign.
			float tmp_y = 360 * UnityEngine.Random.Range(15, 20);
			float tmp_x = 360 * UnityEngine.Random.Range(2, 5);
			tmp_y = UnityEngine.Random.value > 0.5f ? tmp_y : -tmp_y;
			tmp_x = UnityEngine.Random.value > 0.5f ? tmp_x : -tmp_x;

			// A face with x near 0 gets the large turn count on x and the small one on y, and
			// other faces the reverse; face 2 (0, 90, 0) with +16 and +3 turns becomes (5760,
			// 1170, 0).
			if (MathHelper.EqualsInTolerance(vector.x, 0.0f)) {
				vector = new Vector3(vector.x + tmp_y, vector.y + tmp_x, 0);
			}
			else {
				vector = new Vector3(vector.x + tmp_x, vector.y + tmp_y, 0);
			}
			// FastBeyond360 makes the tween spin through all the added turns instead of taking the
			// shortest path.
			this.transform.DOLocalRotate(vector, time, RotateMode.FastBeyond360).OnComplete(SIGNAL_COMPLETED.Dispatch);
		}

	}
}
