/*
 * Drives the main menu through the test host and checks what a player would see and keep. Each
 * test begins on a fresh menu built by the Play base class. It sends text commands such as "click
 * BtnGold" or "wait 1" through Do, then reads visibility, TextMeshPro texts, audio state and
 * stored player data. Calling Host.Host.Start inside a test restarts the menu on the same prefs
 * file, which is how saved values are checked.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ClashOfGalaxies.Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void StartsOnTheMenuWithSavedDataAndMusic()
        {
            Data.Gold = 500;
            // The save has to come before the restart, because the menu that Host.Host.Start
            // builds is expected to show the stored 500.
            DataManager.Instance.SavePlayerData();
            Host.Host.Start();

            Assert.Equal("500", Text("TxtGold"));
            AudioSource music = MusicManager.Instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("bg_menu", music.clip.name);
            Assert.Equal("slide_in_buttons", Get<Animator>("MenuButtons").CurrentState);
            Assert.True(Shown("BtnPlay"));
        }

        [Fact]
        public void ExchangesGemsForGoldAndOpensThePopups()
        {
            // From 100 gems one exchange leaves 20 gems and 10000 gold, so it costs 80 gems; the
            // one-second wait comes before the check that the popup has closed.
            GameManager.Instance.AddOrSubtractGem(100);
            Do("click BtnGold");
            Assert.True(Shown("GoldExchangePopUp") && Shown("FadeImage"));

            Do("click BtnExchangeGold", "wait 1");
            Assert.Equal((20, 10000), (GameManager.Instance.GetGem(), GameManager.Instance.GetGold()));
            Assert.Equal(("20", "10000"), (Text("TxtGem"), Text("TxtGold")));
            Assert.False(Shown("GoldExchangePopUp"));

            // With only 20 gems the second exchange is refused without spending anything, and the
            // not-enough popup takes the exchange popup's place.
            Do("click BtnGold", "click BtnExchangeGold");
            Assert.Equal(20, GameManager.Instance.GetGem());
            Assert.True(Shown("NotEnoughResourcesPopUp"));
            Assert.False(Shown("GoldExchangePopUp"));
            Assert.Contains("gem", Text("TxtNotEnough"));

            Do("click BtnBuyNotEnough");
            Assert.False(Shown("NotEnoughResourcesPopUp"));
            Assert.True(Shown("ShopUI"));
            Do("click BtnCloseShop");
            Assert.False(Shown("ShopUI") || Shown("FadeImage"));
        }

        [Fact]
        public void SettingsSwitchMovementSoundAndMusicWithOneClickEach()
        {
            // Clicks is a running total of click_button one-shots, so each check compares it with
            // a count taken earlier.
            int clicks = Clicks;
            Do("click BtnSettings");
            Assert.True(Shown("SettingsPopUp"));
            Assert.Equal(clicks + 1, Clicks);
            Assert.False(Get<Button>("BtnRelative").interactable);

            Do("click BtnAbsolute");
            Assert.Equal(SettingInfo.PlayerMovementMode.Absolute, SettingInfo.MovementMode);
            Assert.True(Get<Button>("BtnRelative").interactable);
            Assert.False(Get<Button>("BtnAbsolute").interactable);
            // Absolute is already selected and its button disabled, so clicking it again leaves
            // the mode unchanged.
            Do("click BtnAbsolute");
            Assert.Equal(SettingInfo.PlayerMovementMode.Absolute, SettingInfo.MovementMode);

            Do("click BtnMusic");
            Assert.False(MusicManager.Instance.IsMusicOn);
            Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("music_off", Get<Image>("BtnMusic").sprite.name);

            clicks = Clicks;
            // Once sound is off, neither the sound toggle nor the close button adds a click.
            Do("click BtnSound", "click BtnCloseSettings");
            Assert.False(SoundManager.Instance.IsSoundOn);
            Assert.Equal(clicks, Clicks);
            Assert.False(Shown("SettingsPopUp"));

            // Across these two clicks only one click sound is added, with sound off when settings
            // open and on after the toggle.
            Do("click BtnSettings", "click BtnSound");
            Assert.True(SoundManager.Instance.IsSoundOn);
            Assert.Equal(clicks + 1, Clicks);
            clicks = Clicks;
            Do("click BtnCloseSettings");
            Assert.Equal(clicks + 1, Clicks);
        }

        [Fact]
        public void UpgradesAShipWithGems()
        {
            // A fresh save has no gems, so the first upgrade at the 20-gem price is refused and
            // the level stays 0.
            Assert.Equal(("10", "2", "20"), (Text("TxtPower"), Text("TxtPowerUp"), Text("TxtPowerUpGem")));
            Do("click BtnUpgradePower");
            Assert.True(Shown("NotEnoughResourcesPopUp"));
            Assert.Equal(0, Data.MarUpgradeLevel[0]);

            GameManager.Instance.AddOrSubtractGem(25);
            Do("click BtnCloseNotEnough");

            // With 25 gems the upgrade costs 20, leaving 5, raises power from 10 to 12 and logs an
            // analytics event.
            Do("click BtnUpgradePower");
            Assert.Equal(5, GameManager.Instance.GetGem());
            Assert.Equal(("12", "5"), (Text("TxtPower"), Text("TxtGem")));
            Assert.Equal(1, Data.MarUpgradeLevel[0]);
            Assert.Contains("upgrade_player_mar power=1", FirebaseAnalytics.Events);

            Do("click BtnUpgradeArmor");
            Assert.True(Shown("NotEnoughResourcesPopUp"));
            Assert.Equal(0, Data.MarUpgradeLevel[1]);

            Do("click BtnCloseNotEnough", "click BtnShipJupiter");
            Assert.Equal(("6", "1"), (Text("TxtPower"), Text("TxtPowerUp")));
            Assert.True(Shown("JupiterTitle") && !Shown("MarsTitle"));
        }

        [Fact]
        public void TheTopUpgradeLevelShowsMaxAndNoPrice()
        {
            // Level 5 in the HP slot of Jupiter is the top level: the HP row shows max and loses
            // its upgrade button, while the other rows keep theirs.
            Data.JupiterUpgradeLevel[2] = 5;
            Do("click BtnShipJupiter");
            Assert.Equal(("260", "max"), (Text("TxtHp"), Text("TxtHpUp")));
            Assert.False(Shown("BtnUpgradeHP"));
            Assert.True(Shown("BtnUpgradePower"));
        }

        [Fact]
        public void TheShopAnswersUnpaidUnlessATestApprovesThePurchase()
        {
            Do("click BtnShop");
            Assert.True(Get<Button>("BtnRemoveAds").interactable);

            // Without approval the purchase fails, logs an error naming the product and grants
            // nothing.
            Do("click BtnBuyGem4");
            Assert.Equal(0, GameManager.Instance.GetGem());
            Assert.Contains("[error] PurchaseFail: gem_4", Debug.Lines);

            // An approval covers only the next purchase: gem_4 adds 460 gems, and the later gold
            // purchase is refused again.
            EasyMobile.IAPManager.ApproveNextPurchaseForTest();
            Do("click BtnBuyGem4", "wait 1");
            Assert.Equal(460, GameManager.Instance.GetGem());
            Assert.Equal("460", Text("TxtGem"));

            Do("click BtnBuyGold1");
            Assert.Equal(0, GameManager.Instance.GetGold());
            EasyMobile.IAPManager.ApproveNextPurchaseForTest();
            Do("click BtnRemoveAds");
            Assert.False(Get<Button>("BtnRemoveAds").interactable);
            Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        }

        [Fact]
        public void TheLoadingScreenCountsToTheNextScene()
        {
            Do("click BtnPlay");
            Assert.True(Shown("LoadingUI"));
            Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
            // Part way through, the progress text shows a percentage strictly between 0 and 100
            // while the Menu scene is still active.
            Do("wait 0.3");
            int shown = int.Parse(Text("TxtProgress").TrimEnd('%'));
            Assert.InRange(shown, 1, 99);
            Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.ActiveScene);

            // After the switch the GameManager is still present while the menu Canvas is gone.
            Until(() => UnityEngine.SceneManagement.SceneManager.ActiveScene == "SelectLevel", 5);
            Assert.Equal("bg_select_level", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
            Assert.NotNull(GameManager.Instance);
            Assert.Null(Find("Canvas"));
        }

        [Fact]
        public void ProgressAndSettingsSurviveARestart()
        {
            // 30 gems pay for one Mars HP upgrade at 15; no SavePlayerData call is made here, yet
            // gems, upgrade, high score and settings are expected back after the restart.
            GameManager.Instance.AddOrSubtractGem(30);
            Do("click BtnShipMars", "click BtnUpgradeHP", "click BtnSettings", "click BtnAbsolute", "click BtnMusic");
            GameManager.Instance.SetCurrentStage(1);
            GameManager.Instance.SetFinalScore(1234);
            DataManager.Instance.LevelData.NormalStars[0] = 3;
            DataManager.Instance.SaveLevelData();

            Host.Host.Start();
            Assert.Equal(15, GameManager.Instance.GetGem());
            Assert.Equal(1, Data.MarUpgradeLevel[2]);
            Assert.Equal(1234, GameManager.Instance.GetHighScore());
            Assert.Equal(3, DataManager.Instance.LevelData.NormalStars[0]);
            Assert.Equal(SettingInfo.PlayerMovementMode.Absolute, SettingInfo.MovementMode);
            Assert.False(MusicManager.Instance.IsMusicOn);
            Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        }
    }
}
