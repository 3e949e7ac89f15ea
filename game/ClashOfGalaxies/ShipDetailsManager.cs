/*
 * Shows a ship's current power, armor and HP, the gain of the next upgrade and its gem cost, and
 * sells those upgrades. LoadShipUpgradeInfo stores the ship type. For Mars and Jupiter it reads
 * the saved upgrade levels through UpgradeData, looks the numbers up in that ship's AircraftData
 * and writes them into the text fields. Each upgrade button checks the cached gem cost against the
 * player's gems, charges it, and raises and saves the level in UpdateUpgradeLevel. It then calls
 * LoadShipUpgradeInfo again so the next level's figures show. The cached costs come from the last
 * load, so a load must run before any button press.
 */
using Firebase.Analytics;
using TMPro;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class ShipDetailsManager : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI txtPower;

        [SerializeField]
        private TextMeshProUGUI txtPowerUp;

        [SerializeField]
        private TextMeshProUGUI txtArmor;

        [SerializeField]
        private TextMeshProUGUI txtArmorUp;

        [SerializeField]
        private TextMeshProUGUI txtHp;

        [SerializeField]
        private TextMeshProUGUI txtHpUp;

        [SerializeField]
        private TextMeshProUGUI txtPowerUpGem;

        [SerializeField]
        private TextMeshProUGUI txtArmorUpGem;

        [SerializeField]
        private TextMeshProUGUI txtHpUpGem;

        [SerializeField]
        private AircraftData marsData;

        [SerializeField]
        private AircraftData jupiterData;

        [SerializeField]
        private GameObject marsTitle;

        [SerializeField]
        private GameObject jupiterTitle;

        /// <summary>
        /// Holds the ship last passed to LoadShipUpgradeInfo; UpgradeData and UpdateUpgradeLevel
        /// use it to choose which saved level array to use.
        /// </summary>
        private PlayerType playerType;

        /// <summary>
        /// These cache values from the last load: the current stats, the gain of the next upgrade
        /// (0 or less is shown as max) and that upgrade's gem cost (0 or less hides the cost).
        /// </summary>
        private int power;
        private int armor;
        private int hp;
        private int powerUp;
        private int armorUp;
        private int hpUp;
        private int powerGem;
        private int armorGem;
        private int hpGem;

        public void LoadShipUpgradeInfo(PlayerType playerType)
        {
            this.playerType = playerType;

            switch (playerType)
            {
                case PlayerType.Mars:
                    LoadMarInfo();
                    break;

                case PlayerType.Jupiter:
                    LoadJupiterInfo();
                    break;

                // Mercury, Saturn and Venus load nothing, so the cached figures, texts and titles
                // from the previous ship stay as they were.
                case PlayerType.Mercury:
                    break;

                case PlayerType.Saturn:
                    break;

                case PlayerType.Venus:
                    break;
            }
        }

        public void PressButtonUpgradePower()
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

            // Example: with 50 gems and a power cost of 60, the pop-up shows and nothing changes.
            // With a cost of 40, it passes -40 to AddOrSubtractGem, refreshes the gem text and
            // raises the power level by one.
            if (powerGem > GameManager.Instance.GetGem())
            {
                GlobalUIManager.Instance.ShowPopUpNotEnoughGem();
            }
            else
            {
                GameManager.Instance.AddOrSubtractGem(-powerGem);
                GlobalUIManager.Instance.UpdateGemText();

                // Index 0 is power in the level arrays. Reloading afterwards replaces the cached
                // cost, so a second press is charged the next level's price.
                UpdateUpgradeLevel(0);
                LoadShipUpgradeInfo(playerType);
            }
        }

        public void PressButtonUpgradeArmor()
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

            if (armorGem > GameManager.Instance.GetGem())
            {
                GlobalUIManager.Instance.ShowPopUpNotEnoughGem();
            }
            else
            {
                GameManager.Instance.AddOrSubtractGem(-armorGem);
                GlobalUIManager.Instance.UpdateGemText();

                // Index 1 is armor; it follows the same charge, raise and reload order as the
                // power button.
                UpdateUpgradeLevel(1);
                LoadShipUpgradeInfo(playerType);
            }
        }

        public void PressButtonUpgradeHP()
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);

            if (hpGem > GameManager.Instance.GetGem())
            {
                GlobalUIManager.Instance.ShowPopUpNotEnoughGem();
            }
            else
            {
                GameManager.Instance.AddOrSubtractGem(-hpGem);
                GlobalUIManager.Instance.UpdateGemText();

                // Index 2 is HP.
                UpdateUpgradeLevel(2);
                LoadShipUpgradeInfo(playerType);
            }
        }

        private void LoadMarInfo()
        {
            // Each stat is looked up at its own level: index 0 feeds power, 1 armor and 2 HP.
            // UpgradeData is fetched again for every lookup, so all nine reads see the saved
            // levels for the current ship.
            power = marsData.GetPower(UpgradeData()[0]);
            armor = marsData.GetArmor(UpgradeData()[1]);
            hp = marsData.GetHP(UpgradeData()[2]);
            powerUp = marsData.GetPowerUp(UpgradeData()[0]);
            armorUp = marsData.GetArmorUp(UpgradeData()[1]);
            hpUp = marsData.GetHPUp(UpgradeData()[2]);
            powerGem = marsData.GetPowerUpGem(UpgradeData()[0]);
            armorGem = marsData.GetArmorUpGem(UpgradeData()[1]);
            hpGem = marsData.GetHPUpGem(UpgradeData()[2]);

            // Only the Mars title stays visible; LoadJupiterInfo does the reverse.
            marsTitle.SetActive(true);
            jupiterTitle.SetActive(false);

            UpdateText();
        }

        private void LoadJupiterInfo()
        {
            power = jupiterData.GetPower(UpgradeData()[0]);
            armor = jupiterData.GetArmor(UpgradeData()[1]);
            hp = jupiterData.GetHP(UpgradeData()[2]);
            powerUp = jupiterData.GetPowerUp(UpgradeData()[0]);
            armorUp = jupiterData.GetArmorUp(UpgradeData()[1]);
            hpUp = jupiterData.GetHPUp(UpgradeData()[2]);
            powerGem = jupiterData.GetPowerUpGem(UpgradeData()[0]);
            armorGem = jupiterData.GetArmorUpGem(UpgradeData()[1]);
            hpGem = jupiterData.GetHPUpGem(UpgradeData()[2]);

            marsTitle.SetActive(false);
            jupiterTitle.SetActive(true);

            UpdateText();
        }

        private void UpdateText()
        {
            txtPower.text = power.ToString();
            txtArmor.text = armor.ToString();
            txtHp.text = hp.ToString();
            // A next gain of 0 or less is shown as the word max instead of a number.
            txtPowerUp.text = powerUp > 0 ? powerUp.ToString() : "max";
            txtArmorUp.text = armorUp > 0 ? armorUp.ToString() : "max";
            txtHpUp.text = hpUp > 0 ? hpUp.ToString() : "max";

            // The cost label's parent object is hidden when the cost is 0 or less, instead of
            // showing a zero price.
            if (powerGem > 0)
            {
                txtPowerUpGem.transform.parent.gameObject.SetActive(true);
                txtPowerUpGem.text = powerGem.ToString();
            }
            else
            {
                txtPowerUpGem.transform.parent.gameObject.SetActive(false);
            }

            if (armorGem > 0)
            {
                txtArmorUpGem.transform.parent.gameObject.SetActive(true);
                txtArmorUpGem.text = armorGem.ToString();
            }
            else
            {
                txtArmorUpGem.transform.parent.gameObject.SetActive(false);
            }

            if (hpGem > 0)
            {
                txtHpUpGem.transform.parent.gameObject.SetActive(true);
                txtHpUpGem.text = hpGem.ToString();
            }
            else
            {
                txtHpUpGem.transform.parent.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Returns the saved level array for the current ship, with power, armor and HP at indexes
        /// 0, 1 and 2. Any type not listed, Mars included, falls through to the Mars array.
        /// </summary>
        private int[] UpgradeData()
        {
            switch (playerType)
            {
                case PlayerType.Jupiter:
                    return DataManager.Instance.PlayerData.JupiterUpgradeLevel;

                case PlayerType.Mercury:
                    return DataManager.Instance.PlayerData.MercuryUpgradeLevel;

                case PlayerType.Saturn:
                    return DataManager.Instance.PlayerData.SaturnUpgradeLevel;

                case PlayerType.Venus:
                    return DataManager.Instance.PlayerData.VenusUpgradeLevel;

                default:
                    return DataManager.Instance.PlayerData.MarUpgradeLevel;
            }
        }

        /// <summary>
        /// Raises the saved level at indexType for the current ship by one. It logs the new level
        /// to Firebase Analytics for Jupiter and Mars only, then saves the player data for every
        /// ship type.
        /// </summary>
        private void UpdateUpgradeLevel(int indexType)
        {
            switch (playerType)
            {
                case PlayerType.Jupiter:
                    DataManager.Instance.PlayerData.JupiterUpgradeLevel[indexType]++;
                    // The event's value is read after the increment, so it carries the new level;
                    // for example, 3 after going up from 2.
                    if (indexType == 0) { FirebaseAnalytics.LogEvent("upgrade_player_jupiter", "power", DataManager.Instance.PlayerData.JupiterUpgradeLevel[indexType]); }
                    else if (indexType == 1) { FirebaseAnalytics.LogEvent("upgrade_player_jupiter", "armor", DataManager.Instance.PlayerData.JupiterUpgradeLevel[indexType]); }
                    else if (indexType == 2) { FirebaseAnalytics.LogEvent("upgrade_player_jupiter", "hp", DataManager.Instance.PlayerData.JupiterUpgradeLevel[indexType]); }
                    break;

                case PlayerType.Mercury:
                    DataManager.Instance.PlayerData.MercuryUpgradeLevel[indexType]++;
                    break;

                case PlayerType.Saturn:
                    DataManager.Instance.PlayerData.SaturnUpgradeLevel[indexType]++;
                    break;

                case PlayerType.Venus:
                    DataManager.Instance.PlayerData.VenusUpgradeLevel[indexType]++;
                    break;

                default:
                    DataManager.Instance.PlayerData.MarUpgradeLevel[indexType]++;
                    if (indexType == 0) { FirebaseAnalytics.LogEvent("upgrade_player_mar", "power", DataManager.Instance.PlayerData.MarUpgradeLevel[indexType]); }
                    else if (indexType == 1) { FirebaseAnalytics.LogEvent("upgrade_player_mar", "armor", DataManager.Instance.PlayerData.MarUpgradeLevel[indexType]); }
                    else if (indexType == 2) { FirebaseAnalytics.LogEvent("upgrade_player_mar", "hp", DataManager.Instance.PlayerData.MarUpgradeLevel[indexType]); }
                    break;
            }

            // Saving happens after the switch, so Mercury, Saturn and Venus upgrades are stored
            // even though they log no event.
            DataManager.Instance.SavePlayerData();
        }
    }
}
