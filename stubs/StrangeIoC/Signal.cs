// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): only what the game calls.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl {
	public abstract class BaseSignal<TAction> where TAction : Delegate {
		private readonly List<TAction> m_Listeners = new List<TAction>();
		private readonly List<TAction> m_Once = new List<TAction>();

		public void AddListener(TAction callback) {
			if (!m_Listeners.Contains(callback)) m_Listeners.Add(callback);
		}

		public void AddOnce(TAction callback) {
			if (!m_Once.Contains(callback)) m_Once.Add(callback);
		}

		public void RemoveListener(TAction callback) {
			m_Listeners.Remove(callback);
			m_Once.Remove(callback);
		}

		public void RemoveListenerAll() {
			m_Listeners.Clear();
			m_Once.Clear();
		}

		protected void Fire(Action<TAction> call) {
			var once = m_Once.ToArray();
			m_Once.Clear();
			foreach (var listener in m_Listeners.ToArray()) call(listener);
			foreach (var listener in once) call(listener);
		}
	}

	public class Signal : BaseSignal<Action> {
		public void Dispatch() {
			Fire(listener => listener());
		}
	}

	public class Signal<T1> : BaseSignal<Action<T1>> {
		public void Dispatch(T1 p1) {
			Fire(listener => listener(p1));
		}
	}

	public class Signal<T1, T2> : BaseSignal<Action<T1, T2>> {
		public void Dispatch(T1 p1, T2 p2) {
			Fire(listener => listener(p1, p2));
		}
	}

	public class Signal<T1, T2, T3> : BaseSignal<Action<T1, T2, T3>> {
		public void Dispatch(T1 p1, T2 p2, T3 p3) {
			Fire(listener => listener(p1, p2, p3));
		}
	}

	public class Signal<T1, T2, T3, T4> : BaseSignal<Action<T1, T2, T3, T4>> {
		public void Dispatch(T1 p1, T2 p2, T3 p3, T4 p4) {
			Fire(listener => listener(p1, p2, p3, p4));
		}
	}
}
