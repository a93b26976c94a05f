/*
 * Runs the shop screen: two tabs with their toggle buttons, currency counters, store prices and
 * the upgrade panel for three power-ups. Start registers the singleton, hides the screen, selects
 * the energy tab, and finds the three description texts by walking child names three levels down.
 * Each activation calls updateAll, which copies prices from OnlineShopManager. For each power-up
 * whose collectible instance exists, updateAll also writes the duration, gauge fill and next-level
 * cost for its saved upgrade level. While the shop is open, Update keeps the energy-drink and taco
 * counters in step with the save data.
 */
using UnityEngine;
using Assets.MainEnums;
using System;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class ShopScreenUI : MonoBehaviour 
{
    #region field
    /// <summary>
    /// Child names searched in Start: the tab first, then each power-up's panel, then that panel's
    /// description text.
    /// </summary>
    public  const string    CHILD_POWER_TAB                 = "PowerUpTab";
    public  const string    CHILD_POW_TAB_BURRITO           = "Burrito";
    public  const string    CHILD_POW_TAB_SEGWAY            = "Segway";
    public  const string    CHILD_POW_TAB_DSCORE            = "DoubleScore";
    public  const string    CHILD_BURRITO_DESC_TEXT         = "description_burrito";
    public  const string    CHILD_SEGWAY_DESC_TEXT          = "description_segway";
    public  const string    CHILD_DSCORE_DESC_TEXT          = "description_doublescore";

    /// <summary>
    /// Description prefixes; updateAll appends the duration for the current level and the closing
    /// words.
    /// </summary>
    public  const string    CHILD_BURRITO_DESC_STR          = "Gains an aura, making the character invulnerable to any kinds of obstacles. Lasts ";
    public  const string    CHILD_SEGWAY_DESC_STR           = "Increases speed by 100% and attracts nearby tacos. Lasts ";
    public  const string    CHILD_DSCORE_DESC_STR_1         = "Score value is doubled for ";
    public  const string    CHILD_DSCORE_DESC_STR_2         = ", can be upgraded to increase duration.";

    public static ShopScreenUI s_instance;

    /// <summary>
    /// Gauge fill per upgrade level, indexed by level. The six entries cover levels 0 to 5, and the
    /// last entry, 1.0, belongs to the maximum level.
    /// </summary>
    [HideInInspector]
    public  float[] gaugeFillValues = new float[] { 0.0f, 0.18f, 0.398f, 0.609f, 0.804f, 1.0f };

    #region Bottom ui part
    [SerializeField]
    GameObject      m_shop_energyTab;

    [SerializeField]
    GameObject      m_shop_powerUpTab;

    [SerializeField]
    Button           m_shop_energyBtn;

    [SerializeField]
    Button           m_shop_powerUpBtn;

    [SerializeField]
    Text            m_energyCounterText;

    [SerializeField]
    Text            m_tacoCounterText;
    #endregion

    #region Store Items Price
    //Store Items Price
    public  Text            m_sixPackPriceText;

    public  Text            m_dozenPriceText;

    public  Text            m_casePriceText;
    #endregion


    #region Power Up Tab
    // Power Up Button
    public  Text            tacosText;

    [SerializeField]
    Image[]         m_maxIndicator;

    /// <summary>
    /// Each power-up has a max badge, a buy button, a price text and a gauge image, all set
    /// together in updateAll.
    /// </summary>
    public  Image           burritoMaxImage;
    public  Button          burritoBuyButton;
    public  Text            burritoPriceText;
    public  Image           burritoGaugeImage;

    public  Image           boardMaxImage;
    public  Button          boardBuyButton;
    public  Text            boardPriceText;
    public  Image           boardGaugeImage;

    public  Image           doubleScoreMaxImage;
    public  Button          doubleScoreBuyButton;
    public  Text            doubleScorePriceText;
    public  Image           doubleScoreGaugeImage;

    /// <summary>
    /// Found by name in Start rather than set in the inspector. They stay null if the names are not
    /// found, and updateAll then skips the description text.
    /// </summary>
    Text            m_burritoDescTxt;
    Text            m_segwayDescTxt;
    Text            m_dScoreDescTxt;
    #endregion

    float           m_netCheckDT;
    #endregion

    #region private functions
    void Start()
    {
        s_instance = this;
        // If the object starts active, OnEnable has already run updateAll before Start, while the
        // description texts were still null.
        gameObject.SetActive(false);
		
        // Set active energy tab.
        m_shop_energyTab.SetActive(true);
        // The selected tab's button is made non-interactable and the other one interactable, the
        // same states ChangeButtonState sets for "energy".
        m_shop_energyBtn.interactable = false;

        // Set inactive power up tab
        m_shop_powerUpTab.SetActive(false);
        m_shop_powerUpBtn.interactable = true;

        // Each level matches an exact name among direct children only, so the order must be
        // PowerUpTab, then the power-up panel, then its description text.
        foreach (Transform child in this.transform)
        {
            if (child.name == CHILD_POWER_TAB)
            {
                foreach (Transform grandChild in child.transform)
                {
                    if (grandChild.name == CHILD_POW_TAB_BURRITO)
                    {
                        foreach (Transform greatGrandChild in grandChild.transform)
                        {
                            if (greatGrandChild.name == CHILD_BURRITO_DESC_TEXT)
                            {
                                m_burritoDescTxt = greatGrandChild.GetComponent<Text>();
                            }
                        }
                    }

                    if (grandChild.name == CHILD_POW_TAB_SEGWAY)
                    {
                        foreach (Transform greatGrandChild in grandChild.transform)
                        {
                            if (greatGrandChild.name == CHILD_SEGWAY_DESC_TEXT)
                            {
                                m_segwayDescTxt = greatGrandChild.GetComponent<Text>();
                            }
                        }
                    }

                    if (grandChild.name == CHILD_POW_TAB_DSCORE)
                    {
                        foreach (Transform greatGrandChild in grandChild.transform)
                        {
                            if (greatGrandChild.name == CHILD_DSCORE_DESC_TEXT)
                            {
                                m_dScoreDescTxt = greatGrandChild.GetComponent<Text>();
                            }
                        }
                    }
                }                
            }
        }
    }

    /// <summary>
    /// Refreshes prices, descriptions and gauges every time the shop is shown.
    /// </summary>
    void OnEnable()
    {
        //try to update prices in shop
        updateAll();
    }

    void Update()
    {
 
        if (gameObject.activeSelf)
        {
            // Rewritten every frame the shop is open, so changes to the saved counts show at once.
            m_energyCounterText.text = SaveManager.getSaveDataManager().getEnergyDrinkStockCount().ToString();
            m_tacoCounterText.text = SaveManager.getSaveDataManager().getTacosTotalCount().ToString();
        }

    }

    #endregion


    #region public functions

    /// <summary>
    /// The show and hide calls only toggle a tab; ChangeButtonState updates the buttons separately.
    /// </summary>
    public void ShowEnergyTab()
    {
        m_shop_energyTab.SetActive(true);
    }

    public void HideEnergyTab()
    {
        m_shop_energyTab.SetActive(false);
    }

    public void ShowPowerUpTab()
    {
        m_shop_powerUpTab.SetActive(true);
    }

    public void HidePowerUpTab()
    {
        m_shop_powerUpTab.SetActive(false);
    }

    /// <summary>
    /// Only "energy" and "powerUp" are recognized; any other string changes nothing. The energy
    /// button needs a Canvas component, whose sorting order becomes 4 when the energy tab is
    /// selected and 2 when the power-up tab is.
    /// </summary>
    public void ChangeButtonState(string p_button)
    {
        if (p_button == "energy")
        {
            m_shop_energyBtn.interactable = false;
            m_shop_powerUpBtn.interactable = true;
            m_shop_energyBtn.GetComponent<Canvas>().sortingOrder = 4;
        }
        else if (p_button == "powerUp")
        {
            m_shop_energyBtn.interactable = true;
            m_shop_powerUpBtn.interactable = false;
            m_shop_energyBtn.GetComponent<Canvas>().sortingOrder = 2;
        }
    }

    //-------------for the new format of shop screen-------------

    public void updateAll()
    {
        //gets prices from online store
        updatePriceOfItemsInShop();

        // Shared by all three blocks; each block assigns it before reading it.
        bool isItMax = false;

        // Taco count
        tacosText.text = SaveManager.getSaveDataManager().getTacosTotalCount().ToString();

        // A power-up block runs only if its collectible instance exists; otherwise its panel keeps
        // whatever it showed before.
        if (CollectibleBurrito.getInstance() != null)
        {
            // The level indexes durations[level], gaugeFillValues[level] and upgradeCosts[level +
            // 1], so those arrays must be long enough to cover it.
            int burritoLevel = SaveManager.getSaveDataManager().getCurrentBurritoUpgradeLevel();

            // Update Burrito duration text field
            if (m_burritoDescTxt != null)
                m_burritoDescTxt.text = CHILD_BURRITO_DESC_STR + CollectibleBurrito.getInstance().durations[burritoLevel].ToString() + " seconds.";

            // Max when the next level would fall past the gauge table: with six fill values, level
            // 5 gives 5 + 1 >= 6 and is max, while level 4 is not.
            isItMax = ((burritoLevel + 1) >= gaugeFillValues.Length) ? true : false;

            if (isItMax)
            {
                // Burrito: Max, Gauge is full
                burritoBuyButton.gameObject.SetActive(false);
                burritoMaxImage.gameObject.SetActive(true);
                burritoGaugeImage.fillAmount = gaugeFillValues[burritoLevel];//** Max value has 1.0 fill amount value in gaugeFillValues.
            }
            else
            {   // Burrito: Not Max, Gauge is not full

                // Show the price of the next level
                burritoMaxImage.gameObject.SetActive(false);
                // Shows the cost of the next level: at level 2 the price comes from
                // upgradeCosts[3] and the gauge shows 0.398.
                burritoPriceText.text = CollectibleBurrito.getInstance().upgradeCosts[burritoLevel + 1].ToString();
                burritoGaugeImage.fillAmount = gaugeFillValues[burritoLevel];//** This is the fill amount of current level.
            }
        }

        // Same steps as the burrito block, using the board's level, durations and costs.
        if (CollectibleBoard.getInstance() != null)
        {
            int segwayLevel = SaveManager.getSaveDataManager().getCurrentBoardUpgradeLevel();

            // Update Segway duration text field
            if (m_segwayDescTxt != null)
                m_segwayDescTxt.text = CHILD_SEGWAY_DESC_STR + CollectibleBoard.getInstance().durations[segwayLevel].ToString() + " seconds.";

            // Same rule as for the burrito: only level 5 counts as max with the six-entry table.
            isItMax = ((segwayLevel + 1) >= gaugeFillValues.Length) ? true : false;

            if (isItMax)
            {
                // Segway: Max, Gauge is full
                boardBuyButton.gameObject.SetActive(false);
                boardMaxImage.gameObject.SetActive(true);
                boardGaugeImage.fillAmount = gaugeFillValues[segwayLevel];//** Max value has 1.0 fill amount value in gaugeFillValues.
            }
            else
            {   // Segway: Not Max, Gauge is not full

                // Show the price of the next level
                boardMaxImage.gameObject.SetActive(false);
                boardPriceText.text = CollectibleBoard.getInstance().upgradeCosts[segwayLevel + 1].ToString();
                boardGaugeImage.fillAmount = gaugeFillValues[segwayLevel];//** This is the fill amount of current level.
            }

        }

        // Same steps again for double score, using its own level, durations and costs.
        if (CollectibleDoubleScore.getInstance() != null)
        {
            int doubleScoreLevel = SaveManager.getSaveDataManager().getCurrentDoubleScoreUpgradeLevel();

            // Update Double Score duration text field
            if( m_dScoreDescTxt != null )
                m_dScoreDescTxt.text = CHILD_DSCORE_DESC_STR_1 + CollectibleDoubleScore.getInstance().durations[doubleScoreLevel].ToString() + " seconds, can be upgraded to increase duration.";

            isItMax = ((doubleScoreLevel + 1) >= gaugeFillValues.Length) ? true : false;

            if (isItMax)
            {
                // Double Score: Max, Gauge is full
                doubleScoreBuyButton.gameObject.SetActive(false);
                doubleScoreMaxImage.gameObject.SetActive(true);
                doubleScoreGaugeImage.fillAmount = gaugeFillValues[doubleScoreLevel];//** Max value has 1.0 fill amount value in gaugeFillValues.
            }
            else
            {   // Double Score: Not Max, Gauge is not full

                // Show the price of the next level
                doubleScoreMaxImage.gameObject.SetActive(false);
                doubleScorePriceText.text = CollectibleDoubleScore.getInstance().upgradeCosts[doubleScoreLevel + 1].ToString();
                doubleScoreGaugeImage.fillAmount = gaugeFillValues[doubleScoreLevel];//** This is the fill amount of current level.
            }
        }

    }


    public void updatePriceOfItemsInShop()
    {
        // Entries 0, 1 and 2 fill the six-pack, dozen and case prices in that order, so a
        // non-empty list needs at least three items.
        List<OnlineShopManager.ItemHandler> itemList = OnlineShopManager.getInstance().getItemList();
        // An empty list leaves the price texts as they were.
        if (itemList.Count == 0)
            return;

        m_sixPackPriceText.text = itemList[0].itemPrice;
        m_dozenPriceText.text = itemList[1].itemPrice;
        m_casePriceText.text = itemList[2].itemPrice;
    }

    #endregion
}
