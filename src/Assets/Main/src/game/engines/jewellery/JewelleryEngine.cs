/*
 * Runs a four-column slot level built from four Valec objects. ProcessWin picks a win prototype
 * and writes its 12 symbol types into the columns' landing items. Spin then schedules the column
 * stops on a DOTween sequence, and Valec4 finishing triggers CalculateWin, which scores lines and
 * Joker counts. ShowWinCombinations plays each win on a timed sequence that ends in the feature
 * start panel, the final feature window or ShowWinCombinationsComplete, which may auto-spin again.
 * _featureSpins is the shared state tying these together: Joker scoring sets it, Spin consumes it,
 * and button, level-up and completion logic read it. The editor-button methods fill the columns
 * randomly, score them and build prototype records.
 */
using DG.Tweening;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.books;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using UnityEngine;

namespace Assets.Main.src.game.engines.jewellery
{
	public class JewelleryEngine : LevelEngine
	{
		/// <summary>
		/// The four columns are used both through these fields and through Cylinders, which Init
		/// builds in this order. Cylinders[i] is column i+1, and the generators rely on this when
		/// they subtract 1 from a column number.
		/// </summary>
		public ValecScript Valec1;
		public ValecScript Valec2;
		public ValecScript Valec3;
		public ValecScript Valec4;
		/// <summary>
		/// Set in ShowWinCombinations when a listed win has the Joker symbol type and cleared at
		/// the start of the next ShowWinCombinations. While it is true, GetIsButtonsDisabled keeps
		/// the buttons off, and ShowWinCombinationsComplete passes it on to AfterEverySpinActions.
		/// </summary>
		private bool _padolBonus;
		public JewelleryFGWindowScript JewelleryFgWindowScript;
		public JewelleryFreeSpinScript FreeSpinScript;
		public BookSelector BookSelector;
		/// <summary>
		/// Seconds added before Valec3 and/or Valec4 stop when two or more Jokers have already
		/// landed in the earlier columns.
		/// </summary>
		private const float RESPIN_TIME = 2.4f;
		/// <summary>
		/// Remaining feature spins. CountBetMultiplierInWinline sets it to 5 or 8 for a Joker win,
		/// and each feature Spin lowers it by one. While it is above zero, Spin takes the feature
		/// path and level-up is held back.
		/// </summary>
		public int _featureSpins { get; set; }

		/// <summary>
		/// Item height passed to every Valec Init call.
		/// </summary>
		private int _itemHeight = 126;
		/// <summary>
		/// Wins found for the current symbols, rebuilt by CalculateWin and LogniInformacieOVyhre.
		/// AnimateWinLine reads it by the index captured when WinAnimationSequence was built.
		/// </summary>
		public List<JewelleryWinLineVo> _vyherneKombinacie = new List<JewelleryWinLineVo>();
		
		#region odpad

		/// <summary>
		/// Cylinders is filled before base.Init. The two overlay panels are moved to the end of
		/// their parent's children, so in Unity UI they draw above their siblings. The free-spin
		/// counter starts hidden.
		/// </summary>
		public override void Init()
		{
			Cylinders = new List<ValecScript> {Valec1, Valec2, Valec3, Valec4};
			FreeSpinScript.transform.SetAsLastSibling();
			JewelleryFgWindowScript.transform.SetAsLastSibling();
			FreeSpinScript.Hide();
			base.Init();
			ListaTopScript.Instace.SetSkinNone();
		}

		protected override bool GetIsButtonsDisabled()
		{
			// Buttons stay disabled for the whole feature run, not just for a single spin, and
			// also while a Joker bonus is being shown.
			return IsSpinning || IsAutoSpin || IsWin || _featureSpins > 0 || _padolBonus;
		}

		/// <summary>
		/// A press does the first of these that applies: nothing if the button is not interactable,
		/// speed up the win count, speed up the running spin, show the win animation for a pending
		/// normal win, or start a new spin.
		/// </summary>
		public override void SpinButtonClick()
		{
			base.SpinButtonClick();
			if (!ListaBot.SpinButtonScript.SpinButton.interactable)
			{
				return;
			}

			if (IsCountingWin)
			{
				// Presses in the first 0.21 s of WinAnimationSequence do not change the time
				// scale.
				if (WinAnimationSequence != null && WinAnimationSequence.Elapsed() >= 0.21f)
				{
					RefreshTimeScale(true);
				}

				return;
			}

			if (IsSpinning)
			{
				if (SpinSequence.Elapsed() < SpinSequence.Duration())
				{
					RefreshTimeScale(true);
				}

				return;
			}

			// During feature spins a pending win never blocks the next spin. CalculateWin also
			// keeps IsWin false for feature spins.
			if (IsWin && _featureSpins <= 0)
			{
				ListaBot.ShowWinAnimation();
			}
			else
			{
				Spin();
			}
		}

		/// <summary>
		/// Feature spins bypass base.Spin. They reset TotalWin, choose symbols through ProcessWin
		/// and count down _featureSpins. A normal spin stops here and returns false if base.Spin
		/// refuses. Both paths then start all four columns and schedule their stops.
		/// </summary>
		public override bool Spin()
		{
			if (_featureSpins > 0)
			{
				// IsFeatureSpin has to be true before ProcessWin runs, so that ProcessWin picks
				// the feature prototype.
				IsFeatureSpin = true;
				IsSpinning = true;
				TotalWin = 0;
				ProcessWin();
				// The counter shown by FreeSpinScript is the value left after this spin.
				_featureSpins--;
				FreeSpinScript.SetSpins(_featureSpins);
				OnSpinStart.Dispatch(LevelEngine.SpinType.FeaturedSpin);
			}
			else
			{
				IsFeatureSpin = false;
				if (!base.Spin())
				{
					return false;
				}
			}

			RefreshButtons();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
			// All four columns start with the same value passed to Rotate.
			var angleBack = 13;
			Valec1.Rotate(angleBack);
			Valec2.Rotate(angleBack);
			Valec3.Rotate(angleBack);
			Valec4.Rotate(angleBack);

			// cekanie accumulates each stop time. With no Joker delays, Valec1 stops at 0.8 s,
			// Valec2 at 0.95 s, Valec3 at 1.1 s and Valec4 at 1.25 s. SpinValecBeforeComplete runs
			// for each column 0.2 s after its Stop.
			var cekanie = 0f;
			SpinSequence = DOTween.Sequence();
			SpinSequence.SetId(TweensId);

			cekanie += 0.8f;
			SpinSequence.InsertCallback(cekanie, () => Valec1.Stop());
			SpinSequence.InsertCallback(cekanie + 0.2f, () => SpinValecBeforeComplete(Valec1));

			cekanie += 0.15f;
			SpinSequence.InsertCallback(cekanie, () => Valec2.Stop());
			SpinSequence.InsertCallback(cekanie + 0.2f, () => SpinValecBeforeComplete(Valec2));

			cekanie += 0.15f;
			// Indexes 0-5 of SymbolTypes are the landing symbols of Valec1 and Valec2, in the
			// layout ProcessWin writes. Two or more Jokers there push Valec3's stop back by
			// RESPIN_TIME. Because cekanie carries forward, every later stop moves back as well.
			if (LastPrototype.SymbolTypes.GetRange(0, 6).Count(x => x == (int) DruhKombinacie.Joker) >= 2)
			{
				cekanie += RESPIN_TIME;
			}

			SpinSequence.InsertCallback(cekanie, () => Valec3.Stop());
			SpinSequence.InsertCallback(cekanie + 0.2f, () => SpinValecBeforeComplete(Valec3));

			cekanie += 0.15f;
			// This range includes the first six entries, so whenever the previous check fired this
			// one fires too, and Valec4 gets a second RESPIN_TIME. Example: Jokers at 0 and 4 put
			// Valec3's stop at 3.5 s and Valec4's at 3.65 + 2.4 = 6.05 s.
			if (LastPrototype.SymbolTypes.GetRange(0, 9).Count(x => x == (int) DruhKombinacie.Joker) >= 2)
			{
				cekanie += RESPIN_TIME;
			}

			SpinSequence.InsertCallback(cekanie, () => Valec4.Stop());
			SpinSequence.InsertCallback(cekanie + 0.2f, () => SpinValecBeforeComplete(Valec4));
			return true;
		}

		/// <summary>
		/// For each column, plays that column's sound when any of its three landing symbols is a
		/// Joker. After Valec2 and Valec3 it also raises the next column's _speed under the same
		/// two-Joker conditions Spin used to add RESPIN_TIME, so the sound and speed change line up
		/// with the delayed stop.
		/// </summary>
		private void SpinValecBeforeComplete(ValecScript valec)
		{
			if (valec == Valec1)
			{
				if (LastPrototype.SymbolTypes[0] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[1] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[2] == (int) DruhKombinacie.Joker)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine1, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
				}
			}

			if (valec == Valec2)
			{
				if (LastPrototype.SymbolTypes[3] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[4] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[5] == (int) DruhKombinacie.Joker)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine2, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
				}

				if (LastPrototype.SymbolTypes.GetRange(0, 6).Count(x => x == (int) DruhKombinacie.Joker) >= 2)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
					Valec3._speed++;
				}
			}

			if (valec == Valec3)
			{
				if (LastPrototype.SymbolTypes[6] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[7] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[8] == (int) DruhKombinacie.Joker)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine3, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
				}

				if (LastPrototype.SymbolTypes.GetRange(0, 9).Count(x => x == (int) DruhKombinacie.Joker) >= 2)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
					Valec4._speed++;
				}
			}

			if (valec == Valec4)
			{
				if (LastPrototype.SymbolTypes[9] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[10] == (int) DruhKombinacie.Joker ||
				    LastPrototype.SymbolTypes[11] == (int) DruhKombinacie.Joker)
				{
					SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine4, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
				}
			}
		}

		/// <summary>
		/// Listener on every column's SignalRotationFinished, attached in InitValce. Only Valec4
		/// finishing ends the spin, and Valec4's Stop is the one Spin schedules last.
		/// </summary>
		private void SpinValecSequenceComplete(ValecScript valec)
		{
			OnValecSpinComplete(valec);
			if (valec == Valec4)
			{
				OnSpinComplete();
			}
		}

		/// <summary>
		/// Time scale returns to normal before scoring. The feature-end check runs after
		/// CalculateWin, so the last feature spin's win is counted before the feature game ends.
		/// </summary>
		private void OnSpinComplete()
		{
			RefreshTimeScale(false);
			CalculateWin();
			IsSpinning = false;
			RefreshButtons();
			if (IsFeatureSpin && _featureSpins <= 0)
			{
				OnFeatureGameEnd();
			}
		}
		#endregion


		#region init


		/// <summary>
		/// Every column gets the same item prefab path and _itemHeight. Each column's
		/// rotation-finished and item-click signals are then wired to this engine.
		/// </summary>
		protected override void InitValce(bool isGeneratorMode = false)
		{
			Valec1.Init("ValecItems/JewelleryValecItem", _itemHeight,3, false,isGeneratorMode);
			Valec2.Init("ValecItems/JewelleryValecItem", _itemHeight,3, false, isGeneratorMode);
			Valec3.Init("ValecItems/JewelleryValecItem", _itemHeight,3, false, isGeneratorMode);
			Valec4.Init("ValecItems/JewelleryValecItem", _itemHeight,3, false, isGeneratorMode);
			foreach (var valec in Cylinders)
			{
				valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
				valec.SignalValecItemClick.AddListener(SignalValecItemClick);
			}
		}

		/// <summary>
		/// Replaces the clicked item's type with the value JewellerySymbols.GetNextSymbol returns
		/// for its current type.
		/// </summary>
		private void SignalValecItemClick(IValecItemScript valecItem)
		{
			valecItem.SetType(JewellerySymbols.GetNextSymbol(valecItem._type));
		}

		/// <summary>
		/// Gives each column 40 spinning symbols and 3 provisional landing symbols, each from
		/// GetRandomSelectedType with a 90 percent redraw chance. ProcessWin calls this first and
		/// then overwrites the landing symbols from the chosen prototype. The random landing values
		/// are kept only when no usable prototype is found.
		/// </summary>
		protected override void NaplnValce()
		{
			var valecPocet = 40;
			var pravdepodobnost = 90;
			var valecTypes = new List<int>();
			for (var i = 0; i < valecPocet; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec1._rotateItemsTypes = valecTypes;

			//
			valecTypes = new List<int>();
			for (var i = 0; i < valecPocet; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec2._rotateItemsTypes = valecTypes;

			//
			valecTypes = new List<int>();
			for (var i = 0; i < valecPocet; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec3._rotateItemsTypes = valecTypes;

			//
			valecTypes = new List<int>();
			for (var i = 0; i < valecPocet; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec4._rotateItemsTypes = valecTypes;

			//
			var valecLastItems = new List<int>();
			for (var i = 0; i < 3; i++)
			{
				valecLastItems.Add(GetRandomSelectedType(valecLastItems, pravdepodobnost));
			}

			Valec1.SetLastItems(valecLastItems);

			//
			valecLastItems = new List<int>();
			for (var i = 0; i < 3; i++)
			{
				valecLastItems.Add(GetRandomSelectedType(valecLastItems, pravdepodobnost));
			}

			Valec2.SetLastItems(valecLastItems);

			//
			valecLastItems = new List<int>();
			for (var i = 0; i < 3; i++)
			{
				valecLastItems.Add(GetRandomSelectedType(valecLastItems, pravdepodobnost));
			}

			Valec3.SetLastItems(valecLastItems);

			//
			valecLastItems = new List<int>();
			for (var i = 0; i < 3; i++)
			{
				valecLastItems.Add(GetRandomSelectedType(valecLastItems, pravdepodobnost));
			}

			Valec4.SetLastItems(valecLastItems);
		}

		/// <summary>
		/// Later steps override earlier ones in this order: the BrainScript pick, the
		/// LevelEngineBoss.WinPrototype override, the TestZadelFeatureGame prototype, the
		/// TestZadelNasobok prototype, and finally the feature-spin prototype.
		/// </summary>
		public override void ProcessWin()
		{
			RideHelper.RecountGameSessionBeforeSpin();
			NaplnValce();
			var prototype =
				BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/Jewellery", ProfileHelper.GetSoftCurrency(),
					ProfileHelper.GetPlayerLevel());
			if (LevelEngineBoss.Instance.WinPrototype != null)
			{
				prototype = LevelEngineBoss.Instance.WinPrototype;
			}

			if (LevelEngineBoss.Instance.TestZadelFeatureGame)
			{
				prototype = BrainScript.Instance
					.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
			}

			if (LevelEngineBoss.Instance.TestZadelNasobok)
			{
				// _testNasobok has to be one of the level's WantedMulitpliers. If it is not, the
				// first entry is used and an error lists the valid ones. Example: with list [2, 5,
				// 10] and _testNasobok 7, a prototype for 2 is requested.
				var chcemNaj = LevelEngineBoss.Instance._testNasobok;
				var multipliers = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
				if (multipliers.IndexOf(chcemNaj) == -1)
				{
					chcemNaj = multipliers[0];
					var definovanePasove = string.Join(";", multipliers.Select(x => x.ToString()).ToArray());
					Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:"+definovanePasove);
				}

				prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(chcemNaj, "Levels/Jewellery");
			}

			if (IsFeatureSpin)
			{
				// Feature spins take this prototype whatever was chosen above.
				prototype = WinPrototypes.Instance.GetPrototypeByBrainType(7,
					LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId, false);
			}

			// SymbolTypes is laid out column by column: 0-2 go to Valec1, 3-5 to Valec2, 6-8 to
			// Valec3 and 9-11 to Valec4. A null or shorter prototype leaves NaplnValce's random
			// landing symbols in place and keeps the previous LastPrototype.
			if (prototype != null && prototype.SymbolTypes.Count >= 12)
			{
				Valec1.SetLastItems(prototype.SymbolTypes.GetRange(0, 3).ToList());
				Valec2.SetLastItems(prototype.SymbolTypes.GetRange(3, 3).ToList());
				Valec3.SetLastItems(prototype.SymbolTypes.GetRange(6, 3).ToList());
				Valec4.SetLastItems(prototype.SymbolTypes.GetRange(9, 3).ToList());
				LastPrototype = prototype.DeepClone();
			}
		}

		private int GetRandomType()
		{
			// The int overload of Random.Range excludes the upper bound, so this returns 1 to 8
			// and GetRandomFruitType returns 1 to 6.
			return UnityEngine.Random.Range(1, 8 + 1);
		}

		private int GetRandomFruitType()
		{
			return UnityEngine.Random.Range(1, 6 + 1);
		}

		/// <summary>
		/// Last type returned by either GetRandomSelected method. It is shared across calls and
		/// columns, so a new column starts from the previous column's last symbol unless a redraw
		/// happens.
		/// </summary>
		private int _prewRandomType = 1;

		/// <summary>
		/// Draws a fresh type from 1-8 with probability pravdepodobnostZmeny percent, otherwise
		/// repeats _prewRandomType, which produces runs of equal symbols. Example: with 90,
		/// Range(0,100) returns 0-99 and values 0-89 redraw. Type 8 may appear only once per list:
		/// if 8 is chosen and valecSymbols already holds an 8, it is replaced by a 1-6 type.
		/// </summary>
		private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
		{
			var randomType = _prewRandomType;
			if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
			{
				randomType = GetRandomType();
			}

			var naslo18 = true;
			// GetRandomFruitType never returns 8, so the loop ends after at most one replacement
			// pass.
			while (naslo18 && randomType == 8)
			{
				naslo18 = false;
				foreach (var valecSymbol in valecSymbols)
				{
					if (valecSymbol == 8)
					{
						naslo18 = true;
						randomType = GetRandomFruitType();
					}
				}
			}

			_prewRandomType = randomType;
			return randomType;
		}
		
		/// <summary>
		/// Uses the same repeat-or-redraw scheme but draws only types 1-6, so the type-8 check is
		/// not needed.
		/// </summary>
		private int GetRandomSelectedLowType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
		{
			var randomType = _prewRandomType;
			if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
			{
				randomType = GetRandomFruitType();
			}

			_prewRandomType = randomType;
			return randomType;
		}
		#endregion

		#region CALCULATEWIN

		/// <summary>
		/// The order matters. Lines come first, then the Joker bonus, then RecountMultipliers,
		/// which sets each win's _betWinMultiplier and may start the feature game, and only then
		/// are the totals summed. Each win pays Bet times its multiplier, truncated to long.
		/// Example: Bet 25 with a four-item multiplier-2 line adds 50, and a Joker win adds 0.
		/// </summary>
		protected override void CalculateWin()
		{
			IsCountingWin = true;
			_vyherneKombinacie = new List<JewelleryWinLineVo>();
			SpocitajLines();
			SpocitajBonusy();
			RecountMultipliers();
			TotalWin = 0;
			TotalWinMultiplier = 0;
			foreach (var line in _vyherneKombinacie)
			{
				TotalWin += (long) (Bet * (double)line._betWinMultiplier);
				TotalWinMultiplier += line._betWinMultiplier;
			}

			// Feature spins never set IsWin, so the spin button keeps spinning instead of waiting
			// for a collect.
			IsWin = TotalWin > 0 && !IsFeatureSpin;
			base.CalculateWin();
		}
		#endregion
		#region calculateWin ikona Line
		protected override void ShowBigWinAnimationsOnItems()
		{
			foreach (var winLine in _vyherneKombinacie)
			{
				foreach (var valce in winLine._items)
				{
					valce.AnimateBigFlare();
					valce.AnimateCorner();
				}
			}
		}


		/// <summary>
		/// Counts Jokers in items 1-3 of every column, whatever the lines. When there are at least
		/// three, it records a single Joker win holding those items. Example: Jokers in Valec1 item
		/// 2 and Valec3 items 1 and 3 give _bonusCount 3 and a three-item win.
		/// </summary>
		private void SpocitajBonusy()
		{
			var vyhra = new JewelleryWinLineVo();
			vyhra._symbolType = (int) DruhKombinacie.Joker;
			vyhra._bonusCount = 0;
			foreach (var valec in Cylinders)
			{
				for (var i = 1; i < 4; i++)
				{
					if (valec._valecItems[i]._type == (int) DruhKombinacie.Joker) //Joker
					{
						vyhra._items.Add(valec._valecItems[i] as JewelleryValecItemScript);
						vyhra._bonusCount++;
					}
				}
			}

			if (vyhra._items.Count >= 3)
			{
				AddWinLineToList(vyhra);
			}
		}

		/// <summary>
		/// Runs two passes over Lines. Path[k] is a 0-based row for column k, shifted by 1 into
		/// _valecItems. The first pass records lines where all four columns match Valec1's symbol,
		/// and the second records lines where only the first three match. Matching is exact type
		/// equality with no substitution. Lines that start with a Joker are skipped, so Jokers
		/// score only in SpocitajBonusy.
		/// </summary>
		private void SpocitajLines()
		{
			for (var i = 0; i < Lines.Count; i++)
			{
				var item1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var headType = item1._type;
				JewelleryWinLineVo vyhra = new JewelleryWinLineVo();
				if (headType == (int) DruhKombinacie.Joker)
				{
					continue;
				}

				if (item1._type == headType && item2._type == headType && item3._type == headType && item4._type == headType)
				{
					vyhra._lineNumber = i;
					vyhra._items.Add(item1);
					vyhra._items.Add(item2);
					vyhra._items.Add(item3);
					vyhra._items.Add(item4);
					vyhra._symbolType = headType;
					AddWinLineToList(vyhra);
				}
			}

			//Trojky
			for (var i = 0; i < Lines.Count; i++)
			{
				var item1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var item4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<JewelleryValecItemScript>();
				var headType = item1._type;
				JewelleryWinLineVo vyhra = new JewelleryWinLineVo();
				if (headType == (int) DruhKombinacie.Joker)
				{
					continue;
				}

				// A four-of-a-kind line was already recorded in the first pass, and skipping it
				// here stops that line also paying as a three.
				if (item1._type == headType && item2._type == headType && item3._type == headType && item4._type == headType)
				{
					continue;
				}

				// A line whose fourth symbol differs still pays as a three. Example: types 3,3,3,5
				// along a line give a three-item win of type 3.
				if (item1._type == headType && item2._type == headType && item3._type == headType)
				{
					vyhra._lineNumber = i;
					vyhra._items.Add(item1);
					vyhra._items.Add(item2);
					vyhra._items.Add(item3);
					vyhra._symbolType = headType;
					AddWinLineToList(vyhra);
				}
			}

			// Wins are animated in this list order, so sorting by line index plays them in payline
			// order.
			_vyherneKombinacie.Sort((x, y) => x._lineNumber.CompareTo(y._lineNumber));
		}

		/// <summary>
		/// For a three-item win, the add is skipped when an existing win holds the same three item
		/// objects in the same order, compared by reference. Four-item and larger wins are always
		/// added.
		/// </summary>
		private void AddWinLineToList(JewelleryWinLineVo winline)
		{
			if (winline._items.Count == 3)
			{
				foreach (var vyherneKombinacie in _vyherneKombinacie)
				{
					if (vyherneKombinacie._items[0] == winline._items[0] &&
					    vyherneKombinacie._items[1] == winline._items[1] &&
					    vyherneKombinacie._items[2] == winline._items[2])
					{
						return;
					}
				}
			}

			_vyherneKombinacie.Add(winline);
		}

		/// <summary>
		/// Assigns each win's multiplier. A Joker win also sets _featureSpins here, before
		/// ShowWinCombinations reads it.
		/// </summary>
		private void RecountMultipliers()
		{
			foreach (var combination in _vyherneKombinacie)
			{
				CountBetMultiplierInWinline(combination);
			}
		}
		#endregion
		#region ShowWinCombinations
		/// <summary>
		/// Builds WinAnimationSequence with the first win at 0.2 s. Each later win starts 1 s plus
		/// a per-type pause after the previous one. Example: a three-item Spadok then a four-item
		/// Multiplier play at 0.2 s and 1.8 s, and the ending callback fires at 4.9 s.
		/// </summary>
		protected override void ShowWinCombinations()
		{
			_padolBonus = false;
			WinAnimationSequence = DOTween.Sequence();
			WinAnimationSequence.SetId(TweensId);

			BookSelector.Clear();

			float timeWait = 0.2f;
			for (var i = 0; i < _vyherneKombinacie.Count; i++)
			{
				// The loop index is copied so that each callback keeps its own value rather than
				// the final i.
				var lineNumber = i;
				WinAnimationSequence.InsertCallback(timeWait, () => { AnimateWinLine(lineNumber); });
				timeWait += 1f;
				if (_vyherneKombinacie[i]._items.Count == 3)
				{
					switch (_vyherneKombinacie[i]._symbolType)
					{
						case (int) DruhKombinacie.Spadok:
						case (int) DruhKombinacie.Sklo:
						case (int) DruhKombinacie.Iskra:
						case (int) DruhKombinacie.Fenix:
							timeWait += 0.6f;
							break;
						case (int) DruhKombinacie.Zliatina:
						case (int) DruhKombinacie.Dolor:
							timeWait += 0.6f;
							break;
						case (int) DruhKombinacie.Multiplier:
							timeWait += 2.1f;
							break;
						case (int) DruhKombinacie.Joker:
							// A Joker win makes the sequence end with the feature start panel
							// instead of normal completion.
							_padolBonus = true;
							timeWait += 1.6f;
							break;
					}
				}
				else if (_vyherneKombinacie[i]._items.Count == 4)
				{
					switch (_vyherneKombinacie[i]._symbolType)
					{
						case (int) DruhKombinacie.Spadok:
						case (int) DruhKombinacie.Sklo:
						case (int) DruhKombinacie.Iskra:
						case (int) DruhKombinacie.Fenix:
							timeWait += 1.2f;
							break;
						case (int) DruhKombinacie.Zliatina:
						case (int) DruhKombinacie.Dolor:
							timeWait += 1.6f;
							break;
						case (int) DruhKombinacie.Multiplier:
							timeWait += 2.1f;
							break;
						case (int) DruhKombinacie.Joker:
							_padolBonus = true;
							timeWait += 1.6f;
							break;
					}
				}
			}

			// Only one ending is scheduled. A Joker bonus opens ShowPanelStart with the count
			// CountBetMultiplierInWinline just set. The last feature spin opens the final window
			// with CurrentWin 0.2 s later. Otherwise ShowWinCombinationsComplete runs. The panel
			// endings do not call completion here; ShowPanelStartBonusGameComplete and
			// ShowPanelEndBonusGameComplete do.
			if (_padolBonus)
			{
				WinAnimationSequence.InsertCallback(timeWait,
					() => { JewelleryFgWindowScript.ShowPanelStart(_featureSpins);});
			}
			else if (IsFeatureSpin && _featureSpins <= 0)
			{
				timeWait += 0.2f;
				WinAnimationSequence.InsertCallback(timeWait,
					() => { JewelleryFgWindowScript.ShowFinalWinWindow(CurrentWin); });
			}
			else
			{
				WinAnimationSequence.InsertCallback(timeWait, () => { ShowWinCombinationsComplete(false); });
			}
		}

		/// <summary>
		/// ClearWinlines with isTotalClear false first disables every item and removes the previous
		/// highlight. Then this win's items animate, each given its position and the win length.
		/// While counting, CurrentWin grows by this win's payout, so the shown win rises one line
		/// at a time.
		/// </summary>
		private void AnimateWinLine(int lineNumber)
		{
			ClearWinlines();
			JewelleryWinLineVo line = _vyherneKombinacie[lineNumber];
			for (var i = 0; i < line._items.Count; i++)
			{
				line._items[i].Animate(line._symbolType, i, line._items.Count);
			}

			if (IsCountingWin)
			{

				CurrentWin += (long)(Bet * (double)line._betWinMultiplier);
				ListaBot.RefreshWin(true);
				if (TotalWinMultiplier > 0)
				{
					ListaBot.AnimationWinPlay(lineNumber, _vyherneKombinacie.Count, TotalWinMultiplier);
				}
			}
		}

		/// <summary>
		/// Pay table in bet multiples: Spadok, Sklo, Iskra and Fenix pay 1 for three and 2 for
		/// four; Zliatina and Dolor pay 2 and 4; Multiplier pays 5 and 10. Any other type or length
		/// keeps 1. A Joker win pays 0, sets _featureSpins to 5 for three items or 8 for four or
		/// more, and calls OnFeatureGameStart.
		/// </summary>
		private void CountBetMultiplierInWinline(JewelleryWinLineVo winline)
		{
			var bonus = 1;
			switch (winline._symbolType)
			{
				case (int) DruhKombinacie.Spadok:
				case (int) DruhKombinacie.Sklo:
				case (int) DruhKombinacie.Iskra:
				case (int) DruhKombinacie.Fenix:
						if (winline._items.Count == 3)
						{
							bonus = 1;
						}						
						else if (winline._items.Count == 4)
						{
							bonus = 2;
						}

					break;
				case (int) DruhKombinacie.Zliatina:
				case (int) DruhKombinacie.Dolor:
						if (winline._items.Count == 3)
						{
							bonus = 2;
						}						
						else if (winline._items.Count == 4)
						{
							bonus = 4;
						}

					break;
				case (int) DruhKombinacie.Multiplier:
						if (winline._items.Count == 3)
						{
							bonus = 5;
						}						
						else if (winline._items.Count == 4)
						{
							bonus = 10;
						}

					break;
				case (int) DruhKombinacie.Joker:
					bonus = 0;
					if (winline._items.Count == 3)
					{
						// The count is assigned, so a Joker win during feature spins replaces
						// whatever count remained.
						_featureSpins = 5;
						OnFeatureGameStart();
					}
					else if (winline._items.Count >= 4)
					{
						_featureSpins = 8;
						OnFeatureGameStart();
					}

					break;
			}

			winline._betWinMultiplier = bonus;
		}
		#endregion
		#region EndCalculateWin
		protected override bool TryShowLevelUp()
		{
			// Level-up display is held back while feature spins remain.
			if (_featureSpins > 0)
			{
				return false;
			}

			return base.TryShowLevelUp();
		}

		protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
		{
			base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
			WinAnimationSequence = null;
			ListaBot.AnimationWinStop();
			// The first flag is true during a feature run or after a Joker bonus, and the second
			// only on the last feature spin. The risk button turns on for a normal win with no
			// WinPopupType pending, or at the end of a feature run with CurrentWin above zero.
			AfterEverySpinActions(IsFeatureSpin || _padolBonus, IsFeatureSpin && !(_featureSpins > 0), winAnimationSequenceWasKilled);
			if (((TotalWin > 0 && !IsFeatureSpin && _featureSpins <= 0) && WinPopupType == null) ||
			    (CurrentWin > 0 && IsFeatureSpin && _featureSpins <= 0))
			{
				ListaBot.RiskButton.SetActiveRiskButton(true);
				SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0, float.MaxValue, float.MaxValue, null, SoundDuckingSetting.DoNotDuck);
				ListaBot.RiskButton.CanBlink = true;
			}

			IsCountingWin = false;
			RefreshTimeScale(false);
			// Passing true re-enables every item after the line-by-line display.
			ClearWinlines(true);
			// Under autospin the next spin starts at once, unless the win sequence was killed.
			if (IsAutoSpin && !winAnimationSequenceWasKilled)
			{
				SpinButtonClick();
			}
		}

		/// <summary>
		/// Stops every win item's animation and then sets SetIsDisabled on items 0-4 of every
		/// column. They are set to disabled during line display and to enabled on a total clear.
		/// </summary>
		private void ClearWinlines(bool isTotalClear = false)
		{
			BookSelector.Clear();
			foreach (var jewelleryWinLineVo in _vyherneKombinacie)
			{
				foreach (var jewelleryValecItemScript in jewelleryWinLineVo._items)
				{
					jewelleryValecItemScript.StopAnimation();
				}
			}

			foreach (var valec in Cylinders)
			{
				for (int i = 0; i < 5; i++)
				{
					valec._valecItems[i].Item.GetComponent<JewelleryValecItemScript>().SetIsDisabled(!isTotalClear);
				}
			}

			HighlightLine.ClearLines();
		}
		#endregion

		#region Bonus



		/// <summary>
		/// Runs when the feature start panel finishes. It shows the counter with _featureSpins,
		/// hides the risk button and completes the win display. With IsWin false, the next press or
		/// autospin goes to Spin's feature path.
		/// </summary>
		public void ShowPanelStartBonusGameComplete()
		{
			FreeSpinScript.Show();
			FreeSpinScript.SetSpins(_featureSpins);
			ListaBot.RiskButton.SetActiveRiskButton(false);
			ShowWinCombinationsComplete(false);
		}

		/// <summary>
		/// Runs when the final feature window finishes. A positive CurrentWin sets IsWin, so the
		/// next press shows the win animation instead of spinning. The button shows Collect unless
		/// autospin is running.
		/// </summary>
		public void ShowPanelEndBonusGameComplete()
		{
			if (CurrentWin > 0)
			{
				IsWin = true;
				if (!IsAutoSpin)
				{
					ListaBot.SpinButtonScript.SetState(SpinButtonState.Collect);
				}

				ListaBot.RiskButton.SetActiveRiskButton(true);
			}
			FreeSpinScript.Hide();
			ShowWinCombinationsComplete(false);
		}

		#endregion

		#region GeneratorAVystupy
		[ShowAsButton]
		public void VygenerujNahodnuVyhru()
		{
			// -1 means no stored prototype is copied, so the display shows a random fill.
			NaplnValceDebug(-1, true);
			InitValce(true);
			LogniInformacieOVyhre();
		}

		/// <summary>
		/// Number of layouts each batch generator builds.
		/// </summary>
		public int GeneratorPocet = 1;
		[ShowAsButton]
		public void VygenerujPocet()
		{
			for (var i = 0; i < GeneratorPocet; i++)
			{
				NaplnValceDebug(-1, true);
				InitValce(true);
				PridajDoZoznamuVyhier();
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}

		[ShowAsButton]
		public void VygenerujPocetVersion2()
		{
			for (var i = 0; i < GeneratorPocet; i++)
			{
				NaplnValceDebugLow();
				DoplnNahodneSedmy();
				InitValce(true);
				PridajDoZoznamuVyhier();
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}

		[ShowAsButton]
		public void LogniInformacieOVyhre()
		{
			_vyherneKombinacie = new List<JewelleryWinLineVo>();
			SpocitajLines();
			SpocitajBonusy();
			RecountMultipliers();
			var winproto = VygenerujPrototype();
			if (!winproto.IsNullOrDestroyed())
			{
				Debug.Log("IsWin:" + winproto.IsWin + " BetWinMultiplier:" + winproto.BetWinMultiplier);
			}
			else
			{
				Debug.Log("nevhodny prototyp na vyhru");
			}
		}

		[ShowAsButton]
		public void PridajDoZoznamuVyhier()
		{
		}

		[ShowAsButton]
		public void ZobrazVyhruNaIndexe()
		{
			// An index past the end of the stored wins leaves the random fill on screen.
			NaplnValceDebug(ZobrazVyhruIndex, true);
			InitValce(true);
			LogniInformacieOVyhre();
		}

		/// <summary>
		/// Index into the level's WinPrototypes. NEXT and PREW step it and wrap around.
		/// </summary>
		public int ZobrazVyhruIndex = 0;

		[ShowAsButton]
		public void ZobrazVyhruNaIndexeNEXT()
		{
			ZobrazVyhruIndex++;
			var data = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
			// Example: with 10 prototypes, index 9 followed by NEXT wraps to 0, and PREW from 0
			// goes to 9.
			if (ZobrazVyhruIndex >= data.Count)
			{
				ZobrazVyhruIndex = 0;
			}

			ZobrazVyhruNaIndexe();
		}

		[ShowAsButton]
		public void ZobrazVyhruNaIndexePREW()
		{
			ZobrazVyhruIndex--;
			if (ZobrazVyhruIndex < 0)
			{
				var data = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
				ZobrazVyhruIndex = data.Count - 1;
			}

			ZobrazVyhruNaIndexe();
		}


		/// <summary>
		/// For every type from 1 to Joker, every line and lengths 2-4, it makes a low-symbol fill,
		/// sprinkles Multiplier symbols, and then writes the type into the first pocet columns
		/// along that line, using the same +1 row offset as SpocitajLines. A length of 2 is not a
		/// line win on its own.
		/// </summary>
		[ShowAsButton]
		public void GenerujPoVyhernychLiniach()
		{
			for (var winType = 1; winType <= (int) DruhKombinacie.Joker; winType++)
			{
				for (var lady = 0; lady < Lines.Count; lady++)
				{
					for (var pocet = 2; pocet <= 4; pocet++)
					{
						NaplnValceDebugLow();
						DoplnNahodneSedmy();
						for (var i = 0; i < pocet; i++)
						{
							Cylinders[i]._rotateItemsTypes[Lines[lady].Path[i] + 1] = winType;
						}

						InitValce(true);
						PridajDoZoznamuVyhier();
					}
				}
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}

		/// <summary>
		/// A single roll picks the regime. At or below 0.2, each column gets a Multiplier in a
		/// random row 1-3 with a 50 percent chance. From 0.2 to 0.6 the chance is 30 percent. Above
		/// 0.6 nothing is placed.
		/// </summary>
		private void DoplnNahodneSedmy()
		{
			var nahodnePravdepodobnosti = UnityEngine.Random.value;
			if (nahodnePravdepodobnosti <= 0.2)
			{
				foreach (var valec in Cylinders)
				{
					if (UnityEngine.Random.value <= 0.5)
					{
						valec._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = (int) DruhKombinacie.Multiplier;
					}
				}
			}
			else if (nahodnePravdepodobnosti <= 0.6)
			{
				foreach (var valec in Cylinders)
				{
					if (UnityEngine.Random.value <= 0.3)
					{
						valec._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = (int) DruhKombinacie.Multiplier;
					}
				}
			}
		}

		/// <summary>
		/// Column-number lists built by YoloCombinations.
		/// </summary>
		private List<List<int>> _combinations;

		[ShowAsButton]
		public void GenerujPoStlpcoch()
		{
			YoloCombinations();
			for (var winType = 1; winType <= (int) DruhKombinacie.Multiplier; winType++)
			{
				for (var combinationsIndex = 0; combinationsIndex < _combinations.Count; combinationsIndex++)
				{
					NaplnValceDebugLow();
					for (var nahodny = 0; nahodny < _combinations[combinationsIndex].Count; nahodny++)
					{
						if (winType == (int) DruhKombinacie.Multiplier)
						{
							Cylinders[_combinations[combinationsIndex][nahodny] - 1]._rotateItemsTypes[
								UnityEngine.Random.Range(1, 4)] = winType;
						}
						else
						{
							for (var i = 1; i < 4; i++)
							{
								for (var j = 1; j <= i; j++)
								{
									Cylinders[_combinations[combinationsIndex][nahodny] - 1]._rotateItemsTypes[j] = winType;
								}
							}
						}
					}

					InitValce(true);
					PridajDoZoznamuVyhier();
				}
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}

		private void YoloCombinations()
		{
			// Every ordered selection of distinct columns 1-4 with length 1 to 4: 4 + 12 + 24 + 24
			// = 64 lists. The numbers are 1-based, so callers subtract 1 to index Cylinders.
			_combinations = new List<List<int>>()
			{
				new List<int>() { 1 },
				new List<int>() { 2 },
				new List<int>() { 3 },
				new List<int>() { 4 },
				new List<int>() { 1, 2 },
				new List<int>() { 1, 3 },
				new List<int>() { 1, 4 },
				new List<int>() { 2, 1 },
				new List<int>() { 2, 3 },
				new List<int>() { 2, 4 },
				new List<int>() { 3, 1 },
				new List<int>() { 3, 2 },
				new List<int>() { 3, 4 },
				new List<int>() { 4, 1 },
				new List<int>() { 4, 2 },
				new List<int>() { 4, 3 },
				new List<int>() { 1, 2, 3 },
				new List<int>() { 1, 2, 4 },
				new List<int>() { 1, 3, 2 },
				new List<int>() { 1, 3, 4 },
				new List<int>() { 1, 4, 2 },
				new List<int>() { 1, 4, 3 },
				new List<int>() { 2, 1, 3 },
				new List<int>() { 2, 1, 4 },
				new List<int>() { 2, 3, 1 },
				new List<int>() { 2, 3, 4 },
				new List<int>() { 2, 4, 1 },
				new List<int>() { 2, 4, 3 },
				new List<int>() { 3, 1, 2 },
				new List<int>() { 3, 1, 4 },
				new List<int>() { 3, 2, 1 },
				new List<int>() { 3, 2, 4 },
				new List<int>() { 3, 4, 1 },
				new List<int>() { 3, 4, 2 },
				new List<int>() { 4, 1, 2 },
				new List<int>() { 4, 1, 3 },
				new List<int>() { 4, 2, 1 },
				new List<int>() { 4, 2, 3 },
				new List<int>() { 4, 3, 1 },
				new List<int>() { 4, 3, 2 },
				new List<int>() { 1, 2, 3, 4 },
				new List<int>() { 1, 2, 4, 3 },
				new List<int>() { 1, 3, 2, 4 },
				new List<int>() { 1, 3, 4, 2 },
				new List<int>() { 1, 4, 2, 3 },
				new List<int>() { 1, 4, 3, 2 },
				new List<int>() { 2, 1, 3, 4 },
				new List<int>() { 2, 1, 4, 3 },
				new List<int>() { 2, 3, 1, 4 },
				new List<int>() { 2, 3, 4, 1 },
				new List<int>() { 2, 4, 1, 3 },
				new List<int>() { 2, 4, 3, 1 },
				new List<int>() { 3, 2, 1, 4 },
				new List<int>() { 3, 2, 4, 1 },
				new List<int>() { 3, 1, 2, 4 },
				new List<int>() { 3, 1, 4, 2 },
				new List<int>() { 3, 4, 2, 1 },
				new List<int>() { 3, 4, 1, 2 },
				new List<int>() { 4, 2, 3, 1 },
				new List<int>() { 4, 2, 1, 3 },
				new List<int>() { 4, 3, 2, 1 },
				new List<int>() { 4, 3, 1, 2 },
				new List<int>() { 4, 1, 2, 3 },
				new List<int>() { 4, 1, 3, 2 }
			};
		}

		[ShowAsButton]
		public void OznacPeknePrehry()
		{
			// For each lose prototype, it clears NICE_LOOSE, displays the prototype, and sets
			// NICE_LOOSE to 1 when any column shows the same symbol in all of rows 1-3.
			var losecombinations = WinPrototypes.Instance
				.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
			for (var i = 0; i < losecombinations.Count; i++)
			{
				losecombinations[i].RemoveParameter(PrototypeConsts.NICE_LOOSE);
				NaplnValceDebug(i, false);
				InitValce(true);
				foreach (var valec in Cylinders)
				{
					if (valec._rotateItemsTypes[1] == valec._rotateItemsTypes[2] &&
					    valec._rotateItemsTypes[2] == valec._rotateItemsTypes[3])
					{
						losecombinations[i].SetParameter(PrototypeConsts.NICE_LOOSE, 1f);
					}
				}
			}
		}

		[ShowAsButton]
		public void DajPeknuPrehru()
		{
			// Displays a random lose prototype flagged by OznacPeknePrehry. At least one flagged
			// prototype must exist; with none, indexing the empty list throws.
			var losecombinations = WinPrototypes.Instance
				.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
			var pekneHry = losecombinations.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0).ToList();
			var indexomojej = losecombinations.IndexOf(pekneHry[UnityEngine.Random.Range(0, pekneHry.Count)]);
			NaplnValceDebug(indexomojej, false);
			InitValce(true);
		}

		/// <summary>
		/// Gives each column five symbols at positions 0-4, with a per-column redraw chance of
		/// 45-79 percent, since Range excludes 80. With indexVyhry of 0 or more, a stored win or
		/// lose prototype's 12 symbols are copied into rows 1-3 column by column. An index beyond
		/// the list leaves the random fill.
		/// </summary>
		private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
		{
			var valecTypes = new List<int>();
			_prewRandomType = GetRandomType();
			var pravdepodobnost = UnityEngine.Random.Range(45, 80);
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec1._rotateItemsTypes = valecTypes;
			//
			pravdepodobnost = UnityEngine.Random.Range(45, 80);
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec2._rotateItemsTypes = valecTypes;
			//
			pravdepodobnost = UnityEngine.Random.Range(45, 80);
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec3._rotateItemsTypes = valecTypes;
			//
			pravdepodobnost = UnityEngine.Random.Range(45, 80);
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedType(valecTypes, pravdepodobnost));
			}

			Valec4._rotateItemsTypes = valecTypes;
			//
			if (indexVyhry >= 0)
			{
				List<WinPrototypeVo> winCombs;
				if (isWin)
				{
					var win = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
						.WinPrototypes;
					winCombs = win;
				}
				else
				{
					var lose = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
						.LosePrototypes;
					winCombs = lose;
				}

				if (indexVyhry >= winCombs.Count)
				{
					return;
				}

				var wincombProto = winCombs[indexVyhry];
				if (wincombProto != null && wincombProto.SymbolTypes.Count >= 12)
				{
					var index = 0;
					foreach (var valec in Cylinders)
					{
						for (var i = 1; i < 4; i++)
						{
							valec._rotateItemsTypes[i] = wincombProto.SymbolTypes[index];
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the columns the same way but only with types 1-6 and an 88 percent redraw chance,
		/// so no higher type appears until other code writes one.
		/// </summary>
		private void NaplnValceDebugLow()
		{
			var valecTypes = new List<int>();
			_prewRandomType = GetRandomFruitType();
			var pravdepodobnost = 88;
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedLowType(valecTypes, pravdepodobnost));
			}

			Valec1._rotateItemsTypes = valecTypes;
			//
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedLowType(valecTypes, pravdepodobnost));
			}

			Valec2._rotateItemsTypes = valecTypes;
			//
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedLowType(valecTypes, pravdepodobnost));
			}

			Valec3._rotateItemsTypes = valecTypes;
			//
			valecTypes = new List<int>();
			for (var i = 0; i < 5; i++)
			{
				valecTypes.Add(GetRandomSelectedLowType(valecTypes, pravdepodobnost));
			}

			Valec4._rotateItemsTypes = valecTypes;
		}

		/// <summary>
		/// Builds a prototype record from the current wins and the displayed symbols. It returns
		/// null for a bonus with more than four Jokers, or for a Joker win combined with any other
		/// win. A Joker win lowers the 0-paying total by 1 for three Jokers and 2 for four, so a
		/// feature trigger is stored as -1 or -2.
		/// </summary>
		private WinPrototypeVo VygenerujPrototype()
		{
			var winCombination = new WinPrototypeVo();
			winCombination.BetWinMultiplier = 0;
			winCombination.IsWin = _vyherneKombinacie.Count >= 1;
			foreach (var combination in _vyherneKombinacie)
			{
				winCombination.BetWinMultiplier += combination._betWinMultiplier;

				if (combination._bonusCount > 4)
				{
					return null;
				}

				if (combination._symbolType == (int) DruhKombinacie.Joker && _vyherneKombinacie.Count > 1)
				{
					return null;
				}

				if (combination._symbolType == (int) DruhKombinacie.Joker)
				{
					if (combination._bonusCount == 3)
					{
						winCombination.BetWinMultiplier -= 1;
					}
					if (combination._bonusCount >= 4)
					{
						winCombination.BetWinMultiplier -= 2;
					}
				}
			}

			// Reads _valecItems indexes 1 to Count-2 of each column. Five-item columns give three
			// entries each, 12 in total, in the column order ProcessWin expects.
			for (var i = 0; i < Cylinders.Count; i++)
			for (var j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
			{
				winCombination.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
			}

			// Losing layouts get the same NICE_LOOSE flag rule as OznacPeknePrehry.
			if (!winCombination.IsWin)
			{
				winCombination.RemoveParameter(PrototypeConsts.NICE_LOOSE);
				foreach (var valec in Cylinders)
				{
					if (valec._rotateItemsTypes[1] == valec._rotateItemsTypes[2] &&
					    valec._rotateItemsTypes[2] == valec._rotateItemsTypes[3])
					{
						winCombination.SetParameter(PrototypeConsts.NICE_LOOSE, 1f);
					}
				}
			}

			return winCombination;
		}

		[ShowAsButton]
		public void GenerateYOLOEverything()
		{
			YoloCombinations();
			var bytSet = new List<int>() { 1, 2, 3 };
			for (var winType = 1; winType <= (int)DruhKombinacie.Multiplier; winType++)
			{
				for (var combinationsIndex = 0; combinationsIndex < _combinations.Count; combinationsIndex++)
				{
					NaplnValceDebug(-1, true);
					for (var pocetBytov = 0; pocetBytov < _combinations[combinationsIndex].Count; pocetBytov++)
					{
						var chcemValcovRandom = UnityEngine.Random.Range(0, 4);
						bytSet.ShuffleList();
						for (var i = 0; i < chcemValcovRandom; i++)
						{
							if (i >= 3)
							{
								continue;
							}

							Cylinders[_combinations[combinationsIndex][pocetBytov] - 1]._rotateItemsTypes
								[bytSet[i]] = winType;
						}
					}

					InitValce(true);
					PridajDoZoznamuVyhier();
				}
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}

		[ShowAsButton]
		public void GenerateYOLOEverything2Farby()
		{
			YoloCombinations();
			var bytSet = new List<int>() { 1, 2, 3 };
			for (var winType = 1; winType <= (int) DruhKombinacie.Multiplier; winType++)
			{
				for (var combinationsIndex = 0; combinationsIndex < _combinations.Count; combinationsIndex++)
				{
					NaplnValceDebug(-1, true);
					for (var pocetBytov = 0; pocetBytov < _combinations[combinationsIndex].Count; pocetBytov++)
					{
						var chcemValcovRandom = UnityEngine.Random.Range(0, 4);
						bytSet.ShuffleList();
						for (var i = 0; i < chcemValcovRandom; i++)
						{
							if (i >= 3)
							{
								continue;
							}

							Cylinders[_combinations[combinationsIndex][pocetBytov] - 1]._rotateItemsTypes
								[bytSet[i]] = winType;
						}

						for (var doplneneRandomy = 1; doplneneRandomy <= (int) DruhKombinacie.Multiplier; doplneneRandomy++)
						{
							chcemValcovRandom = UnityEngine.Random.Range(0, 4);
							bytSet.ShuffleList();
							for (var i = 0; i < chcemValcovRandom; i++)
							{
								if (i >= 3)
								{
									continue;
								}

								Cylinders[_combinations[combinationsIndex][pocetBytov] - 1]._rotateItemsTypes
									[bytSet[i]] = doplneneRandomy;
							}

							InitValce(true);
							PridajDoZoznamuVyhier();
						}
					}
				}
			}
			WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Jewellery");
		}
		#endregion

		[ShowAsButton]
		public void FeatureGameTest()
		{
			var vsetkySpiny = new List<float>();
			for (var i = 0; i < FeatureGameTestPocetTestov; i++)
			{
				vsetkySpiny.Add(0);
				var analyzaTest = new List<float>();
				for (var j = 0; j < FeatureGameTestPocetFreeSpinov; j++)
				{
					var winProto = WinPrototypes.Instance
						.GetPrototypeByBrainType(7, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
					if (winProto != null)
					{
						analyzaTest.Add(winProto.BetWinMultiplier);
						vsetkySpiny[i] += winProto.BetWinMultiplier;
					}
				}
			}

			vsetkySpiny.Sort((x, y) => x.CompareTo(y));
			var vypisText = string.Join(";", vsetkySpiny.Select(x => x.ToString()).ToArray());
			var priemertext = vsetkySpiny.Count > 0 ? vsetkySpiny.Average() : 0;
			var mintext = vsetkySpiny.Count > 0 ? vsetkySpiny.Min() : 0;
			var maxtext = vsetkySpiny.Count > 0 ? vsetkySpiny.Max() : 0;
			var info = "Pocet Testov: " + FeatureGameTestPocetTestov + "\nPocet Free Spinov: " +
			           FeatureGameTestPocetFreeSpinov + "\nPadnute nasobky: " + vypisText + "\nMin: " + mintext +
			           "\nMax: " + maxtext + "\nAverage: " + priemertext;
			Debug.Log(info);
		}

		public int FeatureGameTestPocetTestov = 100;
		public int FeatureGameTestPocetFreeSpinov = 20;
	}
}
