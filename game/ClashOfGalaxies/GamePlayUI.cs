/*
 * Runs the in-game HUD and the end-of-level flow, and has one static Instance that other game code
 * uses. Awake subscribes to LevelManager's score and game-state events. The first GameOver or
 * Victory event starts a timed chain: slow time, a dark fade and a particle burst, then the result
 * panel, where the collected gold and gems are saved. Slow motion is driven by messages. The
 * fade-in message darkens the screen, drops Time.timeScale toward 0.1 and shows the item sprites,
 * and the fade-out message reverses all three. Pause, resume and leaving the level save and
 * restore the time scale and the fade around these tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using SkyGameKit;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using TMPro;
using com.ootii.Messages;
using MyTools;

namespace ClashOfGalaxies
{
	public class GamePlayUI : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so callers reading Instance before this object wakes get null. Each new
		/// instance replaces the previous one.
		/// </summary>
		private static GamePlayUI _instance;

		public Player player;

		[SerializeField]
		GameOverUI gameOverUI;
		[SerializeField]
		VictoryUI victoryUI;

		[SerializeField]
		GameObject gameoverPanel;
		[SerializeField]
		GameObject victoryPanel;

		[SerializeField]
		GameoverAnimation gameoverAnimation;
		[SerializeField]
		VictoryAnimation victoryAnimation;

		[SerializeField]
		TextMeshProUGUI txtGameoverHighScore;
		[SerializeField]
		TextMeshProUGUI txtGameoverScore;
		[SerializeField]
		TextMeshProUGUI txtGameoverGold;
		[SerializeField]
		TextMeshProUGUI txtGameoverGem;

		[SerializeField]
		TextMeshProUGUI txtVictoryHighScore;
		[SerializeField]
		TextMeshProUGUI txtVictoryScore;
		[SerializeField]
		TextMeshProUGUI txtVictoryGold;
		[SerializeField]
		TextMeshProUGUI txtVictoryGem;

		[SerializeField]
		TextMeshProUGUI txtWaveInfo;

		[SerializeField]
		Image fadeImage;

		[SerializeField]
		SpriteRenderer leftItemImage;
		[SerializeField]
		SpriteRenderer middleItemImage;
		[SerializeField]
		SpriteRenderer rightItemImage;
		[SerializeField]
		PlayerItems playerItems;

		[SerializeField]
		Image healthBar;
		[SerializeField]
		Image bossHealthBar;

		[SerializeField]
		TextMeshProUGUI txtScore;

		[SerializeField]
		CircleCollider2D[] itemsColliders;
		[SerializeField]
		float fadeItemsTime = 1.5f;

		/// <summary>
		/// Stays false until 1.5 seconds into a victory, and the public getter reports it.
		/// </summary>
		bool isAutoCollectGoldGem;
		bool isEndGame;
		bool isGamePause;
		[SerializeField]
		Image playerDamageImg;
		[SerializeField]
		GameObject pauseGamePanel;

		[SerializeField]
		ParticleSystem _gameoverParticle;
		[SerializeField]
		ParticleSystem _victoryParticle;

		[SerializeField]
		Button btnGameOverX2Coin;
		[SerializeField]
		Button btnVictoryX2Coin;

		[SerializeField]
		TextMeshProUGUI txtCollectedGold;
		[SerializeField]
		TextMeshProUGUI txtCollectedGem;

		/// <summary>
		/// Gold and gems picked up during this level. They are only added to the saved totals when
		/// the result panel opens.
		/// </summary>
		int collectedGold;
		int collectedGem;

		int droppingGold;
		public int DroppingGold
		{
			get
			{
				return droppingGold;
			}
		}

		bool canFadeInSlowMotion = false;
		bool canFadeOutSlowMotion = false;
		int powerLevel = 0;
		float difficultFactor = 1f;
		public float DifficultFactor
		{
			get
			{
				return difficultFactor;
			}
		}
		int currentScore = 0;
		/// <summary>
		/// The time scale in effect when pause was pressed. Resume puts it back, so a pause during
		/// slow motion returns to slow motion and not to 1.
		/// </summary>
		float pauseTimeScale = 0;
		float pauseFadeAlpha;
		bool pauseFadeShown;

		public bool IsAutoCollectGoldGem
		{
			get
			{
				return isAutoCollectGoldGem;
			}
		}

		public bool IsEndGame
		{
			get
			{
				return isEndGame;
			}
		}

		public bool IsGamePause
		{
			get
			{
				return isGamePause;
			}
		}

		public int CollectedGold
		{
			get
			{
				return collectedGold;
			}
		}

		/// <summary>
		/// Handles to the end-of-game delayed calls, kept so OnDisable can cancel any that have not
		/// run yet.
		/// </summary>
		LTDescr delayTween1;
		LTDescr delayTween2;

		[SerializeField]
		Difficulty difficulty;

		public int PowerLevel
		{
			get
			{
				// Clamped on read. A stored value of 6 reads as 4, and 0 reads as 1.
				return Mathf.Clamp(powerLevel, 1, 4);
			}
		}

		void Awake()
		{
			_instance = this;
			isAutoCollectGoldGem = false;

			if (SoundManager.Instance != null)
				SoundManager.Instance.SetVolume(1f);
			
			if (MusicManager.Instance != null)
				MusicManager.Instance.PlayMusic(MusicManager.Instance.bg_gameplay, true);

			// Computed once per level from the current stage and the map's difficulty entry.
			difficultFactor = GetDifficultFactor();
			powerLevel = 1;

			// The score label is only refreshed while it is active. currentScore is always kept,
			// because it is the value written out as the final score.
			LevelManager.Instance.OnScoreChange += t => {
				currentScore = t;
				if (txtScore.gameObject.activeInHierarchy)
				{
					txtScore.text = GetScoreString(t);
				}
			};

			LevelManager.Instance.OnGameStateChange += (i) => {
				
				// Only the first state change is handled; isEndGame makes later GameOver or Victory
				// events no-ops, so defeat and victory never both run.
				if (!isEndGame)
				{
					MessageDispatcher.SendMessage(EventID.GamePlayerUI.OnFadeOutSlowMotion.ToString());
					isEndGame = true;

					if (i == GameStateType.GameOver)
					{
						// The first 2-second delay runs on game time. The second one ignores time
						// scale, because by then timeScale has been set to 0.2 and a scaled 2
						// seconds would take 10 real seconds.
						delayTween1 = LeanTween.delayedCall(2f, () =>
						{
							MusicManager.Instance.PlayMusic(MusicManager.Instance.game_over, false);
							SoundManager.Instance.SetVolume(1f);

							Time.timeScale = 0.2f;
							fadeImage.gameObject.SetActive(true);
							fadeImage.color = fadeImage.color.GetColorWithAlpha(0.9f);

							PoolManager.Pools["ExplosionPool"].Spawn(_gameoverParticle, new Vector3(0f, 4f, 0f), Quaternion.identity);

							delayTween2 = LeanTween.delayedCall(2f, () => {
								gameoverAnimation.PlayGameoverAnimation();
								UpdateGameoverUI();
							}).setIgnoreTimeScale(true);
						});
					}
					else if (i == GameStateType.Victory)
					{
						// The shield goes up before the victory move. Auto-collect of drops turns
						// on after 1.5 seconds, and TakeUntilDisable drops that timer if this
						// object is disabled first.
						player.ActiveShield();

						var delayTime = TimeSpan.FromSeconds(1.5f);
						Observable.Timer(delayTime)
							.TakeUntilDisable(this)
							.Subscribe(_ =>
							{
								isAutoCollectGoldGem = true;
							});

						player.MovingForwardWhenVictory(() => {
							MusicManager.Instance.PlayMusic(MusicManager.Instance.victory, false);
							SoundManager.Instance.SetVolume(1f);

							Time.timeScale = 0.2f;
							fadeImage.gameObject.SetActive(true);
							fadeImage.color = fadeImage.color.GetColorWithAlpha(0.9f);

							PoolManager.Pools["ExplosionPool"].Spawn(_victoryParticle, new Vector3(0f, 4f, 0f), Quaternion.identity);

							delayTween1 = LeanTween.delayedCall(2f, () => {
								victoryAnimation.PlayVictoryAnimation();
								UpdateVictoryUI();
							}).setIgnoreTimeScale(true);
						});
					}
				}
			};
		}

		void UpdateGameoverUI()
		{
			GameManager.Instance.SetFinalScore(currentScore);
			// Writes this level's pickups into the saved totals. A completed rewarded ad later
			// adds collectedGold a second time, which doubles it.
			GameManager.Instance.AddOrSubtractGold(collectedGold);
			GameManager.Instance.AddOrSubtractGem(collectedGem);

			gameOverUI.ShowUI();
			gameoverPanel.SetActive(true);

			// double coin btn
			btnGameOverX2Coin.interactable = EasyMobile.AdManager.IsRewardedAdReady();

			// Each counter animates up from 0 over half a second.
			txtGameoverHighScore.DOTextInt(0, GameManager.Instance.GetHighScore(), 0.5f);
			txtGameoverScore.DOTextInt(0, currentScore, 0.5f);
			txtGameoverGold.DOTextInt(0, collectedGold, 0.5f);
			txtGameoverGem.DOTextInt(0, collectedGem, 0.5f);

			// log lose
			FirebaseLogger.LogLevelFail(GameManager.Instance.CurrentStage, LevelManager.enemySpawned.Count.ToString());
		}

		void UpdateVictoryUI()
		{
			GameManager.Instance.SetFinalScore(currentScore);
			// Victory also checks for a level unlock before adding currency, which is the only
			// difference in the saving steps from the game-over path.
			GameManager.Instance.CheckUnlockLevelOnVictory();
			GameManager.Instance.AddOrSubtractGold(collectedGold);
			GameManager.Instance.AddOrSubtractGem(collectedGem);

			victoryUI.ShowUI();
			victoryPanel.SetActive(true);

			// double coin btn
			btnVictoryX2Coin.interactable = EasyMobile.AdManager.IsRewardedAdReady();

			txtVictoryHighScore.DOTextInt(0, GameManager.Instance.GetHighScore(), 0.5f);
			txtVictoryScore.DOTextInt(0, currentScore, 0.5f);
			txtVictoryGold.DOTextInt(0, collectedGold, 0.5f);
			txtVictoryGem.DOTextInt(0, collectedGem, 0.5f);

			// log win
			FirebaseLogger.LogLevelComplete(GameManager.Instance.CurrentStage);
		}

		public void IncreasePowerLevel()
		{
			powerLevel += 1;
			MessageDispatcher.SendMessage(EventID.ON_INCREASE_POWER_LEVEL);
		}

		void Start()
		{
			// Both listeners are removed again in OnDestroy with the same arguments.
			MessageDispatcher.AddListener(EventID.GamePlayerUI.OnFadeInSlowMotion.ToString(), OnFadeInSlowMotion, true);
			MessageDispatcher.AddListener(EventID.GamePlayerUI.OnFadeOutSlowMotion.ToString(), OnFadeOutSlowMotion, true);
		}

		void OnFadeInSlowMotion(IMessage msg)
		{
			fadeImage.gameObject.SetActive(true);

			// Cancels running fade and time-scale tweens so an earlier fade-out cannot fight this
			// one. Cancelling on gameObject also stops any item-fade tween on it.
			LeanTween.cancel(fadeImage.rectTransform);
			LeanTween.cancel(gameObject);

			// Durations scale with the distance left, so the fade keeps a steady rate. From alpha
			// 0 the fade to 0.5 takes 1 second, and from alpha 0.25 it takes 0.5 seconds. Time
			// scale goes from 1 to 0.1 in (1 − 0.1) / 0.9 = 1 second.
			LeanTween.alpha(fadeImage.rectTransform, 0.5f, (0.5f - fadeImage.color.a) / 0.5f)
				.setEase(LeanTweenType.easeOutCirc)
				.setIgnoreTimeScale(true);
			LeanTween.value(gameObject, Time.timeScale, 0.1f, (Time.timeScale - 0.1f) / 0.9f)
				.setIgnoreTimeScale(true)
				.setOnUpdate((float timeScale) =>
			{
				Time.timeScale = timeScale;
			});
			FadeInPlayerItems();
		}

		void OnFadeOutSlowMotion(IMessage msg)
		{
			LeanTween.cancel(fadeImage.rectTransform);
			LeanTween.cancel(gameObject);

			// At alpha 0.5 this takes 1 second, and time scale goes from 0.1 back to 1 in 1
			// second. The fade image is only deactivated once time is back to normal.
			LeanTween.alpha(fadeImage.rectTransform, 0f, (fadeImage.color.a / 0.5f))
				.setEase(LeanTweenType.easeOutCubic)
				.setIgnoreTimeScale(true);
			LeanTween.value(gameObject, Time.timeScale, 1f, (1f - Time.timeScale) / 0.9f)
				.setIgnoreTimeScale(true)
				.setOnUpdate((float timeScale) =>
			{
				Time.timeScale = timeScale;
			})
				.setOnComplete(() =>
			{
				fadeImage.gameObject.SetActive(false);
			});

			FadeOutPlayerItems();
		}

		void FadeInPlayerItems()
		{
			// The middle sprite's alpha sets the start value and the duration for all three
			// sprites. From alpha 0 with fadeItemsTime 1.5, the duration is 1 / 1.5 ≈ 0.67
			// seconds. Inactive sprites are skipped.
			LeanTween.value(gameObject, middleItemImage.color.a, 1f, (1f - middleItemImage.color.a) / (fadeItemsTime))
				.setIgnoreTimeScale(true)
				.setEase(LeanTweenType.easeOutCubic)
				.setOnUpdate((float value) =>
				{
					if (leftItemImage.gameObject.activeInHierarchy)
						leftItemImage.color = leftItemImage.color.GetColorWithAlpha(value);
					if (middleItemImage.gameObject.activeInHierarchy)
						middleItemImage.color = middleItemImage.color.GetColorWithAlpha(value);
					if (rightItemImage.gameObject.activeInHierarchy)
						rightItemImage.color = rightItemImage.color.GetColorWithAlpha(value);
				});
		}

		void FadeOutPlayerItems()
		{
			LeanTween.value(gameObject, middleItemImage.color.a, 0f, middleItemImage.color.a / (fadeItemsTime))
				.setIgnoreTimeScale(true)
				.setEase(LeanTweenType.easeOutCubic)
				.setOnUpdate((float value) =>
				{
					if (leftItemImage.gameObject.activeInHierarchy)
						leftItemImage.color = leftItemImage.color.GetColorWithAlpha(value);
					if (middleItemImage.gameObject.activeInHierarchy)
						middleItemImage.color = middleItemImage.color.GetColorWithAlpha(value);
					if (rightItemImage.gameObject.activeInHierarchy)
						rightItemImage.color = rightItemImage.color.GetColorWithAlpha(value);
				})
				.setOnComplete(() =>
					{
						// If the player still has to use an item when the items are hidden, items
						// are released at once. That can start slow motion again.
						if (playerItems.IsWaitingForUseItem)
						{
							StartCoroutine(ReleaseItemsAfter(0f));
						}
					});
		}

		public void DealWithPressButtonPause(Vector2 pos, LayerMask layerMask)
		{
			if (isGamePause)
				return;
			
			// A zero-direction raycast from the touch's world point hits only a collider lying
			// under that point on the given layers.
			var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), Vector2.zero, 100f, layerMask);
			if (hit.collider != null && hit.collider.CompareTag("ButtonPause"))
			{
				isGamePause = true;
				pauseTimeScale = Time.timeScale;
				Time.timeScale = 0;

				// The fade is kept too, so resuming puts the screen back as it was.
				pauseFadeAlpha = fadeImage.color.a;
				pauseFadeShown = fadeImage.gameObject.activeSelf;
				fadeImage.gameObject.SetActive(true);
				fadeImage.color = fadeImage.color.GetColorWithAlpha(0.9f);

				pauseGamePanel.SetActive(true);
				// Pausing all tweens also freezes slow-motion and end-game delayed calls, and
				// resumeAll continues them.
				LeanTween.pauseAll();

				SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
			}
		}

		public void PressButtonResume()
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

			isGamePause = false;
			Time.timeScale = pauseTimeScale;
			fadeImage.color = fadeImage.color.GetColorWithAlpha(pauseFadeAlpha);
			fadeImage.gameObject.SetActive(pauseFadeShown);

			pauseGamePanel.SetActive(false);
			LeanTween.resumeAll();
		}

		public void PressButtonBackToSelectLevel()
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

			// transition sence
			Time.timeScale = 1;
			LoadingScene.Instance.LoadScene("SelectLevel");

			victoryAnimation.gameObject.SetActive(false);
			gameoverAnimation.gameObject.SetActive(false);

			// show inter
			if (EasyMobile.AdManager.IsInterstitialAdReady() && GameManager.Instance.CurrentStage != 1 && PlayerPrefs.GetInt("remove_ads", 0) == 0)
			{
				EasyMobile.AdManager.ShowInterstitialAd();
			}
		}

		public void PressButtonDoubleCoin()
		{
			// The reward itself is not granted here. It comes from OnRewardedVideoCompleted when
			// the ad network reports completion.
			if (EasyMobile.AdManager.IsRewardedAdReady())
			{
				EasyMobile.AdManager.ShowRewardedAd();
			}

			SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventSelectContent,
				"rewarded_video",
				"click_double_coin");
		}

		void OnEnable()
		{
			EasyMobile.AdManager.RewardedAdCompleted += OnRewardedVideoCompleted;
		}

		void OnDisable()
		{
			// Stops wave-info and item-release coroutines and cancels pending end-game calls, so
			// none of them runs against a disabled UI.
			StopAllCoroutines();
			EasyMobile.AdManager.RewardedAdCompleted -= OnRewardedVideoCompleted;

			if (delayTween1 != null)
				LeanTween.cancel(delayTween1.uniqueId);
			if (delayTween2 != null)
				LeanTween.cancel(delayTween2.uniqueId);
		}

		void OnRewardedVideoCompleted(EasyMobile.RewardedAdNetwork network, EasyMobile.AdLocation location)
		{
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventSelectContent,
				"rewarded_video",
				"receive_double_coin");
			
			int doubleCollectedGold = collectedGold * 2;
			// collectedGold was already saved once when the panel opened, so adding it again gives
			// double. With 30 collected, the label counts from 30 to 60 and the saved total grows
			// by 30 more.
			GameManager.Instance.AddOrSubtractGold(collectedGold);

			if (gameoverPanel.activeInHierarchy)
			{
				btnGameOverX2Coin.interactable = false;
				txtGameoverGold.DOTextInt(collectedGold, doubleCollectedGold, 0.5f);
			}
			
			if (victoryPanel.activeInHierarchy)
			{
				btnVictoryX2Coin.interactable = false;
				txtVictoryGold.DOTextInt(collectedGold, doubleCollectedGold, 0.5f);
			}
		}

		public void UpdateHealthBar(float fillAmount)
		{
			healthBar.fillAmount = fillAmount;
		}

		public void UpdateBossHealthBar(float fillAmount)
		{
			bossHealthBar.fillAmount = fillAmount;
		}

		public void ShowBossHealthBar()
		{
			bossHealthBar.transform.parent.gameObject.SetActive(true);
		}

		void EnableItemsColliders()
		{
			for (int i = 0; i < itemsColliders.Length; i++)
			{
				itemsColliders[i].enabled = true;
			}
		}

		public void DisableItemsColliders()
		{
			for (int i = 0; i < itemsColliders.Length; i++)
			{
				itemsColliders[i].enabled = false;
			}
		}

		void OnDestroy()
		{
			MessageDispatcher.RemoveListener(EventID.GamePlayerUI.OnFadeInSlowMotion.ToString(), OnFadeInSlowMotion, true);
			MessageDispatcher.RemoveListener(EventID.GamePlayerUI.OnFadeOutSlowMotion.ToString(), OnFadeOutSlowMotion, true);
			// Keeps a slowed or paused time scale from carrying over after this UI is gone.
			Time.timeScale = 1;
		}

		string GetScoreString(int score)
		{
			// Splits the score into groups of three digits. For example, 1234567 gives 1, 234 and
			// 567, shown as "001 234 567".
			int[] scoreArray = new int[3];
			scoreArray[0] = score / 1000000;
			scoreArray[1] = (score % 1000000) / 1000;
			scoreArray[2] = score % 1000;
			return Get000String(scoreArray[0]) + " " + Get000String(scoreArray[1]) + " " + Get000String(scoreArray[2]);
		}

		string Get000String(int number)
		{
			// Pads to three digits: 7 becomes "007" and 42 becomes "042".
			if (number < 10)
				return "00" + number;
			if (number < 100)
				return "0" + number;
			return number.ToString();
		}

		public void SetCollectedGold(int amount)
		{
			txtCollectedGold.DOTextInt(collectedGold, collectedGold + amount, 0.5f);
			collectedGold += amount;
			// Each gold picked up also adds 100 to the score, so 5 gold adds 500.
			LevelManager.Score += amount * 100;
		}

		public void SetCollectedGem(int amount)
		{
			txtCollectedGem.DOTextInt(collectedGem, collectedGem + amount, 0.5f);
			collectedGem += amount;
		}

		public void IncreaseDroppingGold()
		{
			// Each call raises droppingGold by a fixed 9.
			droppingGold += 9;
		}

		public void PlayPlayerDamageEffect()
		{
			playerDamageImg.gameObject.SetActive(true);
			LeanTween.cancel(playerDamageImg.rectTransform);
			// Flashes the damage overlay to full in 0.2 seconds and back out in 0.2 seconds, on
			// unscaled time so the flash stays quick in slow motion.
			LeanTween.alpha(playerDamageImg.rectTransform, 1f, 0.2f)
				.setIgnoreTimeScale(true)
				.setOnComplete(() => {
					LeanTween.alpha(playerDamageImg.rectTransform, 0f, 0.2f)
						.setIgnoreTimeScale(true)
						.setOnComplete(() => {
							playerDamageImg.gameObject.SetActive(false);
						});
				});
		}

		IEnumerator fadeWaveInfo;
		public void ShowWaveInfo(string info)
		{
			txtWaveInfo.text = info;
			// Each call starts a new coroutine, and each finished run calls NextWave once.
			fadeWaveInfo = FadeWaveInfo();
			StartCoroutine(fadeWaveInfo);
		}

		public bool IsFullHP()
		{
			// Reads the bar's fill rather than a health value, so it is only accurate if
			// UpdateHealthBar was given the current fraction.
			return healthBar.fillAmount >= 1f;
		}

		float GetDifficultFactor()
		{
			// Stage thresholds give a base factor, and the map's difficulty entry then multiplies
			// it. For example, stage 20 gives 3.28, and a map entry of 3 makes that 13.12.
			float factor = 1f;

			// difficulty base on level
			if (GameManager.Instance.CurrentStage >= 24)
			{
				factor = 4.12f;
			}
			else if (GameManager.Instance.CurrentStage >= 18)
			{
				factor = 3.28f;
			}
			else if (GameManager.Instance.CurrentStage >= 12)
			{
				factor = 2.52f;
			}
			else if (GameManager.Instance.CurrentStage >= 6)
			{
				factor = 1.76f;
			}
			else
			{
				factor = 1f;
			}

			// difficulty base on map
			if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
			{
				factor *= 2;
			}
			else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 3)
			{
				factor *= 4;
			}

			return factor;
		}

		IEnumerator ReleaseItemsAfter(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			playerItems.IsWaitingForUseItem = false;
			EnableItemsColliders();
			// Slow motion only comes back if the player is not touching at that moment.
			if (!playerItems.isTouching)
			{
				MessageDispatcher.SendMessage(EventID.GamePlayerUI.OnFadeInSlowMotion.ToString());
			}
		}

		IEnumerator FadeWaveInfo()
		{
			txtWaveInfo.gameObject.SetActive(true);
			txtWaveInfo.alpha = 0;
			// Fades in over 100 frames and out over 100 frames, so the real duration depends on
			// frame rate. The pause between them is 0.5 seconds of scaled time.
			for (int i = 1; i <= 100; i++)
			{
				txtWaveInfo.alpha = i * 0.01f;
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);

			for (int i = 99; i >= 0; i--)
			{
				txtWaveInfo.alpha = i * 0.01f;
				yield return null;
			}
			txtWaveInfo.gameObject.SetActive(false);

			// Finishing the banner is what moves the level on to its next wave.
			LevelManager.Instance.NextWave();
		}

		public static GamePlayUI Instance
		{
			get
			{
				return _instance;
			}
		}
	}
}
