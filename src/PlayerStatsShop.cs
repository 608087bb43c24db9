/*
 * Shows the selected player's stats and lets the user buy one point of strength, stamina or
 * morale. A purchase charges the current price from the profile money, increments the stat,
 * refreshes the labels and raises OnPlayerInfoChange, which TeamConfigurator answers by saving the
 * team. Prices rise geometrically with the stat's current level. ChangePlayer must run before any
 * button is used, since every handler reads CurrentPlayerInfo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PlayerStatsShop : MonoBehaviour
{
    private PlayerInfo CurrentPlayerInfo;
    public event EventHandler<EventArgs> OnPlayerInfoChange=delegate { };

    [SerializeField] private Text StrengthCount;
    [SerializeField] private Text Damage;

    [SerializeField] private Text StaminaCount;
    [SerializeField] private Text Health;

    [SerializeField] private Text MoraleCount;
    [SerializeField] private Text Dps;

    [SerializeField] private Text StrengthCost;
    [SerializeField] private Text StaminaCost;
    [SerializeField] private Text MoraleCost;

    [SerializeField] private Text PlayerName;

    [SerializeField] private Text TeamScreenMoney;
    [SerializeField] private Text PlayerScreenMoney;

    [SerializeField] Button StrengthButton;
    [SerializeField] Button StaminaButton;
    [SerializeField] Button MoraleButton;

    /// <summary>
    /// Price of a stat at level 0. Each level multiplies the price by statPriceMultiplier.
    /// </summary>
    private const int basicStatPrice = 50;
    private const float statPriceMultiplier = 1.15f;


    void Start ()
    {
        UpdateMoneyFields();

        StrengthButton.onClick.AddListener(

                        () =>
                        {
                            // BuyStat receives the stat's value before the increment, so the price
                            // charged matches the one shown on the cost label.
                            if (BuyStat(CurrentPlayerInfo.Strength))
                            {
                                CurrentPlayerInfo.Strength++;
                                UpdateStatFields();
                                OnPlayerInfoChange(this, new EventArgs());
                            }
                        }
                        );

        StaminaButton.onClick.AddListener(

                    () =>
                    {
                        if (BuyStat(CurrentPlayerInfo.Stamina))
                        {
                            CurrentPlayerInfo.Stamina++;
                            UpdateStatFields();
                            OnPlayerInfoChange(this, new EventArgs());
                        }
                    }
                    );

        MoraleButton.onClick.AddListener(

                        () =>
                        {
                            if (BuyStat(CurrentPlayerInfo.Morale))
                            {
                                CurrentPlayerInfo.Morale++;
                                UpdateStatFields();
                                OnPlayerInfoChange(this, new EventArgs());
                            }
                        }
                        );

    }

    private void UpdateMoneyFields ()
    {
        // Both money labels show the same profile value, one label for each screen.
        TeamScreenMoney.text = BaseProfile.instance.Money.ToString();
        PlayerScreenMoney.text = BaseProfile.instance.Money.ToString();
    }

    public void ChangePlayer (PlayerInfo newPlayerInfo)
    {
        CurrentPlayerInfo = newPlayerInfo;
        UpdateStatFields();
    }

    private void UpdateStatFields ()
    {
        StrengthCount.text = CurrentPlayerInfo.Strength.ToString();
        Damage.text = (Localization.GetText("damage")+" "+CurrentPlayerInfo.Damage).ToUpper();

        StaminaCount.text = CurrentPlayerInfo.Stamina.ToString();
        Health.text = (Localization.GetText("hp") + " " + CurrentPlayerInfo.Health).ToUpper();

        MoraleCount.text = CurrentPlayerInfo.Morale.ToString();
        // The DPS label shows Damage divided by AttackSpeed.
        Dps.text = (Localization.GetText("dps") + " " + CurrentPlayerInfo.Damage / CurrentPlayerInfo.AttackSpeed).ToUpper();

        PlayerName.text = CurrentPlayerInfo.name.ToUpper();

        // Cost labels show the price of the next point, computed exactly as BuyStat will charge
        // it.
        StrengthCost.text = CalculateStatPrice(CurrentPlayerInfo.Strength).ToString();
        StaminaCost.text = CalculateStatPrice(CurrentPlayerInfo.Stamina).ToString();
        MoraleCost.text = CalculateStatPrice(CurrentPlayerInfo.Morale).ToString();

    }

    /// <summary>
    /// Truncates 50 × 1.15^Stat. Level 0 costs 50, level 2 costs 66 (from 66.125), and level 5
    /// costs 100 (from about 100.57).
    /// </summary>
    private int CalculateStatPrice (int Stat)
    {
        return (int)(basicStatPrice * Math.Pow(statPriceMultiplier, Stat));
    }

    /// <summary>
    /// Returns false and leaves the money untouched when the price exceeds it. A price equal to the
    /// money is allowed and leaves zero.
    /// </summary>
    private bool BuyStat (int StatCount)
    {
        if (CalculateStatPrice(StatCount) > BaseProfile.instance.Money)
        {
            return false;
        }
        BaseProfile.instance.Money -= CalculateStatPrice(StatCount);
        UpdateMoneyFields();
        return true;
    }

}
