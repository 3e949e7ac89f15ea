/*
 * Plays whole stages of the shooter through the host. Each test starts a level, steers the ship
 * with touch commands and timed waits, and calls game components directly to kill enemies, deal
 * damage or drop pickups. It then asserts on game state, UI labels, saved data and the objects
 * alive in the engine. The static helpers search all objects again on every read, so they always
 * reflect the current frame. The tests rely on the stage-1 script: wave 1 brings four aircraft to
 * posts EndPos0 to EndPos3, wave 2 sways, and the boss follows.
 */
using System.Linq;
using ClashOfGalaxies.Host;
using Firebase.Analytics;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace ClashOfGalaxies.Tests
{
    public class LevelTests : Play
    {
        /// <summary>
        /// First throws once no active object carries PlayerChild, so after the ship dies the death
        /// test searches with FirstOrDefault instead.
        /// </summary>
        static Transform Ship => Engine.AllObjects.First(o => o.activeInHierarchy && o.GetComponent<PlayerChild>() != null).transform;
        static GamePlayUI UI => GamePlayUI.Instance;
        /// <summary>
        /// A fresh array each read, in the order of LevelManager.aliveEnemy; the tests index into
        /// it and expect Enemies[i].index to be i.
        /// </summary>
        static Enemy[] Enemies => LevelManager.aliveEnemy.Cast<Enemy>().ToArray();
        /// <summary>
        /// No activeInHierarchy filter here, so the boss can be fetched before it appears; the
        /// tests check its activeSelf themselves.
        /// </summary>
        static Boss1 Boss => Engine.AllObjects.Select(o => o.GetComponent<Boss1>()).First(b => b != null);
        /// <summary>
        /// A fraction of full health from 0 to 1; one enemy bullet takes it from 1 to 0.92.
        /// </summary>
        static float Health => Get<Image>("HealthBar").fillAmount;

        /// <summary>Holds the ship at the right edge, out of the enemies' way, with the finger down.</summary>
        static void DragShipAside()
        {
            // The finger is pressed on the ship and dragged to pixel x 1080 without an up, because
            // releasing the finger slows time to 0.1. The resulting x of 4.5 is the same
            // right-hand limit reached in TheShipEntersThenFollowsTheDrag.
            Do("down " + Pixels(Ship.position), "move 1080 360");
            Assert.Equal(4.5f, Ship.position.x, 2);
        }

        /// <summary>Hits each enemy on screen as a bullet would, hard enough to kill it.</summary>
        static void KillEnemiesOnScreen()
        {
            foreach (Enemy enemy in Enemies.Where(e => e.CanDamage)) enemy.GetComponent<EnemyDetectHit>().TakeDamage(1000);
        }

        static Transform ShootAtShip()
        {
            // Spawned 2.5 units above the ship and sent straight down, so it reaches the ship
            // within the tests' half-second waits.
            Transform bullet = PoolManager.Pools["EnemyBullet"].Spawn(Find("EnemyBullet").transform, Ship.position + Vector3.up * 2.5f, Quaternion.identity);
            bullet.GetComponent<LinearMoving>().Go(Vector2.down, false);
            return bullet;
        }

        [Fact]
        public void SelectsAnUnlockedStageAndScalesItsDifficulty()
        {
            Do("click BtnPlay", "wait 3");
            // The select command answers with a refusal string while the stage is still locked or
            // the ship is absent from the build.
            Assert.Equal("stage 12 is locked", Do("select 12 Jupiter Mars None None None 3"));
            Assert.Equal("ship Venus is not in this build", Do("select 1 Venus Mars None None None 1"));
            Data.Level = 12;
            // The arguments are stage, ship, second ship, left, centre and right item slots, then
            // difficulty. With only ChangeShip given, only RightItem shows, and difficulty 3 is
            // stored at index 11, which is stage 12 minus one.
            StartLevel("12 Jupiter Mars None None ChangeShip 3");

            Assert.Equal(2.52f * 4, UI.DifficultFactor, 3);
            Assert.Equal(3, DataManager.Instance.LevelData.Difficulty[11]);
            Assert.Equal("Jupiter(Clone)", Ship.name);
            Assert.False(Shown("LeftItem") || Shown("CenterItem"));
            Assert.True(Shown("RightItem"));
            Assert.Equal("bg_gameplay", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
            Until(() => Enemies.Length > 0);
            Do("wait 0.1");
            Assert.Equal(201, Enemies[0].Damage);
        }

        [Fact]
        public void WavesBringEnemiesAlongTheirPathsToTheirPostsAndAttack()
        {
            StartLevel();
            DragShipAside();
            Assert.Equal("WAVE 1", Text("TxtWaveInfo"));
            // Waits until all four aircraft exist and the last one has reached its post within
            // 0.01 units; each aircraft i ends exactly on EndPos i.
            Until(() => Enemies.Length == 4 && Vector3.Distance(Enemies[3].transform.position, Find("EndPos3").transform.position) < 0.01f);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(i, Enemies[i].index);
                Assert.Equal(Find("EndPos" + i).transform.position, Enemies[i].transform.position);
            }
            Assert.Equal(new[] { "Aircraft3", "Aircraft4", "Aircraft5", "Aircraft6" }, LevelManager.enemySpawned);

            Until(() => Engine.AllObjects.Any(o => o.name == "EnemyBullet(Clone)" && o.activeInHierarchy), 10);
            Assert.True(Find("EnemyBullet(Clone)").GetComponent<Rigidbody2D>().velocity.y < 0);

            // Kills every frame until the label changes, because aircraft that are still entering
            // have CanDamage false and are skipped.
            Until(() => { KillEnemiesOnScreen(); return Text("TxtWaveInfo") == "WAVE 2"; });
            Assert.False(Shown("Turn1"));
            Until(() => Enemies.Length == 4 && Enemies.All(e => e.transform.localPosition.y <= -3.99f));
            Transform wave = Find("Wave2").transform;
            // Both values are recorded before the half-second wait. Afterwards the wave's local x
            // must have moved but stay within ±0.6, and the third aircraft must have moved by the
            // same x offset, so the enemies ride with the wave.
            float waveX = wave.localPosition.x, enemyX = Enemies[2].transform.position.x;
            Do("wait 0.5");
            Assert.NotEqual(waveX, wave.localPosition.x);
            Assert.InRange(wave.localPosition.x, -0.6f, 0.6f);
            Assert.Equal(wave.localPosition.x - waveX, Enemies[2].transform.position.x - enemyX, 3);
        }

        [Fact]
        public void ATurnsAttackTypeReachesItsEnemies()
        {
            StartLevel();
            Get<ZaltebexTurnEx1>("Turn1").Set("enemyAttackType", Enemy.EnemyAttackType.Attack2);
            DragShipAside();
            Until(() => Enemies.Length == 4);
            Assert.All(Enemies, e => Assert.Equal(Enemy.EnemyAttackType.Attack2, e.AttackType));
        }

        [Theory]
        [InlineData(ZaltebexTurnEx1.TurnAttackType.Random)]
        [InlineData(ZaltebexTurnEx1.TurnAttackType.Descending)]
        [InlineData(ZaltebexTurnEx1.TurnAttackType.Ascending)]
        public void ARoundWithNoLiveEnemyWaitsForTheNextSpawnToAttack(ZaltebexTurnEx1.TurnAttackType order)
        {
            StartLevel();
            ZaltebexTurnEx1 turn = Get<ZaltebexTurnEx1>("Turn1");
            // With the next spawn 8 s away, the first attack round at 4 s finds no live enemy,
            // because the first enemies are all killed within 3 s. The bullet that must appear
            // within 15 s therefore has to come from the single later spawn, Aircraft4, whichever
            // attack order is set.
            turn.timeToNextEnemy = 8;
            turn.Set("attackType", order).Set("startAttackTime", 4f).Set("interval", 5f);
            DragShipAside();
            Until(() => { KillEnemiesOnScreen(); return LevelManager.Score > 0; }, 3);
            Until(() => Engine.AllObjects.Any(o => o.name == "EnemyBullet(Clone)" && o.activeInHierarchy), 15);
            Assert.Equal("Aircraft4", Enemies.Single().ID);
        }

        [Fact]
        public void AnAircraftStoppedMidDiveDivesAgain()
        {
            StartLevel();
            // A start time of 100 s keeps the turn from ordering any attack, so only the manual
            // Attack calls below make the aircraft dive.
            Get<ZaltebexTurnEx1>("Turn1").Set("startAttackTime", 100f);
            DragShipAside();
            Until(() => Enemies.Length == 4 && Vector3.Distance(Enemies[3].transform.position, Find("EndPos3").transform.position) < 0.01f);
            Enemy diver = Enemies[2];
            diver.Attack();
            Do("wait 1.5");
            // Switching the diver off and on in the middle of its dive must not stop a second
            // Attack: it still has to fall more than one unit in 1.5 s.
            diver.gameObject.SetActive(false);
            diver.gameObject.SetActive(true);
            float y = diver.transform.position.y;
            diver.Attack();
            Do("wait 1.5");
            Assert.True(diver.transform.position.y < y - 1);
        }

        [Fact]
        public void TheShipEntersThenFollowsTheDrag()
        {
            Do("click BtnPlay", "wait 3", "select 1 Mars Jupiter None None None 1");
            Until(() => SceneManager.ActiveScene == "GamePlay");
            Do("wait 0.2");
            Vector3 entering = Ship.position;
            // Shortly after the scene switch the ship is still flying in from below its resting
            // height of y = -5.
            Assert.True(entering.y < -5);
            Do("down " + Pixels(entering), "move 900 900", "up");
            // A drag during the entry only lets the entry continue upward; x stays exactly 0, so
            // the drag itself is ignored.
            Assert.True(Ship.position.y > entering.y && Ship.position.x == 0);

            Do("wait 2");
            Assert.Equal(new Vector3(0, -5, 0), Ship.position);
            Do("down 540 360", "move 720 520");
            // The drag is relative and uses 120 pixels per unit: moving from (540, 360) to (720,
            // 520) is 180 px and 160 px, which gives x = 0 + 1.5 and y = -5 + 1.333.
            Assert.Equal(new Vector3(1.5f, -5 + 160 / 120f, 0), Ship.position);
            Do("move 1080 2000");
            // Continuing to (1080, 2000) adds 360 px, or 3 units, for x = 4.5. On y it adds 1480
            // px, or 12.33 units, which would reach y = 8.67, so y is clamped to 8.
            Assert.Equal(new Vector3(4.5f, 8, 0), Ship.position);
            Assert.Equal(Ship.position, Find("EngineFire").transform.position);
        }

        [Fact]
        public void MarsFiresWiderVolleysAsPowerRises()
        {
            StartLevel();
            Transform[] Bullets() => Engine.AllObjects.Where(o => o.activeInHierarchy && o.name == "PlayerBullet(Clone)").Select(o => o.transform).ToArray();
            // At the first power level every Mars bullet flies at the ship's x of 0 with power 10.
            Assert.All(Bullets(), b => Assert.Equal(0, b.position.x, 3));
            Assert.Equal(10, Bullets()[0].GetComponent<PlayerBullet>().Power);

            UI.IncreasePowerLevel();
            Do("wait 1");
            Assert.Equal(2, UI.PowerLevel);
            Assert.Contains(Bullets(), b => b.position.x > 0.05f);
            // Power level 2 adds bullets off to both sides; the left-hand ones carry power 5.
            Assert.Equal(5, Bullets().First(b => b.position.x < -0.05f).GetComponent<PlayerBullet>().Power);
        }

        [Fact]
        public void JupiterLasersWidenWithPowerAndBurnEnemiesInTheBeam()
        {
            StartLevel("1 Jupiter Mars None None None 1");
            bool Beam(string name) => Ship.Find(name).gameObject.activeSelf;
            Assert.False(Beam("leftLaser") || Beam("rightLaser"));
            Assert.True(Beam("mainLaser"));

            UI.IncreasePowerLevel();
            Assert.True(Beam("leftLaser") && Beam("rightLaser"));
            Until(() => LevelManager.Score >= 100, 10);
            // The beam's texture scrolls left while it burns the enemies that earn the 100 points.
            Assert.True(Ship.Find("mainLaser").GetComponent<LineRenderer>().sharedMaterial.mainTextureOffset.x < 0);

            // The power is raised while Mars is flown. Back on Jupiter the side beams have width
            // 1.5, so the power level carries over between ship swaps.
            UI.player.ChangeShip();
            UI.IncreasePowerLevel();
            UI.player.ChangeShip();
            Assert.Equal(1.5f, Ship.Find("leftLaser").GetComponent<LineRenderer>().startWidth);
        }

        [Fact]
        public void EnemyBulletsHurtTheShipUnlessShieldedKillsDropLootAndDeathEndsTheGame()
        {
            StartLevel();
            DragShipAside();
            Transform bullet = ShootAtShip();
            Do("wait 0.5");
            Assert.Equal(0.92f, Health, 3);
            // The bullet that hit the ship is switched off on impact.
            Assert.False(bullet.gameObject.activeSelf);

            UI.player.ActiveShield();
            ShootAtShip();
            Do("wait 0.5");
            // With the shield up, a second bullet leaves health at 0.92.
            Assert.Equal(0.92f, Health, 3);
            Assert.True(Shown("Shield"));

            Until(() => Enemies.Any(e => e.CanDamage));
            KillEnemiesOnScreen();
            Assert.Equal(100, LevelManager.Score);
            // Killing the enemies adds gold to the dropping count, spawns Gold clones and plays
            // the enemy_die one-shot.
            Assert.Equal(9, UI.DroppingGold);
            Assert.True(Shown("Gold(Clone)"));
            Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().OneShots, c => c.name == "enemy_die");

            Do("wait 5");
            Ship.GetComponent<PlayerChild>().TakeDamage(1000);
            Assert.Equal(GameStateType.GameOver, LevelManager.Instance.GameState);
            // Health reads exactly 0 after 1000 damage, and the ship object is no longer active.
            Assert.Equal(0, Health);
            Assert.Null(Engine.AllObjects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<PlayerChild>() != null));
        }

        [Fact]
        public void PickupsFlyToTheShipAndTakeEffect()
        {
            StartLevel();
            // The finger is held down so time runs at full speed while the pickups fly to the
            // ship.
            Do("down 540 360");
            DroppingItemManager.Instance.DropGolds(Ship.position + Vector3.up * 2, 1);
            DroppingItemManager.Instance.DropGems(Ship.position + Vector3.up * 2, 1);
            Do("wait 1");
            Assert.Equal(("9", "1"), (Text("TxtCollectedGold"), Text("TxtCollectedGem")));
            Assert.Equal(900, LevelManager.Score);

            DroppingItemManager.Instance.DropItems(Ship.position + Vector3.up * 2, DroppingItemType.DamageShield);
            DroppingItemManager.Instance.DropItems(Ship.position + Vector3.up * 3, DroppingItemType.IncreasePowerLevel);
            Do("wait 2");
            Assert.True(Shown("Shield"));
            Assert.Equal(2, UI.PowerLevel);
            // The shield pickup takes effect without touching the DamageShield stock, which stays
            // 0.
            Assert.Equal(0, GameManager.Instance.GetItemAmount(ItemType.DamageShield));
        }

        [Fact]
        public void ReleasingSlowsTimeAndATappedItemSlotIsUsed()
        {
            StartLevel("1 Mars Jupiter DamageShield CrescentLight ChangeShip 1");
            GameManager.Instance.SetItemAmount(ItemType.DamageShield, 2);
            Ship.GetComponent<PlayerChild>().TakeDamage(40);
            Do("down " + Pixels(Ship.position), "up", "wait 1.5");
            // Releasing the finger drops the time scale to 0.1 within 1.5 s and brightens the item
            // slots to full alpha.
            Assert.Equal(0.1f, Time.timeScale, 3);
            Assert.Equal(1f, Get<SpriteRenderer>("LeftItem").color.a, 3);

            Do("down " + Pixels(Find("LeftItem").transform.position));
            Assert.True(Shown("Shield"));
            // Tapping the left slot raises the shield, spends one of the two stocked shields,
            // hides the item bar and restores normal time.
            Assert.Equal(1, GameManager.Instance.GetItemAmount(ItemType.DamageShield));
            Assert.False(Shown("Items"));
            Do("wait 1.5");
            Assert.Equal(1f, Time.timeScale, 3);

            Do("up", "wait 2");
            Assert.True(Shown("Items"));
            Assert.Equal(0.1f, Time.timeScale, 3);
            Do("down " + Pixels(Find("RightItem").transform.position), "up", "wait 2");
            // The ChangeShip slot swaps to Jupiter at full health. Swapping back later shows Mars
            // still at 0.62, so each ship keeps its own health.
            Assert.Equal(("Jupiter(Clone)", 1f), (Ship.name, Health));

            // The release of the tap on ChangeShip came while control was off: the next touch is a new one.
            Vector3 position = Ship.position;
            Do("down 300 900", "wait 0.1");
            Assert.Equal(position, Ship.position);
            Do("up", "wait 2", "down " + Pixels(Find("RightItem").transform.position), "up", "wait 2");
            Assert.Equal("Mars(Clone)", Ship.name);
            Assert.Equal(0.62f, Health, 3);
        }

        [Fact]
        public void TheBossJoinsAfterTheWavesAndOnlyTakesDamageOnItsLoop()
        {
            StartLevel();
            DragShipAside();
            Until(() => { KillEnemiesOnScreen(); return Boss.gameObject.activeSelf; }, 60);
            // Damage dealt before the boss starts its loop is ignored; the health bar stays
            // hidden.
            Boss.GetComponent<BossDetectHit>().TakeDamage(300);
            Assert.False(Shown("BossHealthBar"));

            Until(() => Shown("BossHealthBar"), 10);
            Assert.Equal(new Vector3(0, 4, 0), Boss.transform.position);
            Do("wait 1");
            // The boss settles at (0, 4) and then leaves that point on its loop.
            Assert.NotEqual(new Vector3(0, 4, 0), Boss.transform.position);
            Boss.GetComponent<BossDetectHit>().TakeDamage(300);
            // Now damage counts: 300 of 600 total leaves the bar half full, and the next 300 wins
            // the stage and drops five gems.
            Assert.Equal(0.5f, Get<Image>("BossHealth").fillAmount, 3);
            Boss.GetComponent<BossDetectHit>().TakeDamage(300);
            Assert.Equal(GameStateType.Victory, LevelManager.Instance.GameState);
            Assert.False(Boss.gameObject.activeSelf);
            Assert.Equal(5, Engine.AllObjects.Count(o => o.name == "Gem(Clone)"));
        }

        [Fact]
        public void AWaveThatEndsBeforeItsSwayStaysPut()
        {
            StartLevel();
            // A 10 s wait before wave 2 sways lets its enemies be killed first; the test then
            // expects the wave to stay where it ended rather than start to move.
            Get<MovingEnemyWave>("Wave2").Set("waitTime", 10f);
            DragShipAside();
            Until(() => { KillEnemiesOnScreen(); return Boss.gameObject.activeSelf; }, 60);
            float x = Find("Wave2").transform.localPosition.x;
            Do("wait 10");
            Assert.Equal(x, Find("Wave2").transform.localPosition.x);
        }

        [Fact]
        public void GameOverShowsTheResultsAndDoubleCoinPaysTheGoldAgain()
        {
            StartLevel();
            Do("down 540 360");
            DroppingItemManager.Instance.DropGolds(Ship.position + Vector3.up * 2, 1);
            Do("wait 1");
            Ship.GetComponent<PlayerChild>().TakeDamage(1000);
            Until(() => Shown("GameOverPanel"), 6);
            Do("wait 1");
            // The tuples compare all the result labels and values in one assertion.
            Assert.Equal(("level 1", "normal", "9", "900", "900"), (Text("TxtGameOverLevel"), Text("TxtGameOverDifficulty"), Text("TxtGameoverGold"), Text("TxtGameoverScore"), Text("TxtGameoverHighScore")));
            Assert.Equal(9, GameManager.Instance.GetGold());
            Assert.Equal(900, GameManager.Instance.GetHighScore());
            Assert.Equal("game_over", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
            Assert.Contains(FirebaseAnalytics.Events, e => e.StartsWith("level_fail"));
            Assert.DoesNotContain(FirebaseAnalytics.Events, e => e.StartsWith("level_complete"));

            Do("click BtnGameOverX2Coin", "wait 1");
            // Double coin adds the run's 9 gold again, giving 18 in both the save and the label,
            // and then disables its own button.
            Assert.Equal(18, GameManager.Instance.GetGold());
            Assert.Equal("18", Text("TxtGameoverGold"));
            Assert.False(Get<Button>("BtnGameOverX2Coin").interactable);
        }

        [Fact]
        public void VictoryAwardsStarsUnlocksTheNextStageAndLogsTheWin()
        {
            StartLevel();
            Until(() => { KillEnemiesOnScreen(); return Shown("BossHealthBar"); }, 60);
            Boss.GetComponent<BossDetectHit>().TakeDamage(600);
            Until(() => Shown("VictoryPanel"), 10);
            Do("wait 1");

            // The gold mission counts when at least 80% of the dropped gold was collected, for
            // example 8 of 10. The stored stars and the CbCollectGold tick both follow that
            // outcome.
            bool gold = UI.CollectedGold * 100f / UI.DroppingGold >= 80;
            Assert.Equal(gold ? 6 : 3, DataManager.Instance.LevelData.NormalStars[0]);
            Assert.True(Shown("CbLevelCompleted") && Shown("CbFullHp"));
            Assert.Equal(gold, Shown("CbCollectGold"));
            Assert.Equal(2, Data.Level);
            Assert.Equal(LevelManager.Score, GameManager.Instance.GetHighScore());
            Assert.Equal("victory_loop", Get<Spine.Unity.SkeletonAnimation>("VictorySkeleton").AnimationState.Queued[0].Name);
            Assert.Contains("level_complete level=1", FirebaseAnalytics.Events);
            Assert.DoesNotContain(FirebaseAnalytics.Events, e => e.StartsWith("level_fail"));

            Do("click BtnVictoryBack");
            Until(() => SceneManager.ActiveScene == "SelectLevel", 5);
            // Winning stage 1 raised Data.Level to 2, so stage 2 now starts loading instead of
            // being refused.
            Assert.StartsWith("loading", Do("select 2 Mars Jupiter None None None 1"));
        }

        [Fact]
        public void AReplayedWinKeepsTheStarsAlreadyEarned()
        {
            StartLevel();
            VictoryUI victory = Get<VictoryUI>("VictoryPanel");
            int[] stars = DataManager.Instance.LevelData.NormalStars;
            // The stored result is overwritten and then replayed under worse conditions: a dropped
            // coin that was not collected, and later 40 damage. Each ShowUI leaves the stored
            // value as it was set.
            stars[0] = VictoryUI.MISSION_FULL;
            UI.IncreaseDroppingGold();
            victory.ShowUI();
            Assert.Equal(VictoryUI.MISSION_FULL, stars[0]);

            UI.SetCollectedGold(9);
            Ship.GetComponent<PlayerChild>().TakeDamage(40);
            victory.ShowUI();
            Assert.Equal(VictoryUI.MISSION_FULL, stars[0]);

            UI.IncreaseDroppingGold();
            stars[0] = VictoryUI.MISSION_ONE_TWO;
            victory.ShowUI();
            Assert.Equal(VictoryUI.MISSION_ONE_TWO, stars[0]);
            Assert.True(Shown("CbFullHp"));
        }

        [Fact]
        public void PauseFreezesTheGameUntilResumedOrLeft()
        {
            StartLevel();
            Do("down " + Pixels(Find("ButtonPause").transform.position), "up");
            Assert.True(Shown("PauseGamePanel"));
            Assert.Equal(0, Time.timeScale);
            float time = Time.time;
            Do("wait 1");
            // At time scale 0 a one-second wait leaves Time.time unchanged.
            Assert.Equal(time, Time.time);

            Do("click BtnResume", "wait 1");
            Assert.False(Shown("PauseGamePanel") || Shown("FadeImage"));
            Assert.Equal(1, Time.timeScale);
            Assert.True(Time.time > time);

            Do("down " + Pixels(Ship.position), "up", "wait 1.5");
            // The show output reports the fade level: 0.50 in slow motion, 0.90 while paused over
            // slow motion.
            Assert.Contains("fade 0.50", Do("show"));
            Do("down " + Pixels(Find("ButtonPause").transform.position), "up");
            Assert.Contains("fade 0.90", Do("show"));
            Do("click BtnResume");
            Assert.Contains("fade 0.50", Do("show"));
            // Resuming a pause that began during slow motion returns to 0.1 and to the slow-motion
            // fade, not to normal speed.
            Assert.Equal(0.1f, Time.timeScale, 3);

            Do("down " + Pixels(Find("ButtonPause").transform.position), "up", "click BtnPauseBack");
            // Leaving from the pause panel resets time to 1 before the level select loads, and no
            // interstitial ad is shown on the way.
            Assert.Equal(1, Time.timeScale);
            Until(() => SceneManager.ActiveScene == "SelectLevel", 5);
            Assert.Equal(0, EasyMobile.AdManager.InterstitialsShown);
        }
    }
}
