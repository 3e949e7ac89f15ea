// The host's commands: a person (or a test) plays through them, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using SkyGameKit;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ClashOfGalaxies.Host
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        static Vector2 touch;

        /// <summary>A new world on the first scene, Menu.</summary>
        public static void Start()
        {
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadScene("Menu");
            Engine.Step(FrameTime);
        }

        static readonly string[] Usages = { "click NAME", "down X Y", "move X Y", "up", "wait S", "select STAGE SHIP1 SHIP2 LEFT CENTER RIGHT DIFFICULTY", "show", "quit" };

        /// <summary>A word of a command that can't be read as what the command takes.</summary>
        class Unreadable : Exception
        {
            public Unreadable(string word) : base("cannot read \"" + word + "\"") { }
        }

        static float Number(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : throw new Unreadable(word);
        static int Whole(string word) => int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : throw new Unreadable(word);
        static T Name<T>(string word) where T : struct, Enum => Enum.TryParse(word, true, out T value) && Enum.IsDefined(value) ? value : throw new Unreadable(word);

        /// <summary>Runs one command; a command with words missing or unreadable is answered, not run.</summary>
        public static string Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string usage = Usages.FirstOrDefault(u => u.Split(' ')[0] == words[0]);
            if (usage == null) return "commands: " + string.Join(" | ", Usages);
            if (words.Length < usage.Split(' ').Length) return "usage: " + usage;
            try
            {
                return Run(words);
            }
            catch (Unreadable e)
            {
                return e.Message + "; usage: " + usage;
            }
        }

        static string Run(string[] words)
        {
            switch (words[0])
            {
                case "click":
                    Button button = Engine.AllObjects.Where(o => o.activeInHierarchy && o.name == words[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if (button == null) return "no button " + words[1] + " on screen";
                    if (!button.interactable) return words[1] + " is not interactable";
                    button.onClick.Invoke();
                    Engine.Step(FrameTime);
                    return "";
                case "down":
                case "move":
                    touch = new Vector2(Number(words[1]), Number(words[2]));
                    Input.SetTouch(touch, words[0] == "down" ? TouchPhase.Began : TouchPhase.Moved);
                    Engine.Step(FrameTime);
                    Input.SetTouch(touch, TouchPhase.Stationary);
                    return "";
                case "up":
                    Input.SetTouch(touch, TouchPhase.Ended);
                    Engine.Step(FrameTime);
                    Input.ClearTouches();
                    return "";
                case "wait":
                    Engine.Run(Number(words[1]), FrameTime);
                    return "";
                case "select":
                    return Scenes.Select(Whole(words[1]), Name<PlayerType>(words[2]), Name<PlayerType>(words[3]),
                        Name<ItemType>(words[4]), Name<ItemType>(words[5]), Name<ItemType>(words[6]), Whole(words[7]));
                case "show":
                    return Show();
                default:
                    return "";
            }
        }

        static string Screen(Transform t)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(t.position);
            return $"({p.x:F0}, {p.y:F0})";
        }

        /// <summary>What the screen shows: texts, resources, bars, open panels and positions.</summary>
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            GameObject[] live = Engine.AllObjects.Where(o => o.activeInHierarchy).ToArray();
            s.AppendLine($"scene {SceneManager.ActiveScene}, time {Time.time:F1}s, timeScale {Time.timeScale:F2}");
            s.AppendLine("texts: " + string.Join(", ", live.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(t => t != null && t.alpha > 0).Select(t => $"{t.name}=\"{t.text}\"")));
            if (GameManager.Instance != null)
                s.AppendLine($"resources: gold {GameManager.Instance.GetGold()}, gem {GameManager.Instance.GetGem()}, fuel {GameManager.Instance.GetFuel()}, level unlocked {DataManager.Instance.PlayerData.Level}");
            s.AppendLine("panels: " + string.Join(", ", live.Where(o => o.transform is RectTransform && o.GetComponent<TextMeshProUGUI>() == null && o.GetComponent<Button>() == null && o.GetComponent<Image>() == null && o.transform.parent != null).Select(o => o.name)));
            s.AppendLine("buttons: " + string.Join(", ", live.Select(o => o.GetComponent<Button>()).Where(b => b != null).Select(b => b.name + (b.interactable ? "" : " (off)"))));
            if (SceneManager.ActiveScene == "GamePlay" && LevelManager.Instance != null)
            {
                Image health = live.FirstOrDefault(o => o.name == "HealthBar")?.GetComponent<Image>();
                Image boss = live.FirstOrDefault(o => o.name == "BossHealth")?.GetComponent<Image>();
                Image fade = live.FirstOrDefault(o => o.name == "FadeImage")?.GetComponent<Image>();
                s.AppendLine($"score {LevelManager.Score}, state {LevelManager.Instance.GameState}, health {health?.fillAmount:F2}" + (boss != null ? $", boss health {boss.fillAmount:F2}" : "")
                    + (fade != null ? $", fade {fade.color.a:F2}" : ""));
                GameObject ship = live.FirstOrDefault(o => o.GetComponent<PlayerChild>() != null);
                if (ship != null) s.AppendLine($"ship {ship.name} at {Screen(ship.transform)}");
                s.AppendLine("items: " + string.Join(", ", live.Where(o => o.GetComponent<Item>() != null && o.GetComponent<DroppingItem>() == null).Select(o => $"{o.name} {o.GetComponent<Item>().Type} at {Screen(o.transform)}")));
                s.AppendLine("enemies: " + string.Join(", ", LevelManager.aliveEnemy.Select(e => $"{e.ID} hp {e.currentHP} at {Screen(e.transform)}")));
                GameObject bossObject = live.FirstOrDefault(o => o.GetComponent<Boss1>() != null);
                if (bossObject != null) s.AppendLine($"boss at {Screen(bossObject.transform)}");
                GameObject pause = live.FirstOrDefault(o => o.CompareTag("ButtonPause"));
                if (pause != null) s.AppendLine($"pause button at {Screen(pause.transform)}");
            }
            return s.ToString().TrimEnd();
        }
    }
}
