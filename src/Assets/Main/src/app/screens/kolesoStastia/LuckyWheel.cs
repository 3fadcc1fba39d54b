/*
 * Spinning wheel that fades four fire materials in while it spins and out when it stops. The
 * outcome id comes from a weighted random pick over the definitions chosen by the player's
 * collected spin count. OpenAnimation scales and unwinds the wheel into view.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Localization = I2.Loc.Localize;
using Random = UnityEngine.Random;

namespace Assets.Main.src.app.screens.kolesoStastia {
public class LuckyWheel : WheelEngine {
	public DynamicMaterial _Fire1;
	public DynamicMaterial _Fire2;
	public DynamicMaterial _Fire3;
	public DynamicMaterial _Fire4;

	/// <summary>
	/// Target alpha for the fires; Update eases m_CurrentAlpha toward it every frame.
	/// </summary>
	private float m_GoalAlpha;
	private float m_CurrentAlpha;
	public GameObject WheelContainer;

	private void Start () {
		m_GoalAlpha = m_CurrentAlpha = 0;
		_Fire1.SetAlpha (m_GoalAlpha);
		_Fire2.SetAlpha (m_GoalAlpha);
		_Fire3.SetAlpha (m_GoalAlpha);
		_Fire4.SetAlpha (m_GoalAlpha);
	}

	public void OpenAnimation (DG.Tweening.TweenCallback onComplete) {
		WheelContainer.transform.localScale = Vector3.zero;
		WheelContainer.transform.localRotation = new Quaternion (0, 0, 0, 0);
		// With From(), the wheel starts at -1000 degrees on z and unwinds to its current rotation.
		// FastBeyond360 keeps the full turns. It waits 0.7 s, while the scale-up starts at 0.6 s,
		// so onComplete fires 1.7 s after the call.
		WheelContainer.transform.DORotate (new Vector3 (0, 0, -1000), 1, RotateMode.FastBeyond360)
			.From ().SetEase (Ease.OutSine).SetDelay (0.7f).OnComplete (onComplete);
		WheelContainer.transform.DOScale (1f, 0.65f).SetEase (Ease.OutSine).SetDelay (0.6f);
	}

	private void FadeInCompletedWheelHot () {
	}

	public override void Spin () {
		SoundManager.PlaySFX (gameObject, SoundModel.Instance.CommonSounds.HotWheelSpin);
		// Resetting the current alpha to 0 makes every spin fade the fires in from transparent.
		m_GoalAlpha = 1;
		m_CurrentAlpha = 0;
		base.Spin ();
	}

	private void Update () {
		// Each frame closes a tenth of the gap. From 0 toward 1 this gives 0.1, 0.19, 0.271 and so
		// on, so the speed depends on frame rate.
		m_CurrentAlpha += (m_GoalAlpha - m_CurrentAlpha) / 10;

		_Fire1.SetAlpha (m_CurrentAlpha);
		_Fire2.SetAlpha (m_CurrentAlpha);
		_Fire3.SetAlpha (m_CurrentAlpha);
		_Fire4.SetAlpha (m_CurrentAlpha);
	}

	/// <summary>
	/// The definition list depends on UserProfileVo.SpinCollected, so the available outcomes and
	/// their weights can change as spins accumulate. The return value is a definition _Id.
	/// </summary>
	protected override int GetRandomId () {
		var luckyWheelDefinitonList = AllDefinitions.InAppPurchases.GetLuckyWheelDefinitionList (UserModel.Instance
			.UserProfileVo.SpinCollected);
		var tabls = new List<ProbabilityItem<int>> ();
		for (int i = 0; i < luckyWheelDefinitonList.Count; i++) {
			WheelDefinition def = luckyWheelDefinitonList [i];
			tabls.Add (new ProbabilityItem<int> {Probability = def._Probability, Value = def._Id});
		}

		ProbabilityItem<int> selectedItem = Randomizer.RandomWithProbability (tabls.ToArray ());

		return selectedItem.Value;
	}

	protected override void SpinCompleted () {
		base.SpinCompleted ();
		// Setting the goal to 0 lets Update fade the fires back out.
		m_GoalAlpha = 0;
	}
}
}
