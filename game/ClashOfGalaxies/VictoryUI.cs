/*
 * Shows the victory screen for the current stage and keeps a per-stage record of which goals were
 * met on each difficulty. SetStarsData rates this run on full HP and on collecting at least 80
 * percent of the dropped gold. It merges that result with the value already stored in NormalStars,
 * HardStars or CrazyStars, then saves LevelData. UpdateUI then reads the same entry and turns each
 * of the three checkboxes on or off. Both steps pick the array from LevelData.Difficulty at
 * CurrentStage - 1, so they read and write the same entry.
 */
using UnityEngine;
using TMPro;

namespace ClashOfGalaxies
{
    public class VictoryUI : MonoBehaviour
    {
        /// <summary>
        /// Star values are bit flags: 1 is completion, 2 is full HP, 4 is gold; 3, 5 and 7 would be
        /// their sums, but this class stores 1, 3, 4 and 6.
        /// </summary>
        public const int MISSION_ONE = 1;
        public const int MISSION_ONE_TWO = 3;
        public const int MISSION_ONE_THREE = 4;
        public const int MISSION_FULL = 6;

        [SerializeField] private TextMeshProUGUI txtLevel;
        [SerializeField] private TextMeshProUGUI txtDifficulty;
        /// <summary>
        /// Checkbox objects for completion, full HP and gold; UpdateUI sets all three for each of
        /// the four known record values.
        /// </summary>
        [SerializeField] private GameObject cbLevelCompleted;
        [SerializeField] private GameObject cbFullHp;
        [SerializeField] private GameObject cbCollectGold;

        /// <summary>
        /// Entry point for the victory screen: it updates and saves the stage record before drawing
        /// the checkboxes.
        /// </summary>
        public void ShowUI()
        {
            gameObject.SetActive(true);
            // For example, CurrentStage 5 shows level 5; the same number, less one, indexes the
            // LevelData arrays in SetStarsData and UpdateUI.
            txtLevel.text = "level " + GameManager.Instance.CurrentStage;
            txtDifficulty.text = DataManager.Instance.LevelData.DifficultNumberToString(GameManager.Instance.CurrentStage);
            SetStarsData();
            UpdateUI();
        }

        /// <summary>
        /// Calling it twice for the same run leaves the same record, since each branch maps its own
        /// result to itself. For example, 3 stays 3 on a second full-HP-only pass.
        /// </summary>
        public void SetStarsData()
        {
            // Percent of dropped gold collected, e.g. 40 of 50 gives 80. If DroppingGold is 0 the
            // float division gives NaN or infinity, not an exception.
            float droppingGoldCollect = GamePlayUI.Instance.CollectedGold * 100f / GamePlayUI.Instance.DroppingGold;
            // droppingGoldCollect is a float percent tested against 80 below. For example, 39 of
            // 50 gives 78 and misses the gold goal, while 40 of 50 meets it.
            Debug.Log(GamePlayUI.Instance.CollectedGold + " * " + GamePlayUI.Instance.DroppingGold + " * " + droppingGoldCollect);
            print(GamePlayUI.Instance.IsFullHP() + " ***** " + (droppingGoldCollect >= 80));


            // Both goals met in this run: the star record for the stage's difficulty is set to
            // full whatever it held before.
            if (GamePlayUI.Instance.IsFullHP() && droppingGoldCollect >= 80 )
            {
                // Difficulty 1 selects NormalStars and 2 selects HardStars; any other value falls
                // through to CrazyStars. Stages are 1-based, so the array index is CurrentStage -
                // 1.
                if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 1)
                {
                    DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                }
                else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
                {
                    DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                }
                else
                {
                    DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                }
                // Each of the four branches ends with its own SaveLevelData call, so the record is
                // stored before UpdateUI reads it.
                DataManager.Instance.SaveLevelData();
            }
            else if (GamePlayUI.Instance.IsFullHP())
            {
                // Full HP only: a record that already had the gold goal (4 or 6) becomes 6, and
                // anything else becomes 3. For example, saved 4 gives 6, saved 1 gives 3, and
                // saved 3 stays 3.
                if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 1)
                {
                    // The is pattern with or matches either constant, so this test is true for 4
                    // or 6.
                    if (DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_THREE or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_TWO;
                    }

                }
                else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
                {
                    if (DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_THREE or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_TWO;
                    }
                }
                else
                {
                    if (DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_THREE or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_TWO;
                    }
                }
                DataManager.Instance.SaveLevelData();
            }
            else if (droppingGoldCollect >= 80)
            {
                // Gold only, mirroring the branch above: saved 3 or 6 becomes 6, and anything else
                // becomes 4. For example, saved 3 gives 6 and saved 1 gives 4.
                if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 1)
                {
                    if (DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_TWO or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_THREE;
                    }

                }
                else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
                {
                    if (DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_TWO or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_THREE;
                    }
                }
                else
                {
                    if (DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] is MISSION_ONE_TWO or MISSION_FULL)
                    {
                        DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = MISSION_FULL;
                    }
                    else
                    {
                        DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = MISSION_ONE_THREE;
                    }
                }
                DataManager.Instance.SaveLevelData();
            }
            else
            {
                // Neither goal met: Max keeps any earlier result, because 1 is the smallest of the
                // four values. For example, saved 6 stays 6, while a saved 0 becomes 1.
                if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 1)
                {
                    DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1] = Mathf.Max(DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1], MISSION_ONE);
                }
                else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
                {
                    DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1] = Mathf.Max(DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1], MISSION_ONE);
                }
                else
                {
                    DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1] = Mathf.Max(DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1], MISSION_ONE);
                }
                DataManager.Instance.SaveLevelData();
            }
        }

        /// <summary>
        /// Reads the record that SetStarsData just wrote, so ShowUI must call that first. An
        /// unknown value leaves the checkboxes as they were.
        /// </summary>
        public void UpdateUI()
        {
            // Same three-way choice as SetStarsData, so this reads the entry just written for this
            // stage and difficulty.
            int stars;
            if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 1)
            {
                stars = DataManager.Instance.LevelData.NormalStars[GameManager.Instance.CurrentStage - 1];
            }
            else if (DataManager.Instance.LevelData.Difficulty[GameManager.Instance.CurrentStage - 1] == 2)
            {
                stars = DataManager.Instance.LevelData.HardStars[GameManager.Instance.CurrentStage - 1];
            }
            else
            {
                stars = DataManager.Instance.LevelData.CrazyStars[GameManager.Instance.CurrentStage - 1];
            }

            // Each case maps one record value to the three checkboxes: 1 is completion only, 3
            // adds full HP, 4 adds gold, and 6 shows all three.
            switch (stars)
            {
                case MISSION_ONE:
                    cbLevelCompleted.SetActive(true);
                    cbFullHp.SetActive(false);
                    cbCollectGold.SetActive(false);
                    break;
                case MISSION_ONE_TWO:
                    cbLevelCompleted.SetActive(true);
                    cbFullHp.SetActive(true);
                    cbCollectGold.SetActive(false);
                    break;
                case MISSION_ONE_THREE:
                    cbLevelCompleted.SetActive(true);
                    cbFullHp.SetActive(false);
                    cbCollectGold.SetActive(true);
                    break;
                case MISSION_FULL:
                    cbLevelCompleted.SetActive(true);
                    cbFullHp.SetActive(true);
                    cbCollectGold.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }
}
