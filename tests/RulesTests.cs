/*
 * Checks game rules and helper utilities by calling them directly instead of clicking through the
 * menu: resources, items, high scores, level unlocking, difficulty names, timed actions, the
 * enemy's binding of path actions to waypoints, shuffling, sprite toggles, MoveWithSpeed and the
 * tangle data classes. Time-based behaviour is advanced with Engine.Run for simulated seconds, and
 * the path test enters a level through StartLevel to get a real path and enemy.
 */
using System.Collections.Generic;
using System.Linq;
using ClashOfGalaxies.Host;
using MyTools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using Xunit;

namespace ClashOfGalaxies.Tests
{
    public class RulesTests : Play
    {
        static GameManager Game => GameManager.Instance;

        [Fact]
        public void GameManagerKeepsResourcesItemsAndTheBestScore()
        {
            Game.AddOrSubtractGold(100);
            Game.AddOrSubtractGold(-30);
            Game.AddOrSubtractFuel(5);
            Assert.Equal((70, 5), (Game.GetGold(), Game.GetFuel()));
            Assert.Equal(0, Game.GetItemAmount(ItemType.SuperLaser));
            Game.SetItemAmount(ItemType.CrescentLight, 2);
            Game.DecreaseItemAmount(ItemType.CrescentLight);
            Assert.Equal(1, Game.GetItemAmount(ItemType.CrescentLight));

            // The high score is kept per stage and only rises: 300 after 500 leaves 500 for stage
            // 3, and stage 4 keeps its own record of 0.
            Game.SetCurrentStage(3);
            Game.SetFinalScore(500);
            Game.SetFinalScore(300);
            Assert.Equal(500, Game.GetHighScore());
            Game.SetCurrentStage(4);
            Game.SetFinalScore(0);
            Assert.Equal(0, Game.GetHighScore());

            // After the restart HighScore[3] holds 500, so the stage number set above indexes the
            // stored array directly.
            Host.Host.Start();
            Assert.Equal((70, 1), (Game.GetGold(), Game.GetItemAmount(ItemType.CrescentLight)));
            Assert.Equal(500, Data.HighScore[3]);
        }

        [Fact]
        public void AWinUnlocksOnlyFromTheFurthestStageAndNotPastTheLast()
        {
            // Only a win on the furthest unlocked stage unlocks the next: stage 2 at level 3
            // changes nothing, stage 3 moves it to 4, and a win on stage 25 at level 25 adds
            // nothing.
            Data.Level = 3;
            Game.SetCurrentStage(2);
            Game.CheckUnlockLevelOnVictory();
            Assert.Equal(3, Data.Level);
            Game.SetCurrentStage(3);
            Game.CheckUnlockLevelOnVictory();
            Assert.Equal(4, Data.Level);
            Data.Level = 25;
            Game.SetCurrentStage(25);
            Game.CheckUnlockLevelOnVictory();
            Assert.Equal(25, Data.Level);
        }

        [Fact]
        public void DifficultyNamesFollowEachStagesRecord()
        {
            LevelData levels = DataManager.Instance.LevelData;
            levels.Difficulty[1] = 2;
            levels.Difficulty[2] = 3;
            Assert.Equal(new[] { "normal", "hard", "crazy" }, new[] { 1, 2, 3 }.Select(levels.DifficultNumberToString));
        }

        [Fact]
        public void TimedActionsRunExactlyTheirCountAndStopWithTheirOwner()
        {
            Gun owner = new GameObject("Owner").AddComponent<Gun>();
            int first = 0, second = 0, completed = 0, delayed = 0;
            // The trailing true runs the first action at once, so first is 1 and second 0 before
            // time passes; three seconds hold six half-second intervals, yet each action stops
            // after 3 runs.
            owner.DoActionEveryTime(0.5f, 3, () => first++, () => completed++, true);
            owner.DoActionEveryTime(0.5f, 3, () => second++);
            Assert.Equal((1, 0), (first, second));
            Engine.Run(3);
            Assert.Equal((3, 3, 1), (first, second, completed));

            // Deactivating the owner cancels the pending delay and the remaining ticks, leaving
            // first at 3, but the new action's completion callback still runs, taking completed
            // from 1 to 2.
            owner.Delay(1, () => delayed++);
            owner.DoActionEveryTime(0.5f, 3, () => first++, () => completed++);
            owner.gameObject.SetActive(false);
            Engine.Run(2);
            Assert.Equal((0, 3, 2), (delayed, first, completed));
        }

        [Fact]
        public void PathActionsBindToTheWaypointsTheirTypesName()
        {
            StartLevel();
            Transform holder = new GameObject("Holder").transform;
            holder.gameObject.AddComponent<TurnManager>();
            Enemy enemy = Object.Instantiate(Find("Aircraft6").GetComponent<Enemy>(), holder);
            Dictionary<string, int> runs = new Dictionary<string, int>();
            // Every path action type gets a listener counting runs under its own name, so the
            // checks below can tell which types a waypoint triggers.
            foreach (string type in PointAndAction.listType)
            {
                UnityEvent action = new UnityEvent();
                action.AddListener(() => runs[type] = runs.GetValueOrDefault(type) + 1);
                enemy.m_Action.Add(new EnemyAction { displayName = type, action = action });
            }
            enemy.index = 1;
            enemy.SetPathAndAction(Find("Path1").GetComponent<SWS.PathManager>(), new PointAndAction[0]);
            int[] x = { 9, 0, 0, 1, 1, 0, 0, 500 };
            // Each type is bound with the value at the same position in x; the extra binding under
            // the unknown name missing is expected to log a line mentioning it.
            for (int i = 0; i < x.Length; i++) enemy.SetAction(PointAndAction.listType[i], x[i], PointAndAction.listType[i]);
            enemy.SetAction(PointAndAction.listType[0], 0, "missing");
            Assert.Equal(1, runs["Started"]);

            List<UnityEvent> events = enemy.M_SplineMove.events;
            // Four waypoint events are left on the spline mover, and the numbers of actions they
            // trigger are 0, 1, 3 and 2.
            Assert.Equal(4, events.Count);
            int At(int waypoint) { runs.Clear(); events[waypoint].Invoke(); return runs.Count; }
            Assert.Equal(new[] { 0, 1, 3, 2 }, Enumerable.Range(0, 4).Select(At));
            runs.Clear();
            events[3].Invoke();
            Assert.Equal(new[] { "Point = X", "Point mod X = 0, Point != 0" }, runs.Keys.OrderBy(k => k.Length));
            runs.Clear();
            events[2].Invoke();
            Assert.Contains("Point = Index + X", runs.Keys);
            Assert.Contains("Point = LastPoint - Index + X", runs.Keys);

            runs.Clear();
            // Removing the enemy, raising its death event and running 0.6 seconds triggers exactly
            // the timed, death and time-out actions.
            enemy.ForceRemove();
            enemy.deadEvent.Invoke();
            Engine.Run(0.6f);
            Assert.Equal(new[] { "After X Millisecond", "Dead by player", "Time Out" }, runs.Keys.OrderBy(k => k));
            Assert.Contains(Debug.Lines, l => l.Contains("missing"));
        }

        [Fact]
        public void HelpersShuffleToggleAndMoveWithSpeed()
        {
            int[] array = { 1, 2, 3, 4, 5, 6 };
            // Shuffles are checked only for keeping the same elements, by sorting them back.
            MagicMethods.ShuffleArray(array);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, array.OrderBy(i => i));
            List<int> list = new List<int> { 1, 2, 3, 4, 5, 6 };
            list.ShuffleList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, list.OrderBy(i => i));

            GameObject go = new GameObject("Toggle");
            go.SetActive(false);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Image>();
            ToggleSprite sprite = go.AddComponent<ToggleSprite>();
            ToggleImageUI image = go.AddComponent<ToggleImageUI>();
            foreach (Object toggle in new Object[] { sprite, image })
                toggle.Set("spriteOn", new Sprite("on")).Set("spriteOff", new Sprite("off"));
            // Fields are set through Set while the object is inactive; on activation the sprite
            // toggle shows off and the image toggle shows on because its isOn was set.
            image.Set("isOn", true);
            go.SetActive(true);
            Assert.Equal(("off", "on"), (go.GetComponent<SpriteRenderer>().sprite.name, go.GetComponent<Image>().sprite.name));
            sprite.TurnOn();
            image.TurnOff();
            Assert.Equal(("on", "off"), (go.GetComponent<SpriteRenderer>().sprite.name, go.GetComponent<Image>().sprite.name));
            Assert.True(sprite.IsOn && !image.IsOn);

            GameObject mover = new GameObject("Mover");
            // At 5 units a second the mover is near x = 5 after one second and, after 2.1 seconds
            // in all, sits exactly on (10, 0, 0) instead of passing it.
            mover.MoveWithSpeed(new Vector3(10, 0, 0), 5);
            Engine.Run(1);
            Assert.Equal(5f, mover.transform.position.x, 1);
            Engine.Run(1.1f);
            Assert.Equal(new Vector3(10, 0, 0), mover.transform.position);
        }

        [Fact]
        public void TheTangleClassesHandBackTheirBytesThroughTheNonDecodingStandIn()
        {
            // The two tangle data arrays must be non-empty, identical across calls and different
            // from each other.
            byte[] apple = AppleTangle.Data(), google = GooglePlayTangle.Data();
            Assert.True(apple.Length > 0 && google.Length > 0);
            Assert.Equal(apple, AppleTangle.Data());
            Assert.NotEqual(apple, google);
        }
    }
}
