/*
 * Runs a red-or-black card gamble on the current level win, with up to five draws that each double
 * the stake. Init loads the win and builds the five-rung payout ladder. FadeIn slides the panel in
 * and deals the first face-down card. Each Red or Black click flips that card, settles the result
 * at once, and after the flip updates the texts and deals the next card or ends the game. A wrong
 * guess zeroes the win, and five right guesses play a maximum-win effect. Every exit writes the
 * final amount back to the level engine and closes the popup.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.components.simulator;
using Assets.NordeDor.Unity.Framework.UI.Tricks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.definitions;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;

namespace Assets.Main.src.app.screens.doubleWinCardsPopup
{
	[ScreenViewPath("DoubleWinCardsPopup")]
	public class DoubleWinCardsPopup : ScreenView
	{
		// Components
		public List<GambleItemScript> WinItemList = new List<GambleItemScript>();
		public List<CardItemScript> CardsList = new List<CardItemScript>();

		// Gameobjects
		public GameObject Panel;

		// Buttons
		public Button RedButton;
		public Button BlackButton;
		public Button CollectButton;

		public Text CollectButtonText;

		// Counters
		private long _vyhra;
		/// <summary>
		/// Counts the current step. It starts at 1 and is raised before each flip, so the card
		/// being flipped sits at index _pokusNumber - 2 and the next card to deal at _pokusNumber -
		/// 1; CardsList and WinItemList need at least five entries each.
		/// </summary>
		private int _pokusNumber = 1;
		/// <summary>
		/// Set while a card is flipping or being dealt; the Red, Black and Collect handlers ignore
		/// clicks while it is set.
		/// </summary>
		private bool _isTweening;
		/// <summary>
		/// True once a guess has missed; after that no draw or collect is accepted and the popup
		/// closes itself.
		/// </summary>
		private bool _isWrongTyp;
		/// <summary>
		/// Stops a second Collect click from reporting and closing twice.
		/// </summary>
		private bool _isCollected;

		/// <summary>
		/// Payout ladder from RedrawWinItems; after a right guess at step n, the win becomes rung n
		/// - 1.
		/// </summary>
		private long _doubleCoins1;
		private long _doubleCoins2;
		private long _doubleCoins3;
		private long _doubleCoins4;
		private long _doubleCoins5;

		// TextFieldy
		public Text CreditText;
		public Text WinCreditText;

		//vybuchaneDoplna
		public GameObject _DoPlnaAnimacia;
		public ParticleSystem _ParticleDoPlna;
		public StarAnimationImage _StarAnimation;

		// testbools
		private bool _alwaysWin;
		private bool _alwaysLoose;
		/// <summary>
		/// Only the first draw while this is zero raises the saved DoubleUpCounter, and Init does
		/// not reset it.
		/// </summary>
		private int m_CounterDoubleUp = 0;

		protected override void Awake()
		{
			base.Awake();

			// Buttons -------------
			CollectButton.onClick.AddListener(CollectButtonClick);
			RedButton.onClick.AddListener(RedButtonClick);
			BlackButton.onClick.AddListener(BlackButtonClick);
		}

		protected override void Start()
		{
			base.Start();
			SkovajKarty();
		}

		/// <summary>
		/// Hides every card and clears its face to type 0 before any draw.
		/// </summary>
		private void SkovajKarty()
		{
			foreach (CardItemScript card in CardsList)
			{
				card.gameObject.SetActive(false);
				card.SetItemType(0);
			}
		}

		/// <summary>
		/// Black guesses card type 3; nothing happens when there is no win to gamble or an
		/// animation is running.
		/// </summary>
		private void BlackButtonClick()
		{
			if (_vyhra <= 0)
			{
				return;
			}

			if (_isTweening)
			{
				return;
			}

			_isTweening = true;
			VylosujKartu(3);
			SpocitajVyhru(3);
		}

		private void RedButtonClick()
		{
			if (_vyhra <= 0)
			{
				return;
			}

			if (_isTweening)
			{
				return;
			}

			_isTweening = true;
			VylosujKartu(1);
			SpocitajVyhru(1);
		}

		/// <summary>
		/// Types 1 and 2 count as red and 3 and 4 as black. The drawn card's type is already stored
		/// when this runs, so the result is known before the flip ends. Example: Red with a drawn 2
		/// wins, and Red with a drawn 4 loses.
		/// </summary>
		private void SpocitajVyhru(int losovanaKarta)
		{
			if (losovanaKarta == 3 || losovanaKarta == 4)
			{
				if (CardsList[_pokusNumber - 2]._cardType == 3 ||
				    CardsList[_pokusNumber - 2]._cardType == 4)
				{
					TrafilSomSpravne();
				}
				else
				{
					TrafilSomNespravne();
				}
			}
			else if (losovanaKarta == 1 || losovanaKarta == 2)
			{
				if (CardsList[_pokusNumber - 2]._cardType == 1 ||
				    CardsList[_pokusNumber - 2]._cardType == 2)
				{
					TrafilSomSpravne();
				}
				else
				{
					TrafilSomNespravne();
				}
			}

			RedrawSipky();
		}

		/// <summary>
		/// Step 2 pays rung 1 and lights item 0, and so on up to step 6, which pays the top rung.
		/// </summary>
		private void TrafilSomSpravne()
		{
			_isWrongTyp = false;
			switch (_pokusNumber)
			{
				case 2:
					_vyhra = _doubleCoins1;
					WinItemList[0].SetIsActive(true);
					break;
				case 3:
					_vyhra = _doubleCoins2;
					WinItemList[1].SetIsActive(true);
					break;
				case 4:
					_vyhra = _doubleCoins3;
					WinItemList[2].SetIsActive(true);
					break;
				case 5:
					_vyhra = _doubleCoins4;
					WinItemList[3].SetIsActive(true);
					break;
				case 6:
					_vyhra = _doubleCoins5;
					WinItemList[4].SetIsActive(true);
					break;
			}
		}

		/// <summary>
		/// A miss forfeits the whole stake and unlights every rung already won.
		/// </summary>
		private void TrafilSomNespravne()
		{
			_isWrongTyp = true;
			_vyhra = 0;

			foreach (GambleItemScript gi in WinItemList)
			{
				gi.SetIsActive(false);
			}
		}

		/// <summary>
		/// Advances the step, picks a card from 1 to 4 (the upper bound of Random.Range is
		/// exclusive), stores it on the current card, and starts a 0.6 s flip.
		/// </summary>
		private void VylosujKartu(int buttonCardType)
		{
			SoundManager.PlaySFX(SoundModel.Instance.SlotRiskGame.DoubleUpCardFlip);
			_pokusNumber++;

			int randomCard = GetRandomCard();

			_alwaysWin = false;
			_alwaysLoose = false;

			// With the RISK_ALWAYS_WIN setting, the draw is replaced by a card of the colour the
			// player chose.
			if (LevelEngineBoss.Instance.RISK_ALWAYS_WIN)
			{
				_alwaysWin = true;
				_alwaysLoose = false;
			}

			// Counts one gamble session in the saved game state, on the first draw only.
			if (m_CounterDoubleUp == 0)
			{
				GameModel.Instance._GameState.DoubleUpCounter++;
				GameModel.Instance.Save();
			}

			m_CounterDoubleUp++;

			if (_alwaysWin)
			{
				if (buttonCardType == 1)
				{
					randomCard = UnityEngine.Random.Range(1, 3);
				}
				else //ciernaKarta
				{
					randomCard = UnityEngine.Random.Range(3, 5);
				}
			}

			if (_alwaysLoose)
			{
				if (buttonCardType == 1)
				{
					randomCard = UnityEngine.Random.Range(3, 5);
				}
				else //ciernaKarta
				{
					randomCard = UnityEngine.Random.Range(1, 3);
				}
			}

			CardsList[_pokusNumber - 2]._cardType = randomCard;
			CardsList[_pokusNumber - 2].ClearBlinking();

			// The card turns edge-on, shows its new face at the halfway point, turns back, and
			// then LosujSequenceComplete continues the game.
			Sequence sequence = DOTween.Sequence();
			sequence.Append(CardsList[_pokusNumber - 2].transform.DOLocalRotate(new Vector3(0, 90, 0), 0.3f));
			sequence.AppendCallback(() => { LosujSequenceOtocPolovica(randomCard); });
			sequence.Append(CardsList[_pokusNumber - 2].transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f));
			sequence.AppendCallback(LosujSequenceComplete);
		}

		private void LosujSequenceOtocPolovica(int randomCard)
		{
			CardsList[_pokusNumber - 2].SetItemType(randomCard);
		}

		/// <summary>
		/// Plays the win or loss sound after the flip. It then redraws the texts, which shows the
		/// _vyhra already settled, and deals the next card or ends the game.
		/// </summary>
		private void LosujSequenceComplete()
		{
			if (!_isWrongTyp)
			{
				SoundManager.PlaySFX(SoundModel.Instance.SlotRiskGame.DoubleUpCardWin);
			}
			else
			{
				SoundManager.PlaySFX(SoundModel.Instance.SlotRiskGame.DoubleUpCardLoose);
			}

			RedrawText();
			PridajKartu();
		}

		private void PridajKartu()
		{
			// Blocks input until the next card has landed, even though RedrawText has just enabled
			// the buttons.
			_isTweening = true;

			// A new card flies in from (160, 400) while unwinding a half turn, and
			// PridajKartuComplete unlocks input once it lands.
			if (_pokusNumber < 6 && !_isWrongTyp)
			{
				SoundManager.PlaySFX(SoundModel.Instance.SlotRiskGame.DoubleUpCardAdd);
				CardsList[_pokusNumber - 1].gameObject.SetActive(true);

				Sequence sequence = DOTween.Sequence();
				sequence.Insert(0, CardsList[_pokusNumber - 1].transform
					.DOLocalMove(new Vector3(160f, 400f, 0f), 0.3f).From());

				sequence.Insert(0, CardsList[_pokusNumber - 1].transform
					.DOLocalRotate(new Vector3(0f, 0f, -180f), 0.3f).From());

				sequence.AppendCallback(PridajKartuComplete);
			}
			else if (_pokusNumber >= 6 && !_isWrongTyp && _vyhra > 0)
			{
				// Five right guesses in a row end here with the maximum-win effect instead of
				// another card.
				VybuchaneNaMax();
			}
			else
			{
				// A miss ends the game with a zero win, as does the first deal when the starting
				// win is already zero.
				AnalyticsWrapper.ReportRisk(ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance.CurrentLevelEngine.CurrentWin,
					_vyhra, _pokusNumber);
				Finish();
			}
		}

		/// <summary>
		/// Writes the final win back and closes, even though _isCollected may still be false.
		/// </summary>
		private void Finish()
		{
			_isTweening = false;
			Collect();
			ClosePopup();
		}

		private void VybuchaneNaMax()
		{
			_DoPlnaAnimacia.SetActive(true);
			_ParticleDoPlna.Clear();
			_ParticleDoPlna.Play();
			SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimSedma5);

			Sequence sequence = DOTween.Sequence();
			// Keeps the effect on screen for 6 s before finishing.
			sequence.InsertCallback(6.0f, Finish);

			AnalyticsWrapper.TrackDoubleRewardMax(_doubleCoins5);
			AnalyticsWrapper.ReportRisk(ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance.CurrentLevelEngine.CurrentWin,
				_vyhra, _pokusNumber);
		}

		/// <summary>
		/// Marks the newly dealt card as the one to guess and releases input.
		/// </summary>
		private void PridajKartuComplete()
		{
			CardsList[_pokusNumber - 1]._isBlinking = true;
			_isTweening = false;
		}

		/// <summary>
		/// Amounts are shown with thousands separators, e.g. 1234567 shows as "$1,234,567".
		/// </summary>
		private void RedrawText()
		{
			CreditText.text = string.Concat("$",
				string.Format("{0:#,##0}", ProfileHelper.GetSoftCurrency()));
			WinCreditText.text = string.Concat("$",
				string.Format("{0:#,##0}", _vyhra));

			if (_isWrongTyp)
			{
				RedButton.interactable = false;
				BlackButton.interactable = false;

				CollectButtonText.text = "EXIT";
			}
			else
			{
				RedButton.interactable = true;
				BlackButton.interactable = true;

				CollectButtonText.text = "TAKE";

				// After the fifth draw no further guess is possible.
				if (_pokusNumber > 5)
				{
					RedButton.interactable = false;
					BlackButton.interactable = false;
				}
			}
		}

		// Popup View
		public override bool CanClose()
		{
			// The popup cannot be closed from outside; it leaves only through Collect, Finish or
			// the back action.
			return false;
		}

		public override void NavigationBackClicked()
		{
			// Back navigation behaves like pressing Collect, so its guards apply as well.
			CollectButtonClick();
		}

		public void CollectButtonClick()
		{
			if (_isTweening)
			{
				return;
			}

			if (_isWrongTyp)
			{
				return;
			}

			// At step 6 or above the maximum-win path finishes the game, so a manual collect is
			// ignored.
			if (_pokusNumber >= 6)
			{
				return;
			}

			if (_isCollected)
			{
				return;
			}

			_isCollected = true;

			// A collect before any draw is not reported as a gamble.
			if (_pokusNumber != 1)
			{
				AnalyticsWrapper.ReportRisk(ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance.CurrentLevelEngine.CurrentWin,
					_vyhra, _pokusNumber);
			}

			Collect();
			ClosePopup();
		}

		private void Collect()
		{
			RedButton.interactable = false;
			BlackButton.interactable = false;
			CollectButton.interactable = false;

			// Replaces the level's current win with the gamble result, which is 0 after a miss.
			LevelScreenView.Instance.CurrentLevelEngine.CurrentWin = _vyhra;
		}

		/// <summary>
		/// Waits 1 s, slides the panel up to y = 800 over 0.8 s, and then calls Exit.
		/// </summary>
		public void ClosePopup()
		{
			Sequence sequence = DOTween.Sequence();
			sequence.Insert(1.0f,
				Panel.transform.DOLocalMoveY(800.0f, 0.8f, false)
				.SetEase(Ease.Linear));

			sequence.AppendCallback(Exit);
		}

		/// <summary>
		/// Closes the popup first and then tells the level engine that the gamble is over.
		/// </summary>
		private void Exit()
		{
			ScreenHolder.Instance.CloseLastPopup(true);
			LevelScreenView.Instance.CurrentLevelEngine.DoubleUpComplete();
		}

		private int GetRandomCard()
		{
			return UnityEngine.Random.Range(1, 5);
		}

		public override void FadeIn()
		{
			Panel.transform.localPosition = new Vector3(0.0f, 800.0f, 0.0f);

			Panel.transform.DOLocalMoveY(0.0f, 0.4f, false)
				.SetEase(Ease.Linear)
				.OnComplete(FadeInComplete);
		}

		/// <summary>
		/// Deals the first card and enables the buttons; this is the only place that enables
		/// Collect.
		/// </summary>
		private void FadeInComplete()
		{
			PridajKartu();
			RedButton.interactable = true;
			BlackButton.interactable = true;
			CollectButton.interactable = true;

			RedrawSipky();
		}

		/// <summary>
		/// Each rung doubles the one before it. The fifth is scaled by 1.3 and rounded to a
		/// size-dependent step. Example: a win of 50 gives 100, 200, 400, 800 and 1600, and 1600 ×
		/// 1.3 = 2080 rounds to 2000.
		/// </summary>
		private void RedrawWinItems()
		{
			_doubleCoins1 = 0;
			_doubleCoins2 = 0;
			_doubleCoins3 = 0;
			_doubleCoins4 = 0;
			_doubleCoins5 = 0;

			_doubleCoins1 = _vyhra;
			_doubleCoins1 *= 2;

			_doubleCoins2 = _doubleCoins1;
			_doubleCoins2 *= 2;

			_doubleCoins3 = _doubleCoins2;
			_doubleCoins3 *= 2;

			_doubleCoins4 = _doubleCoins3;
			_doubleCoins4 *= 2;

			_doubleCoins5 = _doubleCoins4;
			_doubleCoins5 *= 2;

			// Below 100 the top rung rounds to tens, and from 100 to 1000 to hundreds. Above 1000,
			// 10000 and 100000 it rounds to thousands, ten-thousands and hundred-thousands; the
			// first matching range wins.
			if (_doubleCoins5 < 100)
			{
				_doubleCoins5 = ((long) Math.Round(_doubleCoins5 * 1.3f / 10f)) * 10;
			}
			else if (_doubleCoins5 > 100000)
			{
				_doubleCoins5 = ((long) Math.Round(_doubleCoins5 * 1.3f / 100000f)) * 100000;
			}
			else if (_doubleCoins5 > 10000)
			{
				_doubleCoins5 = ((long) Math.Round(_doubleCoins5 * 1.3f / 10000f)) * 10000;
			}
			else if (_doubleCoins5 > 1000)
			{
				_doubleCoins5 = ((long) Math.Round(_doubleCoins5 * 1.3f / 1000f)) * 1000;
			}
			else
			{
				_doubleCoins5 = ((long) Math.Round(_doubleCoins5 * 1.3f / 100f)) * 100;
			}

			WinItemList[0].SetIsActive(false);
			WinItemList[0].CoinsText.text = string.Format("${0:#,##0}", _doubleCoins1);

			WinItemList[1].SetIsActive(false);
			WinItemList[1].CoinsText.text = string.Format("${0:#,##0}", _doubleCoins2);

			WinItemList[2].SetIsActive(false);
			WinItemList[2].CoinsText.text = string.Format("${0:#,##0}", _doubleCoins3);

			WinItemList[3].SetIsActive(false);
			WinItemList[3].CoinsText.text = string.Format("${0:#,##0}", _doubleCoins4);

			WinItemList[4].SetIsActive(false);
			WinItemList[4].CoinsText.text = string.Format("${0:#,##0}", _doubleCoins5);
		}

		/// <summary>
		/// Highlights the rung that the next right guess would pay, and none after a miss or at
		/// step 6.
		/// </summary>
		private void RedrawSipky()
		{
			for (int i = 0; i < WinItemList.Count; i++)
			{
				WinItemList[i].PreviewMode(false);
			}

			if (_pokusNumber <= 5 && !_isWrongTyp)
			{
				WinItemList[_pokusNumber - 1].PreviewMode(true);
			}
		}

		/// <summary>
		/// Resets the round from the level's current win, with all buttons disabled until
		/// FadeInComplete enables them.
		/// </summary>
		public override void Init()
		{
			_alwaysWin = false;
			_alwaysLoose = false;

			_pokusNumber = 1;
			_isWrongTyp = false;
			_isCollected = false;

			_vyhra = LevelScreenView.Instance.CurrentLevelEngine.CurrentWin;
			RedrawSipky();

			RedButton.interactable = false;
			BlackButton.interactable = false;
			CollectButton.interactable = false;

			RedrawWinItems();
			RedrawText();

			SkovajKarty();

			_DoPlnaAnimacia.SetActive(false);
			base.Init();
		}
	}
}
