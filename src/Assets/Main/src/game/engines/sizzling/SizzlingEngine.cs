/*
 * Runs the five-reel Sizzling slot. Spin starts every reel and stops them one after another on a
 * DOTween timeline. When the fifth reel reports that its rotation has finished, the result is
 * scored against the paylines. ProcessWin fixes the outcome beforehand: it refills the reel strips
 * with random symbols, then lands a symbol prototype taken from the brain or from test overrides.
 * CalculateWin turns the matched lines into a total. ShowWinCombinations plays the winning lines
 * one at a time, and ShowWinCombinationsComplete then re-enables the items and, in autospin,
 * starts the next spin.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.AnimationTool;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.sizzling
{
	public class SizzlingEngine : LevelEngine
	{
		public ValecScript Valec1;

		public ValecScript Valec2;

		public ValecScript Valec3;

		public ValecScript Valec4;

		public ValecScript Valec5;

		/// <summary>
		/// Item width in canvas units; AnimateWinLine uses half of it to extend a drawn payline
		/// past the outer reels.
		/// </summary>
		private int _itemWidth = 156;

		private int _itemHeight = 130;

		/// <summary>
		/// Winning lines found by the last CalculateWin; the highlight, animation and clear steps
		/// all walk this list.
		/// </summary>
		public List<WinLineVo> _vyherneKombinacie = new List<WinLineVo>();

		/// <summary>
		/// Symbol from the last GetRandomSelectedType call; it carries over between calls and
		/// between reels, so strips tend to repeat symbols.
		/// </summary>
		private int _prewRandomType = 7;

		private AudioSource spinning;

		public override void Init()
		{
			Cylinders = new List<ValecScript>
			{
				Valec1,
				Valec2,
				Valec3,
				Valec4,
				Valec5
			};
			base.Init();
		}

		public override void SpinButtonClick()
		{
			base.SpinButtonClick();
			// A non-interactable button ignores the click after the base handling has run.
			if (!ListaBot.SpinButtonScript.SpinButton.interactable)
			{
				return;
			}
			if (IsCountingWin)
			{
				// While the win is counting, a click speeds the count up only once the win
				// timeline has run past 0.21s.
				if (WinAnimationSequence != null && WinAnimationSequence.Elapsed() >= 0.21f)
				{
					RefreshTimeScale(true);
				}
				return;
			}
			if (IsSpinning)
			{
				// During a spin, a click speeds up the remaining stop timeline if it has not
				// finished yet.
				if (SpinSequence.Elapsed() < SpinSequence.Duration())
				{
					RefreshTimeScale(true);
				}
			}
			else if (IsWin)
			{
				ListaBot.ShowWinAnimation();
			}
			else
			{
				Spin();
			}
		}

		/// <summary>
		/// The base Spin acts as a gate; when it refuses, no reel moves and no sound starts.
		/// </summary>
		public override bool Spin()
		{
			if (!base.Spin())
			{
				return false;
			}
			RefreshButtons();
			spinning = SoundManager.PlaySFX(SoundModel.Instance.SlotSizzling.SizzlingSpin);
			ValecScript valecScript = Valec1;
			ValecScript valecScript2 = Valec2;
			ValecScript valecScript3 = Valec3;
			ValecScript valecScript4 = Valec4;
			ValecScript valecScript5 = Valec5;
			int spinSpeed = 13;
			valecScript.Rotate(spinSpeed);
			valecScript2.Rotate(spinSpeed);
			valecScript3.Rotate(spinSpeed);
			valecScript4.Rotate(spinSpeed);
			valecScript5.Rotate(spinSpeed);
			float time = 0f;
			SpinSequence = DOTween.Sequence();
			SpinSequence.SetId(TweensId);
			// Reel 1 stops at 0.6s and each later reel 0.3s after the one before, at 0.9, 1.2, 1.5
			// and 1.8s.
			time += 0.6f;
			SpinSequence.InsertCallback(time, delegate
			{
				valecScript.Stop();
			});
			time += 0.3f;
			SpinSequence.InsertCallback(time, delegate
			{
				valecScript2.Stop();
			});
			time += 0.3f;
			SpinSequence.InsertCallback(time, delegate
			{
				valecScript3.Stop();
			});
			time += 0.3f;
			SpinSequence.InsertCallback(time, delegate
			{
				valecScript4.Stop();
			});
			time += 0.3f;
			SpinSequence.InsertCallback(time, delegate
			{
				valecScript5.Stop();
			});
			return true;
		}

		private void SpinValecSequenceComplete(ValecScript valec)
		{
			OnValecSpinComplete(valec);
			// Only Valec5 ends the spin, so this depends on the fifth reel finishing last, as the
			// stop schedule in Spin arranges.
			if (valec == Valec5)
			{
				OnSpinComplete();
                SoundManager.StopSFXObject(spinning);
			}
		}

		private void OnSpinComplete()
		{
			// The normal time scale is restored before scoring, so the win display runs at regular
			// speed.
			RefreshTimeScale(false);
			CalculateWin();
			IsSpinning = false;
			RefreshButtons();
		}

		protected override void InitValce(bool isGeneratorMode = false)
		{
			// Each reel takes three item rows of height _itemHeight and the Sizzling item prefab.
			Valec1.Init("ValecItems/SizzlingValecItem", _itemHeight, 3, false, isGeneratorMode);
			Valec2.Init("ValecItems/SizzlingValecItem", _itemHeight, 3, false, isGeneratorMode);
			Valec3.Init("ValecItems/SizzlingValecItem", _itemHeight, 3, false, isGeneratorMode);
			Valec4.Init("ValecItems/SizzlingValecItem", _itemHeight, 3, false, isGeneratorMode);
			Valec5.Init("ValecItems/SizzlingValecItem", _itemHeight, 3, false, isGeneratorMode);
			foreach (ValecScript cylinder in Cylinders)
			{
				cylinder.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
				cylinder.SignalValecItemClick.AddListener(SignalValecItemClick);
			}
		}

		private void SignalValecItemClick(IValecItemScript valecItem)
		{
			// A click on an item moves it to the next symbol id, wrapping from 9 back to 1.
			valecItem.SetType(SizzlingSymbols.GetNextSymbol(valecItem._type));
		}

		protected override void CollectWin()
		{
			LevelScreenView.Instance.PlaySoundTrack();
			base.CollectWin();
		}

		protected override void NaplnValce()
		{
			// Each reel strip gets 40 symbols, and each new symbol has a 90% chance of being
			// re-rolled instead of copying the previous one.
			int num = 40;
			int pravdepodobnostZmeny = 90;
			List<int> valecSymbols = new List<int>();
			for (int i = 0; i < num; i++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec1._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int j = 0; j < num; j++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec2._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int k = 0; k < num; k++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec3._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int l = 0; l < num; l++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec4._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int m = 0; m < num; m++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec5._rotateItemsTypes = valecSymbols;
			foreach (ValecScript cylinder in Cylinders)
			{
				cylinder.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
				cylinder.SignalValecItemClick.AddListener(SignalValecItemClick);
			}
			// A random losing prototype is landed by default; ProcessWin may overwrite it right
			// after with the chosen outcome.
			List<WinPrototypeVo> losePrototypes = SlotData.LosePrototypes;
			int index = Random.Range(0, losePrototypes.Count);
			WinPrototypeVo prot = losePrototypes[index];
			FillPrototype(prot);
		}

		public override void ProcessWin()
		{
			// The strips are refilled before the outcome is picked, so a landed prototype is never
			// replaced by the random filler.
			RideHelper.RecountGameSessionBeforeSpin();
			NaplnValce();
			WinPrototypeVo winPrototypeVo = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId, ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
			// Precedence runs from low to high: the brain's pick, then a preset prototype on
			// LevelEngineBoss, then the feature-game test, then the multiplier test. A later one
			// wins.
			if (LevelEngineBoss.Instance.WinPrototype != null)
			{
				winPrototypeVo = LevelEngineBoss.Instance.WinPrototype;
			}
			if (LevelEngineBoss.Instance.TestZadelFeatureGame)
			{
				winPrototypeVo = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
				Debug.LogError("Sizzling nema Fíčurovku - davam megawin");
			}
			if (LevelEngineBoss.Instance.TestZadelNasobok)
			{
				float num = LevelEngineBoss.Instance._testNasobok;
				List<float> wantedMulitpliers = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
				// An unknown test multiplier falls back to the first configured one, and the valid
				// values are logged joined by ';'.
				if (wantedMulitpliers.IndexOf(num) == -1)
				{
					num = wantedMulitpliers[0];
					string value = string.Join(";", wantedMulitpliers.Select((float x) => x.ToString()).ToArray());
					Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + value);
				}
				winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(num, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
			}
			// A prototype needs at least 15 symbols, three for each of the five reels; otherwise
			// the random losing fill stays and LastPrototype is unchanged.
			if (winPrototypeVo != null && winPrototypeVo.SymbolTypes.Count >= 15)
			{
				FillPrototype(winPrototypeVo);
				LastPrototype = winPrototypeVo;
			}
		}

		/// <summary>
		/// Symbols are stored reel by reel: indices 0-2 go to reel 1, 3-5 to reel 2, and so on up
		/// to 12-14 for reel 5.
		/// </summary>
		private void FillPrototype(WinPrototypeVo prot)
		{
			Valec1.SetLastItems(prot.SymbolTypes.GetRange(0, 3).ToList());
			Valec2.SetLastItems(prot.SymbolTypes.GetRange(3, 3).ToList());
			Valec3.SetLastItems(prot.SymbolTypes.GetRange(6, 3).ToList());
			Valec4.SetLastItems(prot.SymbolTypes.GetRange(9, 3).ToList());
			Valec5.SetLastItems(prot.SymbolTypes.GetRange(12, 3).ToList());
		}

		private int GetRandomType()
		{
			// Unity's integer Random.Range excludes its upper bound, so this gives 1..9.
			return Random.Range(1, 10);
		}

		private int GetRandomFruitType()
		{
			// Gives the ids 1..7, the fruit symbols plus Sedma, never the scatter.
			return Random.Range(1, 8);
		}

		private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
		{
			int num = _prewRandomType;
			// For example, with a chance of 90 a roll of 95 keeps the previous type, while a roll
			// of 40 draws a new one from 1..9.
			if (Random.Range(0, 100) < pravdepodobnostZmeny)
			{
				num = GetRandomType();
			}
			bool flag = true;
			// A scatter (9) is swapped for a fruit type if the strip already holds one, so a strip
			// built this way gets at most one scatter.
			while (flag && num == 9)
			{
				flag = false;
				foreach (int item in valecSymbols)
				{
					if (item == 9)
					{
						flag = true;
						num = GetRandomFruitType();
					}
				}
			}
			_prewRandomType = num;
			return num;
		}

		protected override void CalculateWin()
		{
			IsCountingWin = true;
			_vyherneKombinacie.Clear();
			List<SymbolPayTable> symbolPayTables = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SymbolPayTables;
			// Scoring is done on LastPrototype, not on the reels, so it relies on ProcessWin
			// having set it for this spin.
			WinCounter.Init(SlotData.SlotStettings.Size);
			WinCounter.CalculateWin(LastPrototype, Lines, symbolPayTables, _vyherneKombinacie);
			TotalWin = 0L;
			TotalWinMultiplier = 0f;
			foreach (WinLineVo vyherneKombinacie in _vyherneKombinacie)
			{
				// Each line adds Bet times its multiplier, truncated to a whole amount; for
				// example, Bet 100 and multiplier 0.5 give 50.
				TotalWin += (long)(Bet * (double)(decimal)vyherneKombinacie._betWinMultiplier);
				TotalWinMultiplier += vyherneKombinacie._betWinMultiplier;
			}
			IsWin = TotalWin > 0;
			base.CalculateWin();
		}

		protected override void ShowBigWinAnimationsOnItems()
		{
			for (int i = 0; i < _vyherneKombinacie.Count; i++)
			{
				WinLineVo winLineVo = _vyherneKombinacie[i];
				for (int j = 0; j < winLineVo._winningPositions.Count; j++)
				{
					Vector2Int vector2Int = winLineVo._winningPositions[j];
					// Rows are shifted by one because the first entry of _valecItems lies outside
					// the three visible rows, as VygenerujPrototype also assumes.
					SizzlingCylinderItemScript component = Cylinders[vector2Int.x]._valecItems[vector2Int.y + 1].Item.GetComponent<SizzlingCylinderItemScript>();
					component.PreAnimate(winLineVo._betWinMultiplier, winLineVo._symbolType);
					// The pre-animation sound plays once, from the first item of the first line.
					if (i == 0 && j == 0)
					{
						component.PlayAudio(winLineVo._winningPositions.Count, winLineVo._symbolType, CylinderItemSoundData.SoundType.PreAnim);
					}
				}
			}
		}

		private void OnAudioPlayed(AudioData audioData)
		{
			// The collect music starts only if the win still holds and no new spin has begun by
			// the time the last line's sound finishes.
			if (IsWin && !IsSpinning)
			{
				SoundManager.Play(SoundModel.Instance.SlotSizzling.SizzlingCollectMusic, true, 0f, null);
			}
		}

		protected override void ShowWinCombinations()
		{
			HighlightWinItems();
			WinAnimationSequence = DOTween.Sequence();
			WinAnimationSequence.SetId(TweensId);
			// Lines run one after another from 0.2s; for example, durations of 1.5s and 2s put the
			// callbacks at 0.2 and 1.7 and completion at 3.7.
			float time = 0.2f;
			for (int i = 0; i < _vyherneKombinacie.Count; i++)
			{
				int lineNumber = i;
				WinAnimationSequence.InsertCallback(time, delegate
				{
					AnimateWinLine(lineNumber);
				});
				time += GetAnimateWinLineDuration(lineNumber);
			}
			WinAnimationSequence.InsertCallback(time, delegate
			{
				ShowWinCombinationsComplete();
			});
		}

		private void HighlightWinItems()
		{
			// With no winning lines, nothing is dimmed.
			if (_vyherneKombinacie.Count <= 0)
			{
				return;
			}
			foreach (ValecScript cylinder in Cylinders)
			{
				// All five entries of each reel are dimmed, including the off-screen ones, before
				// the winning positions are re-enabled.
				for (int j = 0; j < 5; j++)
				{
					cylinder._valecItems[j].Item.GetComponent<SizzlingCylinderItemScript>().SetIsDisabled(true, TotalWinMultiplier);
				}
			}
			for (int i = 0; i < _vyherneKombinacie.Count; i++)
			{
				foreach (Vector2Int item in _vyherneKombinacie[i]._winningPositions)
				{
					SizzlingCylinderItemScript valecItemScript = GetValecItemScript<SizzlingCylinderItemScript>(item);
					valecItemScript.SetIsDisabled(false);
				}
			}
		}

		private float GetAnimateWinLineDuration(int lineNumber)
		{
			WinLineVo winLineVo = _vyherneKombinacie[lineNumber];
			if (winLineVo._winningPositions.Count == 0)
			{
				return 0f;
			}
			Vector2Int vector2Int = winLineVo._winningPositions[0];
			return Cylinders[vector2Int.x]._valecItems[vector2Int.y + 1].Item.GetComponent<SizzlingCylinderItemScript>().GetAnimationDuration(winLineVo);
		}

		private void AnimateWinLine(int lineNumber)
		{
			// Any earlier line's item animations and drawn path are cleared first, so only one
			// line shows at a time.
			ClearWinlines();
			WinLineVo winLineVo = _vyherneKombinacie[lineNumber];
			for (int i = 0; i < winLineVo._winningPositions.Count; i++)
			{
				Color yellow = Color.yellow;
				// A negative line number means the win has no payline, so its items use plain
				// yellow.
				if (winLineVo._lineNumber >= 0)
				{
					yellow = Lines[winLineVo._lineNumber].Color;
				}
				Vector2Int vector2Int = winLineVo._winningPositions[i];
				SizzlingCylinderItemScript component = Cylinders[vector2Int.x]._valecItems[vector2Int.y + 1].Item.GetComponent<SizzlingCylinderItemScript>();
				component.Animate(winLineVo._betWinMultiplier, winLineVo._symbolType, i, winLineVo._winningPositions.Count, yellow);
				if (i == 0)
				{
					// Only the last line passes OnAudioPlayed, so the collect music follows the
					// final line's sound.
					component.PlayAudio(winLineVo._winningPositions.Count, winLineVo._symbolType, CylinderItemSoundData.SoundType.Normal, (lineNumber != _vyherneKombinacie.Count - 1) ? null : new System.Action<AudioData>(OnAudioPlayed));
				}
			}
			// Scatter wins (9) draw no path, since the code below indexes Lines by the win's line
			// number.
			if (winLineVo._symbolType != 9)
			{
				List<Vector3> list = new List<Vector3>();
				Vector3 position = Valec1._valecItems[Lines[winLineVo._lineNumber].Path[0] + 1].Item.transform.position;
				Vector3 position2 = Valec2._valecItems[Lines[winLineVo._lineNumber].Path[1] + 1].Item.transform.position;
				Vector3 position3 = Valec3._valecItems[Lines[winLineVo._lineNumber].Path[2] + 1].Item.transform.position;
				Vector3 position4 = Valec4._valecItems[Lines[winLineVo._lineNumber].Path[3] + 1].Item.transform.position;
				Vector3 position5 = Valec5._valecItems[Lines[winLineVo._lineNumber].Path[4] + 1].Item.transform.position;
				// The path gets seven points: half an item width (78 units times the canvas scale)
				// left of reel 1, the five item centres, and the same distance right of reel 5.
				Vector3 item = position + Vector3.Scale(new Vector3(-_itemWidth / 2f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0f));
				Vector3 item2 = position5 + Vector3.Scale(new Vector3(_itemWidth / 2f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0f));
				list.Add(item);
				list.Add(position);
				list.Add(position2);
				list.Add(position3);
				list.Add(position4);
				list.Add(position5);
				list.Add(item2);
				HighlightLine.AddLine(list, Lines[winLineVo._lineNumber].Color, 6);
			}
			if (IsCountingWin)
			{
				// CurrentWin grows line by line, using the same truncation as CalculateWin, so
				// after the last line it equals TotalWin.
				CurrentWin += (long)(Bet * (double)(decimal)winLineVo._betWinMultiplier);
				ListaBot.RefreshWin(true);
				ListaBot.AnimationWinPlay(lineNumber, _vyherneKombinacie.Count, TotalWinMultiplier);
			}
		}

		protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
		{
			base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
			WinAnimationSequence = null;
			ListaBot.AnimationWinStop();
			AfterEverySpinActions(false, false, winAnimationSequenceWasKilled);
			if (IsWin && WinPopupType == null)
			{
				ListaBot.RiskButton.CanBlink = true;
			}
			// IsCountingWin is cleared before the clear step below, so that step re-enables every
			// item.
			IsCountingWin = false;
			RefreshTimeScale(false);
			ZobrazVyherneKombinacieFinalClear();
			// Autospin continues only when the win timeline ended on its own and was not killed.
			if (IsAutoSpin && !winAnimationSequenceWasKilled)
			{
				SpinButtonClick();
			}
		}

		private void ZobrazVyherneKombinacieFinalClear()
		{
			ClearWinlines();
			foreach (ValecScript cylinder in Cylinders)
			{
				for (int i = 0; i < 5; i++)
				{
					cylinder._valecItems[i].Item.GetComponent<SizzlingCylinderItemScript>().SetIsDisabled(IsCountingWin);
				}
			}
		}

		private void ClearWinlines()
		{
			foreach (WinLineVo vyherneKombinacie in _vyherneKombinacie)
			{
				foreach (Vector2Int winningPosition in vyherneKombinacie._winningPositions)
				{
					SizzlingCylinderItemScript valecItemScript = GetValecItemScript<SizzlingCylinderItemScript>(winningPosition);
					valecItemScript.StopAnimation();
				}
			}
			HighlightLine.ClearLines();
		}

		/// <summary>
		/// Builds 5-symbol strips and lands the same three random symbols on every reel. The
		/// landing uses the default 50% change chance.
		/// </summary>
		public void NaplnValceDebug()
		{
			List<int> valecSymbols = new List<int>();
			_prewRandomType = GetRandomType();
			int pravdepodobnostZmeny = 90;
			for (int i = 0; i < 5; i++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec1._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int j = 0; j < 5; j++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec2._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int k = 0; k < 5; k++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec3._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int l = 0; l < 5; l++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec4._rotateItemsTypes = valecSymbols;
			valecSymbols = new List<int>();
			for (int m = 0; m < 5; m++)
			{
				valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
			}
			Valec5._rotateItemsTypes = valecSymbols;
			List<int> valecSymbols2 = new List<int>();
			for (int n = 0; n < 3; n++)
			{
				valecSymbols2.Add(GetRandomSelectedType(valecSymbols2));
			}
			Valec1.SetLastItems(valecSymbols2);
			Valec2.SetLastItems(valecSymbols2);
			Valec3.SetLastItems(valecSymbols2);
			Valec4.SetLastItems(valecSymbols2);
			Valec5.SetLastItems(valecSymbols2);
		}

		private WinPrototypeVo VygenerujPrototype()
		{
			WinPrototypeVo winPrototypeVo = new WinPrototypeVo();
			winPrototypeVo.BetWinMultiplier = 0f;
			winPrototypeVo.IsWin = _vyherneKombinacie.Count >= 1;
			foreach (WinLineVo vyherneKombinacie in _vyherneKombinacie)
			{
				winPrototypeVo.BetWinMultiplier += vyherneKombinacie._betWinMultiplier;
			}
			for (int i = 0; i < Cylinders.Count; i++)
			{
				// The first and last entries of each reel are skipped, so only the visible rows
				// are stored, reel by reel, in FillPrototype's layout.
				for (int j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
				{
					winPrototypeVo.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
				}
			}
			return winPrototypeVo;
		}

		public override AudioClip GetSoundtrack()
		{
			return SoundModel.Instance.Soundtrack.SoundtrackEmpty;
		}
	}
}
