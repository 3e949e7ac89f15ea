// The host's scenes, built in code as the engine's scenes and prefabs would hold them: the
// Menu, the SelectLevel stand-in and the GamePlay level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.ootii.Messages;
using PathologicalGames;
using SkyGameKit;
using Spine.Unity;
using SWS;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ClashOfGalaxies.Host.Build;

namespace ClashOfGalaxies.Host
{
    public static class Scenes
    {
        public const int UILayer = 5, ItemsLayer = 8, EnemyLayer = 9, PlayerLayer = 10;

        public static void Register()
        {
            SceneManager.Register("Menu", BuildMenu);
            SceneManager.Register("SelectLevel", BuildSelectLevel);
            SceneManager.Register("GamePlay", BuildGamePlay);
        }

        static void Camera(float size = 8f)
        {
            UnityEngine.Camera cam = Obj("Main Camera").Tagged("MainCamera").Add<UnityEngine.Camera>();
            cam.orthographicSize = size;
            cam.transform.position = new Vector3(0, 0, -10);
        }

        static AircraftData LoadAircraft(string file)
        {
            AircraftData data = ScriptableObject.CreateInstance<AircraftData>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file)), data);
            return data;
        }

        static void Loading()
        {
            GameObject go = Obj("LoadingScene", ui: true);
            GameObject loadingUI = Panel("LoadingUI", go.transform);
            go.Add<LoadingScene>()
                .Set("_progressPercent", Text("TxtProgress", loadingUI.transform))
                .Set("_loadingUI", loadingUI);
        }

        #region Menu
        static void BuildMenu()
        {
            Camera();
            Obj("GameManager").Add<GameManager>().Set("playerType1", PlayerType.Mars).Set("playerType2", PlayerType.Jupiter).Set("_currentStage", 1);

            GameObject music = Obj("MusicManager");
            music.Add<AudioSource>();
            MusicManager musicManager = music.Add<MusicManager>();
            musicManager.bg_gameplay = new AudioClip("bg_gameplay");
            musicManager.bg_select_level = new AudioClip("bg_select_level");
            musicManager.bg_menu = new AudioClip("bg_menu");
            musicManager.game_over = new AudioClip("game_over");
            musicManager.victory = new AudioClip("victory");

            GameObject sound = Obj("SoundManager");
            sound.Add<AudioSource>();
            SoundManager soundManager = sound.Add<SoundManager>();
            foreach (string clip in new[] { "click_button", "enemy_bullet", "enemy_die", "absorb_gold_gem", "absorb_item", "player_bullet", "player_die" })
                soundManager.Set(clip, new AudioClip(clip));

            GameObject canvas = Obj("Canvas", ui: true);
            GlobalUIManager ui = canvas.Add<GlobalUIManager>();
            Transform c = canvas.transform;

            GameObject buttons = Panel("MenuButtons", c);
            Animator animator = buttons.Add<Animator>();
            Btn("BtnGold", buttons.transform, ui.PressButtonGold);
            Btn("BtnFuel", buttons.transform, ui.ShowFuelExchangePopUp);
            Btn("BtnShop", buttons.transform, ui.PressButtonShop);
            Btn("BtnSettings", buttons.transform, ui.PressButtonOpenSettingPopUp);
            Btn("BtnPlay", buttons.transform, () => LoadingScene.Instance.LoadScene("SelectLevel"));

            GameObject notEnough = Panel("NotEnoughResourcesPopUp", c);
            TextMeshProUGUI txtNotEnough = Text("TxtNotEnough", notEnough.transform);
            Btn("BtnCloseNotEnough", notEnough.transform, ui.PressBtnClosePopUpNotEnoughResources);
            Btn("BtnBuyNotEnough", notEnough.transform, ui.PressBtnBuyNotEnoughResources);

            GameObject goldExchange = Panel("GoldExchangePopUp", c);
            Btn("BtnExchangeGold", goldExchange.transform, ui.PressButtonExchangeGold);
            Btn("BtnCloseGold", goldExchange.transform, ui.PressButtonCloseGoldPopUp);

            GameObject fuelExchange = Panel("FuelExchangePopUp", c);
            Btn("BtnCloseFuel", fuelExchange.transform, ui.HideFuelExchangePopUp);

            GameObject shop = Panel("ShopUI", c);
            ShopManager shopManager = shop.Add<ShopManager>();
            Button removeAds = Btn("BtnRemoveAds", shop.transform, shopManager.BuyRemoveAds);
            shopManager.Set("removeAds", removeAds).Set("iconRemoveAds", Img("IconRemoveAds", removeAds.transform))
                .Set("txtRemoveAds", Text("TxtRemoveAds", removeAds.transform, "Remove ads"));
            Btn("BtnBuyGold1", shop.transform, shopManager.BuyGoldPackage1);
            Btn("BtnBuyGem1", shop.transform, shopManager.BuyGemPackage1);
            Btn("BtnBuyGem2", shop.transform, shopManager.BuyGemPackage2);
            Btn("BtnBuyGem3", shop.transform, shopManager.BuyGemPackage3);
            Btn("BtnBuyGem4", shop.transform, shopManager.BuyGemPackage4);
            Btn("BtnCloseShop", shop.transform, ui.PressButtonCloseShop);

            GameObject settings = Panel("SettingsPopUp", c);
            SettingsUIManager settingsManager = settings.Add<SettingsUIManager>();
            settingsManager.Set("btnRelative", Btn("BtnRelative", settings.transform, settingsManager.PressButtonRelative))
                .Set("btnAbsolute", Btn("BtnAbsolute", settings.transform, settingsManager.PressButtonAbsolute))
                .Set("buttonSound", Btn("BtnSound", settings.transform, settingsManager.PressButtonSound))
                .Set("buttonMusic", Btn("BtnMusic", settings.transform, settingsManager.PressButtonMusic))
                .Set("spriteSoundOn", new Sprite("sound_on")).Set("spriteSoundOff", new Sprite("sound_off"))
                .Set("spriteMusicOn", new Sprite("music_on")).Set("spriteMusicOff", new Sprite("music_off"));
            Btn("BtnCloseSettings", settings.transform, ui.PressButtonCloseSettingPopUp);

            GameObject ships = Panel("ShipDetails", c, true);
            ShipDetailsManager details = ships.Add<ShipDetailsManager>();
            details.Set("marsData", LoadAircraft("MarsData.json")).Set("jupiterData", LoadAircraft("JupiterData.json"))
                .Set("marsTitle", Panel("MarsTitle", ships.transform)).Set("jupiterTitle", Panel("JupiterTitle", ships.transform));
            Btn("BtnShipMars", ships.transform, () => details.LoadShipUpgradeInfo(PlayerType.Mars));
            Btn("BtnShipJupiter", ships.transform, () => details.LoadShipUpgradeInfo(PlayerType.Jupiter));
            // Each upgrade button holds its gem price, so it hides with the price at the top level.
            foreach ((string stat, string button, Action upgrade) in new (string, string, Action)[] { ("Power", "BtnUpgradePower", details.PressButtonUpgradePower),
                ("Armor", "BtnUpgradeArmor", details.PressButtonUpgradeArmor), ("Hp", "BtnUpgradeHP", details.PressButtonUpgradeHP) })
            {
                details.Set("txt" + stat, Text("Txt" + stat, ships.transform)).Set("txt" + stat + "Up", Text("Txt" + stat + "Up", ships.transform));
                details.Set("txt" + stat + "UpGem", Text("Txt" + stat + "UpGem", Btn(button, ships.transform, upgrade).transform));
            }

            ui.Set("txtGem", Text("TxtGem", c)).Set("txtFuel", Text("TxtFuel", c)).Set("txtGold", Text("TxtGold", c))
                .Set("notEnoughResourcesPopUp", notEnough).Set("goldExchangePopUp", goldExchange).Set("fuelExchangePopUp", fuelExchange)
                .Set("txtNotEnough", txtNotEnough).Set("shopUI", shop).Set("animator", animator)
                .Set("fadeImage", Panel("FadeImage", c)).Set("settingsPopUp", settings);
            Loading();
            Activate();

            // The scene's intro: the first ship's details, menu music, then the buttons slide in.
            details.LoadShipUpgradeInfo(GameManager.Instance.PlayerType1);
            MusicManager.Instance.PlayMusic(MusicManager.Instance.bg_menu, true);
            MessageDispatcher.SendMessage(EventID.UI.OnSlideIn.ToString());
        }
        #endregion

        #region SelectLevel
        static void BuildSelectLevel()
        {
            Camera();
            Loading();
            Activate();
            MusicManager.Instance.PlayMusic(MusicManager.Instance.bg_select_level, true);
        }

        /// <summary>
        /// What the select screen does: the stage (if unlocked), the two ships, the three items and
        /// the difficulty, then the level loads.
        /// </summary>
        public static string Select(int stage, PlayerType ship1, PlayerType ship2, ItemType left, ItemType center, ItemType right, int difficulty)
        {
            if (SceneManager.ActiveScene != "SelectLevel") return "not on the select screen";
            if (stage < 1 || stage > DataManager.Instance.PlayerData.Level) return "stage " + stage + " is locked";
            if (difficulty < 1 || difficulty > 3) return "difficulty " + difficulty + " is locked";
            foreach (PlayerType ship in new[] { ship1, ship2 })
                if (ship != PlayerType.Mars && ship != PlayerType.Jupiter) return "ship " + ship + " is not in this build";
            GameManager.Instance.SetCurrentStage(stage);
            GameManager.Instance.PlayerType1 = ship1;
            GameManager.Instance.PlayerType2 = ship2;
            SettingInfo.LeftItemType = left;
            SettingInfo.CenterItemType = center;
            SettingInfo.RightItemType = right;
            DataManager.Instance.LevelData.Difficulty[stage - 1] = difficulty;
            DataManager.Instance.SaveLevelData();
            LoadingScene.Instance.LoadScene("GamePlay");
            return "loading stage " + stage;
        }
        #endregion

        #region GamePlay
        static void BuildGamePlay()
        {
            Camera();
            foreach (string pool in new[] { "EnemyPool", "PathPool", "EnemyBullet", "ExplosionPool", "DroppingItems", "PlayerBullet", "Enemy" })
                PoolManager.Pools.Create(pool);

            Transform prefabs = Obj("Prefabs", active: false).transform;
            GameObject explosion = Obj("Explosion", prefabs);
            ParticleSystem particle = Obj("Particle", prefabs).Add<ParticleSystem>();

            GameObject enemyBullet = Obj("EnemyBullet", prefabs).Tagged("EnemyBullet").Sprite();
            enemyBullet.Add<EnemyBullet>().Set("scaleFactor", 1f).Set("explosionPrefab", explosion).Set("power", 10);
            enemyBullet.Add<LinearMoving>().Set("speed", 6f);
            enemyBullet.Circle(0.2f).Body(false);

            GameObject playerBullet = Obj("PlayerBullet", prefabs).Tagged(TagName.playerBullet).Sprite();
            playerBullet.Add<PlayerBullet>().Set("scaleFactor", 0.5f).Set("explosionPrefab", explosion);
            playerBullet.Add<LinearMoving>().Set("speed", 14f);
            playerBullet.Circle(0.15f).Body(false);

            GameObject crescent = Obj("CrescentLight", prefabs).Tagged(TagName.playerBullet).Sprite();
            crescent.Add<CrescentLight>().Set("power", 40).Set("nonExplosion", true);
            crescent.Add<LinearMoving>().Set("speed", 10f);
            crescent.Circle(0.6f).Body(false);

            GameObject gold = Obj("Gold", prefabs).Tagged("DroppingGold").Sprite();
            gold.Add<DroppingGold>().Set("goldValue", 9);
            gold.Circle(0.25f).Body(false, 1f);
            GameObject gem = Obj("Gem", prefabs).Tagged("DroppingGem").Sprite();
            gem.Add<DroppingGem>();
            gem.Circle(0.25f).Body(false, 1f);
            GameObject item = Obj("Item", prefabs).Tagged("DroppingItem").Sprite();
            item.Add<DroppingItem>();
            item.Add<LinearMoving>().Set("speed", 2f);
            item.Circle(0.4f).Body(false);
            item.Circle(0.4f, true);

            Obj("DroppingItemManager").Add<DroppingItemManager>()
                .Set("goldPrefab", gold.transform).Set("gemPrefab", gem.transform).Set("itemPrefab", item.transform);

            GameObject a3 = Enemy<Aircraft3>("Aircraft3", prefabs, explosion);
            GameObject a4 = Enemy<Aircraft4>("Aircraft4", prefabs, explosion);
            a4.GetComponent<Aircraft4>().Set("bullet", enemyBullet).Set("bulletSpawnPoint", Obj("BulletSpawnPoint", a4.transform, 0, -0.6f).transform);
            GameObject a5 = Enemy<Aircraft5>("Aircraft5", prefabs, explosion);
            GameObject a6 = Enemy<Aircraft6>("Aircraft6", prefabs, explosion);
            a6.GetComponent<Aircraft6>().Set("_child", Obj("Body", a6.transform));

            PathManager path1 = Path<PathManager>("Path1", prefabs, 0, 0, 0, 0, 0, -3, -1.5f, -5, 0, -6);
            PathManager path2 = Path<PathManager>("Path2", prefabs, 0, 0, 0, 0, 0, -4);

            // The ship prefabs are kept inactive: the Player activates one of them.
            AircraftData marsData = LoadAircraft("MarsData.json"), jupiterData = LoadAircraft("JupiterData.json");
            GameObject mars = Obj("Mars", prefabs, active: false).Tagged("Player", PlayerLayer).Sprite();
            Mars marsShip = mars.Add<Mars>();
            marsShip.Set("type", PlayerType.Mars).Set("upgradeData", marsData).Set("_dieParticle", particle.transform)
                .Set("_absorbItemParticle", particle.transform).Set("bullet", playerBullet.transform).Set("shootTime", 0.25f)
                .Set("swingPowerScale", 0.5f).Set("mainPowerScale", 1f).Set("middleSpawnPoint", Obj("MiddleSpawnPoint", mars.transform, 0, 0.7f).transform);
            for (int i = 1; i <= 3; i++)
            {
                marsShip.Set("leftSpawnPoint" + i, Obj("LeftSpawnPoint" + i, mars.transform, -0.2f * i, 0.6f).transform);
                marsShip.Set("rightSpawnPoint" + i, Obj("RightSpawnPoint" + i, mars.transform, 0.2f * i, 0.6f).transform);
            }
            mars.Circle(0.5f).Body(true);

            GameObject jupiter = Obj("Jupiter", prefabs, active: false).Tagged("Player", PlayerLayer).Sprite();
            Jupiter jupiterShip = jupiter.Add<Jupiter>();
            jupiterShip.Set("type", PlayerType.Jupiter).Set("upgradeData", jupiterData).Set("_dieParticle", particle.transform)
                .Set("_absorbItemParticle", particle.transform).Set("swingPowerScale", 0.5f).Set("mainPowerScale", 1f);
            foreach ((string side, float angle) in new[] { ("left", 100f), ("main", 90f), ("right", 80f) })
            {
                GameObject laser = Obj(side + "Laser", jupiter.transform, 0, 0.6f);
                laser.transform.localRotation = Quaternion.Euler(0, 0, angle);
                laser.Add<ZaltebexLaser>().Set("layermask", 1 << EnemyLayer);
                LineRenderer line = laser.Add<LineRenderer>();
                line.sharedMaterial = new Material { name = "laser" };
                laser.Add<MyTools.AnimateLineRenderer>();
                jupiterShip.Set(side == "main" ? "mainLaser" : side + "SwingLaser", laser.GetComponent<ZaltebexLaser>())
                    .Set(side == "main" ? "mainLineRenderer" : side + "SwingLineRenderer", line);
            }
            jupiter.Circle(0.5f).Body(true);

            LevelManager level = BuildLevel(a3, a4, a5, a6, path1, path2);
            GamePlayUI ui = Obj("GamePlayUI", ui: true).Add<GamePlayUI>();
            Player player = BuildPlayer(ui, mars, jupiter, crescent, particle);
            BuildUI(ui, player, particle);
            BuildBoss(level);

            foreach ((float x, float y, float w, float h) in new[] { (0f, -12f, 30f, 2f), (0f, 14f, 30f, 2f), (-8f, 0f, 2f, 40f), (8f, 0f, 2f, 40f) })
                Obj("DeadZone", null, x, y).Tagged(TagName.deadzone).Add<BoxCollider2D>().size = new Vector2(w, h);
            Obj("ButtonPause", null, 3.8f, 7.3f).Tagged("ButtonPause", UILayer).Sprite().Add<BoxCollider2D>();

            GameObject decor = Obj("Decor", prefabs).Sprite();
            decor.Add<Rigidbody2D>().gravityScale = 0;
            Obj("EnemySpawner", null, 0, 10).Add<EnemySpawner>().Set("enemyPrefab", decor.transform).Set("preloadAmount", 2)
                .Set("startTime", 1f).Set("intervalTime", 4f).Set("timeOffset", 0.5f).Set("offsetX", 0.5f).Set("speedMoving", 2f);
            player.gameObject.Add<UpdateDecorPos>().Set("decor", Obj("EngineFire").Sprite().transform);
            Loading();
            Activate();
        }

        static GameObject Enemy<T>(string name, Transform prefabs, GameObject explosion) where T : ClashOfGalaxies.Enemy
        {
            GameObject go = Obj(name, prefabs).Tagged("Enemy", EnemyLayer).Sprite();
            go.Add<splineMove>().speed = 4f;
            T enemy = go.Add<T>();
            enemy.ID = name;
            enemy.score = 100;
            enemy.maxHP = 30;
            enemy.dieExplosion = explosion;
            EnemyAction moveToEnd = new EnemyAction { displayName = "MoveToEndPos", action = new UnityEvent() };
            moveToEnd.action.AddListener(enemy.MoveToEndPos);
            enemy.m_Action.Add(moveToEnd);
            enemy.Set("damage", 20);
            go.Add<EnemyDetectHit>().enemy = enemy;
            go.Circle(0.5f).Body(true);
            return go;
        }

        static LevelManager BuildLevel(GameObject a3, GameObject a4, GameObject a5, GameObject a6, PathManager path1, PathManager path2)
        {
            GameObject levelObject = Obj("LevelManager");
            PointAndAction[] toEndPos = { new PointAndAction { type = PointAndAction.listType[0], x = 99, actionName = "MoveToEndPos" } };

            GameObject wave1 = Obj("Wave1", levelObject.transform);
            Transform[] endPositions = new Transform[4];
            for (int i = 0; i < 4; i++) endPositions[i] = Obj("EndPos" + i, wave1.transform, -3 + 2 * i, 5).transform;
            ZaltebexTurnEx1 turn1 = Obj("Turn1", wave1.transform, 0, 9.5f).Add<ZaltebexTurnEx1>();
            turn1.path = path1;
            turn1.timeToNextEnemy = 0.6f;
            turn1.listMiniTurn = new[] { a3, a4, a5, a6 }.Select(prefab => new MiniTurnEx1 { enemyPrefab = prefab, number = 1, properties = new float[0], pointAndAction = toEndPos }).ToArray();
            turn1.Set("hp", 30).Set("speed", 5f).Set("enemyAttackType", ClashOfGalaxies.Enemy.EnemyAttackType.Attack1).Set("listPos", endPositions)
                .Set("listItemType", new[] { DroppingItemType.Gold, DroppingItemType.Gem, DroppingItemType.DamageShield, DroppingItemType.IncreasePowerLevel })
                .Set("startAttackTime", 6f).Set("attackType", ZaltebexTurnEx1.TurnAttackType.Ascending).Set("interval", 4f).Set("timeToNext", 1f);
            wave1.Add<WaveManager>().Set("turns", new TurnManager[] { turn1 });

            GameObject wave2 = Obj("Wave2", levelObject.transform);
            ZaltebexTurnEx2 turn2 = Obj("Turn2", wave2.transform, 0, 10).Add<ZaltebexTurnEx2>();
            turn2.path = path2;
            turn2.timeToNextEnemy = 0.3f;
            turn2.listMiniTurn = new[] { new MiniTurnEx2 { enemyPrefab = a6, properties = new float[0], pointAndAction = new PointAndAction[0],
                startPosition = new List<Vector2> { new Vector2(-3, 0), new Vector2(-1, 0), new Vector2(1, 0), new Vector2(3, 0) } } };
            turn2.Set("hp", 20).Set("randomSpeed", new Vector2(3, 5));
            wave2.Add<WaveManager>().Set("turns", new TurnManager[] { turn2 });
            wave2.Add<MovingEnemyWave>().Set("waitTime", 1f);

            return levelObject.Add<LevelManager>().Set("waves", new[] { wave1.GetComponent<WaveManager>(), wave2.GetComponent<WaveManager>() });
        }

        static Player BuildPlayer(GamePlayUI ui, GameObject mars, GameObject jupiter, GameObject crescent, ParticleSystem particle)
        {
            PathManager entry = Path<PathManager>("PlayerEntryPath", null, 0, 0, 0, -10, 0, -5);
            GameObject go = Obj("Player", null, 0, -10).Tagged("Untagged", PlayerLayer);
            splineMove move = go.Add<splineMove>();
            move.pathContainer = entry;
            move.speed = 5f;
            move.events = new List<UnityEvent> { new UnityEvent(), new UnityEvent() };
            Player player = go.Add<Player>();
            move.events[1].AddListener(player.OnPlayerStartCompleted);
            go.Add<PlayerMovement>().Set("btnPauseLayer", 1 << UILayer);

            GameObject shield = Obj("Shield", go.transform, active: false).Tagged(TagName.playerShield);
            shield.Add<PlayerShield>().Set("power", 30);
            shield.Circle(1.2f);

            GameObject items = Obj("Items", go.transform);
            ItemPositionHandler handler = items.Add<ItemPositionHandler>();
            Item[] slots = new Item[3];
            string[] names = { "LeftItem", "CenterItem", "RightItem" };
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Obj(names[i], items.transform).Tagged("Untagged", ItemsLayer).Sprite();
                slots[i] = slot.Add<Item>();
                slot.Circle(0.5f);
            }
            handler.Set("leftItemTrans", slots[0].transform).Set("middleItemTrans", slots[1].transform).Set("rightItemTrans", slots[2].transform);

            PlayerItems playerItems = go.Add<PlayerItems>();
            playerItems.Set("player", player).Set("crescentSpawnPoint", Obj("CrescentSpawnPoint", go.transform, 0, 1).transform)
                .Set("crescentBullet", crescent.transform).Set("itemPositionHandler", items).Set("itemsRaycastLayer", 1 << ItemsLayer)
                .Set("leftItem", slots[0]).Set("centerItem", slots[1]).Set("rightItem", slots[2])
                .Set("_spriteItems", new List<Sprite> { new Sprite("crescent_light"), new Sprite("damage_shield"), new Sprite("item") })
                .Set("_increasePowerLevelParticle", particle.transform);
            player.Set("changeShipPtcl", Obj("ChangeShipParticle", go.transform).Add<ParticleSystem>()).Set("Mars", mars).Set("Jupiter", jupiter)
                .Set("shield", shield).Set("playerItems", playerItems);

            ui.player = player;
            ui.Set("playerItems", playerItems).Set("itemsColliders", slots.Select(s => s.GetComponent<CircleCollider2D>()).ToArray())
                .Set("leftItemImage", slots[0].GetComponent<SpriteRenderer>()).Set("middleItemImage", slots[1].GetComponent<SpriteRenderer>())
                .Set("rightItemImage", slots[2].GetComponent<SpriteRenderer>());
            return player;
        }

        static void BuildUI(GamePlayUI ui, Player player, ParticleSystem particle)
        {
            Transform c = ui.transform;
            Image fade = Img("FadeImage", c, false);
            fade.color = new Color(0, 0, 0, 0);
            GameObject bossBar = Panel("BossHealthBar", c);
            ui.Set("txtScore", Text("TxtScore", c, "000 000 000")).Set("healthBar", Img("HealthBar", c)).Set("bossHealthBar", Img("BossHealth", bossBar.transform))
                .Set("txtWaveInfo", Text("TxtWaveInfo", c, "", false)).Set("fadeImage", fade).Set("playerDamageImg", Img("PlayerDamageImg", c, false))
                .Set("txtCollectedGold", Text("TxtCollectedGold", c, "0")).Set("txtCollectedGem", Text("TxtCollectedGem", c, "0"))
                .Set("_gameoverParticle", particle).Set("_victoryParticle", particle).Set("difficulty", Difficulty.Normal);

            GameObject pause = Panel("PauseGamePanel", c);
            Btn("BtnResume", pause.transform, ui.PressButtonResume);
            Btn("BtnPauseBack", pause.transform, ui.PressButtonBackToSelectLevel);
            ui.Set("pauseGamePanel", pause);

            GameObject gameover = Panel("GameOverPanel", c);
            ui.Set("gameOverUI", gameover.Add<GameOverUI>().Set("txtLevel", Text("TxtGameOverLevel", gameover.transform))
                .Set("txtDifficulty", Text("TxtGameOverDifficulty", gameover.transform))).Set("gameoverPanel", gameover)
                .Set("txtGameoverHighScore", Text("TxtGameoverHighScore", gameover.transform)).Set("txtGameoverScore", Text("TxtGameoverScore", gameover.transform))
                .Set("txtGameoverGold", Text("TxtGameoverGold", gameover.transform)).Set("txtGameoverGem", Text("TxtGameoverGem", gameover.transform))
                .Set("btnGameOverX2Coin", Btn("BtnGameOverX2Coin", gameover.transform, ui.PressButtonDoubleCoin));
            Btn("BtnGameOverBack", gameover.transform, ui.PressButtonBackToSelectLevel);

            GameObject victory = Panel("VictoryPanel", c);
            ui.Set("victoryUI", victory.Add<VictoryUI>().Set("txtLevel", Text("TxtVictoryLevel", victory.transform))
                .Set("txtDifficulty", Text("TxtVictoryDifficulty", victory.transform)).Set("cbLevelCompleted", Panel("CbLevelCompleted", victory.transform))
                .Set("cbFullHp", Panel("CbFullHp", victory.transform)).Set("cbCollectGold", Panel("CbCollectGold", victory.transform))).Set("victoryPanel", victory)
                .Set("txtVictoryHighScore", Text("TxtVictoryHighScore", victory.transform)).Set("txtVictoryScore", Text("TxtVictoryScore", victory.transform))
                .Set("txtVictoryGold", Text("TxtVictoryGold", victory.transform)).Set("txtVictoryGem", Text("TxtVictoryGem", victory.transform))
                .Set("btnVictoryX2Coin", Btn("BtnVictoryX2Coin", victory.transform, ui.PressButtonDoubleCoin));
            Btn("BtnVictoryBack", victory.transform, ui.PressButtonBackToSelectLevel);

            GameObject gameoverAnimation = Obj("GameoverAnimation", c);
            gameoverAnimation.Add<GameoverAnimation>().Set("gameoverSkeletonAnimation", Obj("GameoverSkeleton", gameoverAnimation.transform, active: false).Add<SkeletonAnimation>())
                .Set("gameoverStartClip", "gameover_start").Set("gameoverLoopClip", "gameover_loop");
            GameObject victoryAnimation = Obj("VictoryAnimation", c);
            victoryAnimation.Add<VictoryAnimation>().Set("victorySkeletonAnimation", Obj("VictorySkeleton", victoryAnimation.transform, active: false).Add<SkeletonAnimation>())
                .Set("victoryStartClip", "victory_start").Set("victoryLoopClip", "victory_loop");
            ui.Set("gameoverAnimation", gameoverAnimation.GetComponent<GameoverAnimation>()).Set("victoryAnimation", victoryAnimation.GetComponent<VictoryAnimation>());
        }

        static void BuildBoss(LevelManager level)
        {
            PathManager entry = Path<PathManager>("BossEntryPath", null, 0, 0, 0, 11, 0, 4);
            PathManager loop = Path<PathManager>("BossLoopPath", null, 0, 0, 0, 0, -2, -1, 0, -2, 2, -1);
            ParticleSystem explosion = Obj("BossExplosion", active: false).Add<ParticleSystem>();
            GameObject go = Obj("Boss", null, 0, 11, active: false).Tagged("Boss", EnemyLayer).Sprite();
            splineMove move = go.Add<splineMove>();
            move.pathContainer = entry;
            move.speed = 3f;
            GameObject skeleton = Obj("BossSkeleton", go.transform);
            skeleton.Add<MeshRenderer>().sharedMaterial = new Material { name = "boss" };
            Boss1 boss = go.Add<Boss1>();
            boss.Set("damage", 30).Set("maxHP", 600).Set("score", 5000).Set("skeletonAnimation", skeleton.Add<SkeletonAnimation>())
                .Set("droppingItemType", DroppingItemType.Gem).Set("gemAmount", 5).Set("_splineMove", move).Set("loopPath", loop)
                .Set("_particle", explosion).Set("movingEase", DG.Tweening.Ease.Linear);
            go.Add<BossDetectHit>().Set("boss", boss);
            go.Circle(1.5f).Body(true);
            level.Set("boss", boss);
        }
        #endregion
    }
}
