/*
 * Activates the game-over panel and fills its labels with the current stage, shown as "level "
 * plus the number, and that stage's difficulty text from the level data.
 */
using UnityEngine;
using TMPro;


namespace ClashOfGalaxies
{
    public class GameOverUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI txtLevel;
        [SerializeField] private TextMeshProUGUI txtDifficulty;

        public void ShowUI()
        {
            gameObject.SetActive(true);
            txtLevel.text = "level " + GameManager.Instance.CurrentStage;
            txtDifficulty.text = DataManager.Instance.LevelData.DifficultNumberToString(GameManager.Instance.CurrentStage);
        }
    }
}
