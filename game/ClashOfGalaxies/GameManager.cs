/*
 * Keeps one persistent game manager that owns the current stage and routes score, progression and
 * currency changes to DataManager.Instance.PlayerData. Awake must run first: the first instance
 * registers itself as Instance, survives scene loads and calls InitData, while later copies
 * destroy their own component. Callers set the stage with SetCurrentStage before SetFinalScore,
 * GetHighScore or CheckUnlockLevelOnVictory, since all three key on it. The gold, gem, fuel and
 * item methods save after every write, while the score and unlock methods save only when they
 * change a value.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class GameManager : MonoBehaviour
    {
        #region Attributes
        [SerializeField]
        private PlayerType playerType1;

        [SerializeField]
        private PlayerType playerType2;

        [SerializeField]
        private int _currentStage;

        /// <summary>
        /// Highest stage number; finishing it unlocks nothing further.
        /// </summary>
        private const int MAX_LEVEL = 25;
        #endregion

        #region Properties
        public PlayerType PlayerType1
        {
            get { return playerType1; }
            set { playerType1 = value; }
        }

        public PlayerType PlayerType2
        {
            get { return playerType2; }
            set { playerType2 = value; }
        }

        public int CurrentStage {
            get { return _currentStage; }
        }

        private static GameManager _instance;
        public static GameManager Instance
        {
            get { return _instance; }
        }
        #endregion

        #region GamePlay

        public void SetFinalScore(int score)
        {
            // Adds a zero entry for a stage with no score yet, so the comparison below has a value
            // to read.
            if (!DataManager.Instance.PlayerData.HighScore.ContainsKey(_currentStage))
            {
                DataManager.Instance.PlayerData.HighScore.Add(_currentStage, 0);
            }

            // Only a new best is stored and saved: with 120 stored, 150 replaces it, while 100
            // leaves it and skips the save.
            if ( score > DataManager.Instance.PlayerData.HighScore[_currentStage])
            {
                DataManager.Instance.PlayerData.HighScore[_currentStage] = score;
                DataManager.Instance.SavePlayerData();
            }
        }

        public int GetHighScore()
        {
            // Reads the current stage's entry directly; SetFinalScore is what adds an entry for a
            // stage that has no score yet.
            return DataManager.Instance.PlayerData.HighScore[_currentStage];
        }

        /// <summary>
        /// This method will be call when Victory UI appear on the screen.
        /// This method will check if victory level has just be completed and what has been completed.
        /// If this level is completed, then unlock next new level.
        /// </summary>
        public void CheckUnlockLevelOnVictory()
        {
            //The current level is the largets level, no need to unlock new level.
			if ( _currentStage == MAX_LEVEL )
            {
                //no more level
                return;
            }

            // Only winning the highest unlocked stage unlocks another: with Level 5, winning stage
            // 5 sets Level 6, while replaying stage 3 changes nothing.
            if ( _currentStage == DataManager.Instance.PlayerData.Level )
            {
                DataManager.Instance.PlayerData.Level = DataManager.Instance.PlayerData.Level + 1;
                DataManager.Instance.SavePlayerData();
            }
        }

        #endregion

        #region Initialization

        void Awake()
        {
            // Requests 60 frames per second for the whole application.
            Application.targetFrameRate = 60;

            if ( _instance == null)
            {
                _instance = this;
                // The first instance persists across scene loads and is the only one that calls
                // InitData.
                DontDestroyOnLoad(this);
                DataManager.Instance.InitData();
            }
            else
            {
                // A later duplicate removes this component at once, so Instance keeps pointing at
                // the first one.
                DestroyImmediate(this);
            }
        }

	#endregion

        #region Resources

        public int GetGold()
        {
            return DataManager.Instance.PlayerData.Gold;
        }

        public void AddOrSubtractGold(int amount)
        {
            // A negative amount subtracts; the sum is written as is and saved immediately, as with
            // gems and fuel.
            DataManager.Instance.PlayerData.Gold = DataManager.Instance.PlayerData.Gold + amount;
            DataManager.Instance.SavePlayerData();
        }

        public int GetGem()
        {
            return DataManager.Instance.PlayerData.Gem;
        }

        public void AddOrSubtractGem(int amount)
        {
            DataManager.Instance.PlayerData.Gem = DataManager.Instance.PlayerData.Gem + amount;
            DataManager.Instance.SavePlayerData();

        }

        public int GetFuel()
        {
            return DataManager.Instance.PlayerData.Fuel;
        }

        public void AddOrSubtractFuel(int amount)
        {
            DataManager.Instance.PlayerData.Fuel = DataManager.Instance.PlayerData.Fuel + amount;
            DataManager.Instance.SavePlayerData();
        }

        public int GetItemAmount(ItemType type)
        {
            return DataManager.Instance.PlayerData.Items[type];
        }

        public void DecreaseItemAmount(ItemType type)
        {
            DataManager.Instance.PlayerData.Items[type] = DataManager.Instance.PlayerData.Items[type] - 1;
            DataManager.Instance.SavePlayerData();
        }

        public void SetItemAmount(ItemType type, int amount)
        {
            DataManager.Instance.PlayerData.Items[type] = amount;
            DataManager.Instance.SavePlayerData();
        }
        #endregion

        #region Stages

        public void SetCurrentStage(int stageNumber)
        {
            // Only sets the field; nothing is saved, and the score and unlock methods read this
            // value.
            _currentStage = stageNumber;
        }

        #endregion
    }
}
