/*
 * Drives the shared top bar and popup layer. It shows the gem, fuel and gold balances read from
 * GameManager, and it opens and closes the shop, settings, gold exchange, fuel exchange and
 * not-enough-resources panels. It also plays the slide-in animation when an OnSlideIn message
 * arrives. Most button handlers call a private show or hide method and then play the click sound
 * through SoundManager. Every panel uses the one fadeImage overlay: each show turns it on and each
 * hide turns it off. The gem-for-gold exchange and the animated text methods start their tweens
 * from GameManager's current balance, so they run before the balance changes.
 */
using TMPro;
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;

namespace ClashOfGalaxies
{
    public class GlobalUIManager : MonoBehaviour
    {
        /// <summary>
        /// Balance labels: the plain Update methods overwrite them at once, while the animated ones
        /// tween them over 0.5 seconds.
        /// </summary>
        [SerializeField] private TextMeshProUGUI txtGem, txtFuel, txtGold;
        [SerializeField] private GameObject notEnoughResourcesPopUp, goldExchangePopUp, fuelExchangePopUp;
        [SerializeField] private TextMeshProUGUI txtNotEnough;
        [SerializeField] private GameObject shopUI;
        [SerializeField] private Animator animator;
        /// <summary>
        /// One overlay shared by every panel here; it keeps no count, so hiding any panel turns it
        /// off even while another panel is still shown.
        /// </summary>
        [SerializeField] private GameObject fadeImage;
        [SerializeField] private GameObject settingsPopUp;

        private static GlobalUIManager instance;

        /// <summary>
        /// Both titles use TextMeshPro's sprite tag to draw the resource icon inline after the
        /// words.
        /// </summary>
        private readonly string NOT_ENOUGH_GOLD_TITLE = "Not enough <sprite=\"gold\" index=0>";
        private readonly string NOT_ENOUGH_GEM_TITLE = "Not enough <sprite=\"gem\" index=0>";

        #region Init

        private void Awake()
        {
            // The last instance to wake replaces the static, unlike the keep-first singletons.
            instance = this;
    
            // The trailing true argument is also passed to RemoveListener in OnDestroy; both calls
            // must keep the same value.
            MessageDispatcher.AddListener(EventID.UI.OnSlideIn.ToString(), OnSlideInButtons, true);
        }

        /// <summary>
        /// Runs after every Awake and needs GameManager.Instance to be set by then, since each
        /// Update method reads it.
        /// </summary>
        private void Start()
        {
            UpdateGemText();
            UpdateFuelText();
            UpdateGoldText();
        }

        /// <summary>
        /// The animator's GameObject is switched on first, since an Animator on an inactive object
        /// does not play the state.
        /// </summary>
        private void OnSlideInButtons(IMessage msg)
        {
            animator.gameObject.SetActive(true);
            animator.Play("slide_in_buttons");
        }

        #endregion

        #region Update

        public void UpdateGemText()
        {
            txtGem.text = GameManager.Instance.GetGem() + "";
        }
        public void UpdateGemAnimatedText(int extraGem)
        {
            // This tweens from the stored value to stored + extra, so call it before the amount is
            // added. Otherwise the start value already includes it.
            txtGem.DOTextInt(GameManager.Instance.GetGem(), (GameManager.Instance.GetGem() + extraGem), 0.5f);
        }

        public void UpdateFuelText()
        {
            txtFuel.text = GameManager.Instance.GetFuel() + "";
        }

        public void UpdateGoldText()
        {
            txtGold.text = GameManager.Instance.GetGold() + "";
        }

        /// <summary>
        /// Same tween as UpdateGemAnimatedText but for gold. For example, a balance of 500 with
        /// extraGold 20000 counts up from 500 to 20500 over half a second, so this too must run
        /// before the gold is added.
        /// </summary>
        public void UpdateGoldAnimatedText(int extraGold)
        {
            txtGold.DOTextInt(GameManager.Instance.GetGold(), (GameManager.Instance.GetGold() + extraGold), 0.5f);
        }

        #endregion


        #region Shop

        /// <summary>
        /// Besides showing the shop and the overlay, it logs a select-content event to Firebase
        /// Analytics with parameter shop and value open_shop.
        /// </summary>
        private void ShowShop()
        {
            shopUI.SetActive(true);
            fadeImage.SetActive(true);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSelectContent, "shop", "open_shop");

        }

        private void HideShop()
        {
            shopUI.SetActive(false);
            fadeImage.SetActive(false);
        }

        #endregion


        #region Gold

        private void ShowGoldExchangePopUp()
        {
            goldExchangePopUp.SetActive(true);
            fadeImage.SetActive(true);
        }

        private void HideGoldExchangePopUp()
        {
            goldExchangePopUp.SetActive(false);
            fadeImage.SetActive(false);
        }

        #endregion


        #region Fuel
        public void ShowFuelExchangePopUp()
        {
            fuelExchangePopUp.SetActive(true);
            fadeImage.SetActive(true);
        }

        public void HideFuelExchangePopUp()
        {
            fuelExchangePopUp.SetActive(false);
            fadeImage.SetActive(false);
        }
        #endregion


        #region NotEnoughResourcesPopUp

        public void ShowPopUpNotEnoughGold()
        {
            notEnoughResourcesPopUp.SetActive(true);
            txtNotEnough.text = NOT_ENOUGH_GOLD_TITLE;
            fadeImage.SetActive(true);
        }

        /// <summary>
        /// The overlay stays on even when this closes the gold exchange popup, since the not-enough
        /// popup now uses it.
        /// </summary>
        public void ShowPopUpNotEnoughGem()
        {
            notEnoughResourcesPopUp.SetActive(true);
            txtNotEnough.text = NOT_ENOUGH_GEM_TITLE;
            fadeImage.SetActive(true);

            // The exchange popup is closed here so it does not stay open under the not-enough
            // popup.
            if (goldExchangePopUp.activeInHierarchy)
            {
                goldExchangePopUp.SetActive(false);
            }
        }

        /// <summary>
        /// Shared by both not-enough variants; it does not reopen the gold exchange popup that
        /// ShowPopUpNotEnoughGem may have closed.
        /// </summary>
        void HidePopUpNotEnoughResources()
        {
            notEnoughResourcesPopUp.SetActive(false);
            fadeImage.SetActive(false);
        }

        #endregion


        #region SettingsPopUp

        void ShowSettingsPopUp()
        {
            fadeImage.SetActive(true);
            settingsPopUp.SetActive(true);
        }

        void HideSettingsPopUp()
        {
            fadeImage.SetActive(false);
            settingsPopUp.SetActive(false);
        }


        #endregion

        #region Button Methods

        public void PressBtnClosePopUpNotEnoughResources()
        {
            HidePopUpNotEnoughResources();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        /// <summary>
        /// Hides before showing so the overlay ends up on: the hide turns fadeImage off and
        /// ShowShop turns it back on. In the reverse order the shop would open with no overlay.
        /// </summary>
        public void PressBtnBuyNotEnoughResources()
        {
            HidePopUpNotEnoughResources();
            ShowShop();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonOpenSettingPopUp()
        {
            ShowSettingsPopUp();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonCloseSettingPopUp()
        {
            HideSettingsPopUp();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonGold() {
            ShowGoldExchangePopUp();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonCloseGoldPopUp() {
            HideGoldExchangePopUp();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonShop() {
            ShowShop();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonCloseShop() {
            HideShop();
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        /// <summary>
        /// The exchange costs 80 gems for 10000 gold. The text tweens start from the balances held
        /// before AddOrSubtract runs, so the tweens must come first.
        /// </summary>
        public void PressButtonExchangeGold() {

            // Exactly 80 gems is enough, so 80 leaves 0 after the trade. With 79, the
            // not-enough-gem popup opens instead and closes the exchange popup.
            if (GameManager.Instance.GetGem() < 80)
            {
                ShowPopUpNotEnoughGem();
            }
            else
            {
                txtGem.DOTextInt(GameManager.Instance.GetGem(), (GameManager.Instance.GetGem() - 80), 0.5f);
                txtGold.DOTextInt(GameManager.Instance.GetGold(), (GameManager.Instance.GetGold() + 10000), 0.5f);

                GameManager.Instance.AddOrSubtractGem(-80);
                GameManager.Instance.AddOrSubtractGold(10000);

                HideGoldExchangePopUp();
            }

            // The click sound plays on both the success path and the not-enough path.
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        private void OnDestroy()
        {
            // Removes the listener added in Awake so the dispatcher keeps no callback to a
            // destroyed component.
            MessageDispatcher.RemoveListener(EventID.UI.OnSlideIn.ToString(), OnSlideInButtons, true);
           
        }




        #endregion Button Methods

        #region Properties

        public static GlobalUIManager Instance
        {
            get { return instance; }
        }
        #endregion Properties

    }
}
