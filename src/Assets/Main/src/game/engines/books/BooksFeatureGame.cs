/*
 * Plans and runs a free-spin bonus round: CheckPrototype arms the round when a spin result holds
 * enough feature symbols and records its multiplier budget, and Start picks a feature symbol and
 * adds ten spins. When the GUI's first window completes, ComputeWinPrototypes spends the budget up
 * front across batches of ten planned spins that mix feature wins, classic wins, losses and
 * retriggers. GetPrototype then hands out one planned outcome per call. A retrigger calls Start
 * again while active, OnSpin counts spins down, and End shows the final win; the GUI window
 * callbacks raise OnStarted and OnEnded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.model;
using Assets.Main.src.game.common;
using static Assets.Main.src.game.common.WinPrototypes;
using UnityEngine;

namespace Assets.Main.src.game.engines.books
{
	public class BooksFeatureGame
	{
		/// <summary>
		/// Spins granted per start or retrigger, and also the size of each planned batch.
		/// </summary>
		private const int FREE_SPINS = 10;

		public Action<bool> OnStarted;

		public Action OnEnded;

		public int _featureSymbol;

		public bool CanStart { get; private set; }

		/// <summary>
		/// True once the granted spins are used up and CheckPrototype has not armed a retrigger.
		/// </summary>
		public bool IsFinished => !CanStart && IsActive && m_FeatureSpins <= 0;

		public bool IsActive { get; private set; }

		public BooksFgTrackerVo FeatureTracker;

		private int m_SymbolMinOccurance;

		private int m_FeatureSpins;

		private float m_BigWinTreshold;

		/// <summary>
		/// Budget set by CheckPrototype: the feature multiplier parameter minus the triggering
		/// spin's own bet win, e.g. 120 - 20 = 100.
		/// </summary>
		private float m_DesiredMultiplier;

		private List<WinPrototypeVo> m_MoreSpinsPrototypes = new List<WinPrototypeVo>();

		private List<WinPrototypeVo> m_FeaturePrototypes = new List<WinPrototypeVo>();

		/// <summary>
		/// Queue of planned spin outcomes, consumed from the front by GetPrototype.
		/// </summary>
		private List<WinPrototypeVo> m_TotalFeaturePrototypes;
		/// <summary>
		/// Outcomes for spins one to nine of a batch; spin ten is placed elsewhere, and null
		/// entries mark slots that later receive feature wins.
		/// </summary>
		private WinPrototypeVo[] m_SingleGamePrototypes;

		/// <summary>
		/// Win and lose prototypes that meet the trigger themselves, the pool for retrigger
		/// outcomes.
		/// </summary>
		private List<WinPrototypeVo> m_StartingPrototypes;
		private List<WinPrototypeVo> m_StartingPrototypesFiltred = new List<WinPrototypeVo>();

		/// <summary>
		/// Reused buffer that GetWinLines overwrites on every call.
		/// </summary>
		private WinPrototypeVo m_WinPrototype;

		private List<WinPrototypeVo> m_WinPrototypesBig = new List<WinPrototypeVo>();

		private List<WinPrototypeVo> m_WinPrototypesSmall = new List<WinPrototypeVo>();
		private List<WinPrototypeVo> m_ClassicWinPrototypes = new List<WinPrototypeVo>();
		private List<WinPrototypeVo> m_LosePrototypes = new List<WinPrototypeVo>();

		private BooksFeautureGamesWindowsScript m_GUI;
		private BooksFreeSpinScript m_FreeSpins;
		private SlotData m_SlotData;

		public BooksFeatureGame(BooksFeautureGamesWindowsScript gui, BooksFreeSpinScript freeSpins, SlotData slotData)
		{
			(this.m_GUI = gui).gameObject.transform.SetAsLastSibling();
			m_GUI.OnBooksWindowComplete += OnBooksWindowComplete;
			m_GUI.OnMoreSpinsWindowComplete += OnMoreSpinsWindowComplete;
			m_GUI.OnFinalWinWindowComplete += OnFinalWinWindowComplete;

			this.m_SlotData = slotData;
			(this.m_FreeSpins = freeSpins).gameObject.transform.SetAsLastSibling();
			FeatureSymbol featureSymbol = slotData.FeatureGame.FeatureSymbols[0];
			var featuredSymbolType = featureSymbol.Type;
			var minOccurance = featureSymbol.MinOccurance;
			// Only the first feature symbol decides which prototypes count as starting prototypes.
			m_StartingPrototypes = m_SlotData.WinPrototypes.Where(x => BooksFeatureGameUtils.IsStartingPrototype(x, featuredSymbolType, minOccurance)).ToList();
			m_StartingPrototypes.AddRange(m_SlotData.LosePrototypes.Where(x => BooksFeatureGameUtils.IsStartingPrototype(x, featuredSymbolType, minOccurance)).ToList());
			m_SingleGamePrototypes = new WinPrototypeVo[9];
			m_WinPrototype = new WinPrototypeVo();
			m_TotalFeaturePrototypes = new List<WinPrototypeVo>(64);
		}

		public void Start()
		{
			// Active means this is a retrigger, so the symbol, threshold and plan stay as they
			// are.
			if (IsActive)
			{
				m_GUI.ShowMoreSpinsWindow();
			}
			else
			{
				_featureSymbol = GetBestSymbol(m_DesiredMultiplier);

				m_GUI.ShowKnihyWindow(_featureSymbol);

				List<SymbolPayTable.Occurance> occurances = m_SlotData.SymbolPayTables.Find(pt => pt.ItemType == _featureSymbol).ClassicOccurances;
				// The smallest paying count becomes the number of expanded columns GetWinLines
				// requires.
				m_SymbolMinOccurance = occurances.Min(x => x.Count);
				// The second-to-last occurrence win scaled by the line definition is the big-win
				// threshold, e.g. wins 1, 5, 20, 100 with an integer line value of 10 give 200.
				float occuranceWinMultiplier2 = occurances[occurances.Count - 2].Win;
				float bigFeatureTreshold = (float)occuranceWinMultiplier2 * (int)m_SlotData.SlotStettings.LineDefinition;
				m_BigWinTreshold = bigFeatureTreshold;
			}

			// Added rather than assigned, so a retrigger extends the spins still left.
			m_FeatureSpins += FREE_SPINS;
			CanStart = false;
			IsActive = true;
			m_FreeSpins.SetSpins(m_FeatureSpins);
		}

		public void OnSpin()
		{
			--m_FeatureSpins;
			m_FreeSpins.SetSpins(m_FeatureSpins);
		}

		public void CheckPrototype(WinPrototypeVo prototype)
		{
			foreach (FeatureSymbol featuredSymbol in m_SlotData.FeatureGame.FeatureSymbols)
			{
				int count = prototype.SymbolTypes.Count(st => st == featuredSymbol.Type);

				if (count < featuredSymbol.MinOccurance)
				{
					continue;
				}

				// Any one feature symbol reaching its minimum is enough; the loop stops at the
				// first.
				CanStart = true;

				if (!IsActive)
				{
					// Skipped while active, so a retrigger never changes the budget planned at the
					// first start.
					float totalMultiplier = prototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER);
					m_DesiredMultiplier = totalMultiplier - prototype.BetWinMultiplier;
					Debug.Log($"Feature Multiplier={totalMultiplier}");
				}

				break;
			}
		}

		public List<WinLineVo> GetWinLines(WinPrototypeVo prototype, List<LineDefinitionVo> linesList)
		{
			List<WinLineVo> lines = new List<WinLineVo>();

			// Counts columns holding the chosen symbol and expands them; too few columns means no
			// feature lines at all.
			var featuredCount = BooksFeatureGameUtils.CreatePrototype(m_SlotData.SlotStettings.Size, prototype, _featureSymbol, m_WinPrototype);

			if (featuredCount < m_SymbolMinOccurance)
			{
				return lines;
			}

			BooksFeatureGameUtils.GetWinLines(m_SlotData.SlotStettings.Size, m_WinPrototype, _featureSymbol, linesList, m_SlotData.SymbolPayTables, lines);
			return lines;
		}

		public WinPrototypeVo GetPrototype()
		{
			if (m_TotalFeaturePrototypes.Count == 0)
			{
				return null;
			}

			WinPrototypeVo prototype = m_TotalFeaturePrototypes[0];
			// Removing from the front keeps the planned order; null is returned once the queue is
			// empty.
			m_TotalFeaturePrototypes.RemoveAt(0);

			return prototype;
		}

		public void End(long currnetWin)
		{
			IsActive = false;
			m_FreeSpins.Hide();
			m_GUI.ShowFinalWinWindow(currnetWin);
		}

		/// <summary>
		/// Among classic symbols, returns one whose second-to-last occurrence value fits the budget
		/// most closely, e.g. values 20, 50 and 80 with budget 50 give 50; ties are picked at
		/// random. If none fits, it falls back to a symbol with the smallest first-occurrence
		/// value.
		/// </summary>
		private int GetBestSymbol(float desiredMultiplier)
		{
			float minMultiplier = float.MaxValue;
			List<int> minMultiplierSymbols = new List<int>(8);

			float bestMultiplier = float.MinValue;
			List<int> bestMultiplierSymbols = new List<int>(8);

			foreach (SymbolPayTable payTable in m_SlotData.SymbolPayTables)
			{
				if (!payTable.IsType(ESymbolType.Classic))
				{
					continue;
				}

				float minMultiplier2 = payTable.ClassicOccurances[0].Win;
				float minMultiplier3 = (float)minMultiplier2 * (int)m_SlotData.SlotStettings.LineDefinition;

				if (minMultiplier3 < minMultiplier)
				{
					minMultiplier = minMultiplier3;
					minMultiplierSymbols.Clear();
					minMultiplierSymbols.Add(payTable.ItemType);
				}
				else if (minMultiplier3 == minMultiplier)
				{
					minMultiplierSymbols.Add(payTable.ItemType);
				}

				float maxMultiplier2 = payTable.ClassicOccurances[payTable.ClassicOccurances.Count - 2].Win;
				float maxMultiplier3 = (float)maxMultiplier2 * (int)m_SlotData.SlotStettings.LineDefinition;
				if (maxMultiplier3 > desiredMultiplier)
				{
					continue;
				}

				if (maxMultiplier3 > bestMultiplier)
				{
					bestMultiplier = maxMultiplier3;
					bestMultiplierSymbols.Clear();
					bestMultiplierSymbols.Add(payTable.ItemType);
				}
				else if (maxMultiplier3 == bestMultiplier)
				{
					bestMultiplierSymbols.Add(payTable.ItemType);
				}
			}

			if (bestMultiplierSymbols.Count > 0)
			{
				int index2 = UnityEngine.Random.Range(0, bestMultiplierSymbols.Count);
				return bestMultiplierSymbols[index2];
			}

			int index3 = UnityEngine.Random.Range(0, minMultiplierSymbols.Count);
			return minMultiplierSymbols[index3];
		}

		private void OnBooksWindowComplete()
		{
			m_FreeSpins.SetType(_featureSymbol);
			m_FreeSpins.Show();

			// Planning waits for the window so that Start has already set the feature symbol and
			// big-win threshold that preprocessing reads.
			ComputeWinPrototypes(m_DesiredMultiplier);

			if (OnStarted != null)
			{
				OnStarted(true);
				// The tracker is updated only when a listener is attached.
				FeatureTracker.UpdateSpins(FREE_SPINS);
			}
		}

		private void OnMoreSpinsWindowComplete()
		{
			if (OnStarted != null)
			{
				OnStarted(false);
				FeatureTracker.UpdateSpins(FREE_SPINS);
			}
		}

		private void OnFinalWinWindowComplete()
		{
			if (OnEnded != null)
			{
				OnEnded();
			}
		}

		private void ComputeWinPrototypes(float totalMultiplier)
		{
			m_WinPrototypesBig.Clear();
			m_WinPrototypesSmall.Clear();
			m_ClassicWinPrototypes.Clear();
			m_LosePrototypes.Clear();

			// Sorts every non-starting prototype into big, small, classic or lose pools, dropping
			// any that exceed the budget.
			PreprocessPrototypes(m_SlotData.WinPrototypes, totalMultiplier);
			PreprocessPrototypes(m_SlotData.LosePrototypes, totalMultiplier);

			FilterStartingPrototypes(totalMultiplier);

			m_TotalFeaturePrototypes.Clear();
			m_MoreSpinsPrototypes.Clear();
			m_FeaturePrototypes.Clear();
			float leftMultiplier = totalMultiplier;
			// Each pass plans one batch of ten spins; passes repeat while feature wins remain
			// affordable or a retrigger picked on spin ten still has no batch of its own.
			while (CanWinMore(leftMultiplier) || (m_MoreSpinsPrototypes.Count > 0 && m_TotalFeaturePrototypes.Count + m_MoreSpinsPrototypes.Count < (m_MoreSpinsPrototypes.Count + 1) * FREE_SPINS))
			{
				Array.Clear(m_SingleGamePrototypes, 0, m_SingleGamePrototypes.Length);

				// The integer Range excludes its maximum, giving two to four feature wins and zero
				// to two classic wins per batch.
				int numFeaturesLeft = UnityEngine.Random.Range(2, 5);
				int numClassicWinsLeft = UnityEngine.Random.Range(0, 3);

				for (int i = 0; i < FREE_SPINS; i++)
				{
					// Feature wins fill the earliest slots; since there are at most four, they
					// never reach spin ten, which has no array slot.
					if (numFeaturesLeft > 0 && CanWinMore(leftMultiplier))
					{
						List<WinPrototypeVo> prototypes = m_WinPrototypesBig.Count > 0 ? m_WinPrototypesBig : m_WinPrototypesSmall;

						int index = UnityEngine.Random.Range(0, prototypes.Count);
						WinPrototypeVo prototype = prototypes[index];
						m_FeaturePrototypes.Add(prototype);
						m_SingleGamePrototypes[i] = null;
						// A feature win costs its feature-symbol value plus its own bet win.
						leftMultiplier -= prototype.GetParameter(_featureSymbol) + prototype.BetWinMultiplier;

						// Shrinks every pool to the remaining budget so later picks cannot
						// overshoot it.
						RemoveTooBigPrototypes(leftMultiplier);

						--numFeaturesLeft;
					}
					else
					{
						// Spin ten becomes a retrigger when wins remain affordable, otherwise a
						// loss appended straight to the queue.
						if (i == 9)
						{
							if (CanWinMore(leftMultiplier) && m_StartingPrototypesFiltred.Count > 0)
							{
								int index2 = UnityEngine.Random.Range(0, m_StartingPrototypesFiltred.Count);
								WinPrototypeVo prototype2 = m_StartingPrototypesFiltred[index2];
								m_MoreSpinsPrototypes.Add(prototype2);
								leftMultiplier -= prototype2.BetWinMultiplier;
								RemoveTooBigPrototypes(leftMultiplier);
							}
							else
							{
								int index2 = UnityEngine.Random.Range(0, m_LosePrototypes.Count);
								WinPrototypeVo prototype2 = m_LosePrototypes[index2];
								m_TotalFeaturePrototypes.Add(prototype2);
							}
						}
						else
						{
							// Classic wins are used for the batch quota, or to spend leftover
							// budget once feature wins no longer fit.
							if (numClassicWinsLeft > 0 || (!CanWinMore(leftMultiplier) && leftMultiplier > 0))
							{
								if (m_ClassicWinPrototypes.Count > 0)
								{
									int index2 = UnityEngine.Random.Range(0, m_ClassicWinPrototypes.Count);
									WinPrototypeVo prototype2 = m_ClassicWinPrototypes[index2];
									m_SingleGamePrototypes[i] = prototype2;
									leftMultiplier -= prototype2.BetWinMultiplier;
									RemoveTooBigPrototypes(leftMultiplier);
									--numClassicWinsLeft;
									continue;
								}
							}

							int index3 = UnityEngine.Random.Range(0, m_LosePrototypes.Count);
							WinPrototypeVo prototype3 = m_LosePrototypes[index3];
							m_SingleGamePrototypes[i] = prototype3;
						}
					}
				}

				// Appends the nine slots including null placeholders; the order is randomised
				// next.
				m_TotalFeaturePrototypes.AddRange(m_SingleGamePrototypes);
			}

			m_TotalFeaturePrototypes = m_TotalFeaturePrototypes.OrderBy(a => UnityEngine.Random.value).ToList();

			int start = 0;
			int end = FREE_SPINS;
			// Each retrigger lands in a later ten-spin window, e.g. the first at index 0 to 9; if
			// it lands at 6, the second goes anywhere from 7 to 19.
			foreach (WinPrototypeVo prototype in m_MoreSpinsPrototypes)
			{
				int index = UnityEngine.Random.Range(start, end);
				m_TotalFeaturePrototypes.Insert(index, prototype);

				start = index + 1;
				end += FREE_SPINS;
			}

			m_FeaturePrototypes = m_FeaturePrototypes.OrderBy(a => UnityEngine.Random.value).ToList();
			// Feature wins are shuffled, then fill the null placeholders in queue order.
			foreach (WinPrototypeVo prototype in m_FeaturePrototypes)
			{
				int index = m_TotalFeaturePrototypes.IndexOf(null);
				m_TotalFeaturePrototypes[index] = prototype;
			}
		}

		private void RemoveTooBigPrototypes(float remainingMultiplier)
		{
			// Keeps only prototypes whose full cost fits the remaining budget.
			m_WinPrototypesSmall = m_WinPrototypesSmall.Where(x => x.GetParameter(_featureSymbol) + x.BetWinMultiplier <= remainingMultiplier).ToList();
			m_ClassicWinPrototypes = m_ClassicWinPrototypes.Where(x => x.BetWinMultiplier <= remainingMultiplier).ToList();
			m_WinPrototypesBig = m_WinPrototypesBig.Where(x => x.GetParameter(_featureSymbol) + x.BetWinMultiplier <= remainingMultiplier).ToList();
			FilterStartingPrototypes(remainingMultiplier);
		}

		private void FilterStartingPrototypes(float maxMultiplier)
		{
			m_StartingPrototypesFiltred.Clear();
			foreach (WinPrototypeVo prototype in m_StartingPrototypes)
			{
				// Starting prototypes that carry a feature-symbol value are never used as
				// retriggers.
				if (prototype.GetParameter(_featureSymbol) > 0)
				{
					continue;
				}

				if (prototype.BetWinMultiplier > maxMultiplier)
				{
					continue;
				}

				m_StartingPrototypesFiltred.Add(prototype);
			}
		}

		private void PreprocessPrototypes(List<WinPrototypeVo> prototypes, float totalMultiplier)
		{
			FeatureSymbol featureSymbol = m_SlotData.FeatureGame.FeatureSymbols[0];
			foreach (WinPrototypeVo prototype in prototypes)
			{
				// Starting prototypes are left out here; they are handled by
				// FilterStartingPrototypes.
				if (BooksFeatureGameUtils.IsStartingPrototype(prototype, featureSymbol.Type, featureSymbol.MinOccurance))
				{
					continue;
				}

				float betWinMultiplier = prototype.BetWinMultiplier;
				float symbolWinMultiplier = prototype.GetParameter(_featureSymbol);

				if (symbolWinMultiplier < 0)
				{
					continue;
				}

				if (symbolWinMultiplier + betWinMultiplier > totalMultiplier)
				{
					continue;
				}

				if (symbolWinMultiplier > 0)
				{
					// A value at or above the threshold from Start marks a big feature win, and
					// big wins are drawn first.
					if (symbolWinMultiplier >= m_BigWinTreshold)
					{
						m_WinPrototypesBig.Add(prototype);
					}
					else
					{
						m_WinPrototypesSmall.Add(prototype);
					}
				}
				else if (betWinMultiplier > 0)
				{
					m_ClassicWinPrototypes.Add(prototype);
				}
				else
				{
					m_LosePrototypes.Add(prototype);
				}
			}
		}

		private bool CanWinMore(float remainingMultiplier)
		{
			// True only while budget remains and some feature win is still affordable.
			return remainingMultiplier > 0 && (m_WinPrototypesSmall.Count > 0 || m_WinPrototypesBig.Count > 0);
		}
	}
}
