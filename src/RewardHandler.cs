/*
 * Drives the reward panel and the remove-ads button. A successful rewarded video adds
 * CountMoneyReward to the profile money, updates both money labels and closes the panel. Buying
 * non-consumable 0 disables banners and sets the profile flag, after which Update hides the
 * remove-ads button. The reward grows with the current team's total stats, read from its saved
 * file.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Template;



public class RewardHandler : MonoBehaviour
{
    [SerializeField]
    private Button OpenRewardPanel;
    [SerializeField]
    private Button GetReward;
    [SerializeField]
    private Button CloseRewardPanel;

    [SerializeField]
    private Text MoneyTeam;
    [SerializeField]
    private Text MoneyPlayer;

    [SerializeField]
    private PopupPanel RewardPanel; 

    [SerializeField] private Button RemoveAds;
    [SerializeField] private Text MoneyCount;



    void Start ()
    {
        var shop = SimpleIoC.Instance.Resolve<UnityIAPShop>();

        // Removing the handler before adding it keeps a single subscription even if this handler
        // is already attached.
        AMEvents.Ad.RewardedVideo.Success -= HandleRewardCall;
        AMEvents.Ad.RewardedVideo.Success += HandleRewardCall;

        OpenRewardPanel.onClick.AddListener(RewardPanel.OpenPanel);

        CloseRewardPanel.onClick.AddListener(RewardPanel.ClosePanel);

        RemoveAds.onClick.AddListener(() =>
        {
            shop.BuyNonConsumable(0); 
        });

        GetReward.onClick.AddListener(AMEvents.Ad.RewardedVideo.Show);

        shop.PurchaseNonConsumbleComplete += HandleRemoveAdsBuy;
    }

    void OnDestroy ()
    {
        AMEvents.Ad.RewardedVideo.Success -= HandleRewardCall;
        SimpleIoC.Instance.Resolve<UnityIAPShop>().PurchaseNonConsumbleComplete -= HandleRemoveAdsBuy;
    }

    void Update()
    {
        // Checked every frame, so the button hides as soon as either the ad SDK or the saved flag
        // reports that banners are disabled.
        if (AMEvents.Ad.Banner.IsAdDisabled()||BaseProfile.instance.DisableBanner==1)
        {
            if (RemoveAds.gameObject.activeSelf)
            {
                RemoveAds.gameObject.SetActive(false);
            }
        }
    }


    private void HandleRemoveAdsBuy (object sender, PurchaseCompleteEventArgs args)
    {
        // Index 0 is the purchase that the RemoveAds button starts.
        if (args.Index == 0)
        {
            AMEvents.Ad.Banner.DisableAd();
            BaseProfile.instance.DisableBanner = 1;
        }
    }

    private void HandleRewardCall (int amount)
    {
        BaseProfile.instance.Money += CountMoneyReward();

        MoneyTeam.text = BaseProfile.instance.Money.ToString();
        MoneyPlayer.text= BaseProfile.instance.Money.ToString();
        RewardPanel.ClosePanel();
    }

    /// <summary>
    /// Reads the team from disk, so stats count only once they have been saved. It sums Strength,
    /// Stamina and Morale over all players, divides by 5 with integer division, and returns 100 ×
    /// 1.2^result, truncated. Example: five players at 1/1/1 give 15, then 3, then 100 × 1.728,
    /// which becomes 172.
    /// </summary>
    public int CountMoneyReward ()
    {

        int CurrentTeamIndex = BaseProfile.instance.CurrentTeam;
        TeamDataManager Manager = new TeamDataManager();
        TeamInfo CurrentTeam = Manager.GetTeamInfo(CurrentTeamIndex);

        int TeamStat = 0;

        for (int i = 0; i < CurrentTeam.TeamPlayers.Count; i++)
        {
            TeamStat += CurrentTeam.TeamPlayers[i].Strength;
            TeamStat += CurrentTeam.TeamPlayers[i].Stamina;
            TeamStat += CurrentTeam.TeamPlayers[i].Morale;
        }
        TeamStat /= 5;

        return (int)(100 * Mathf.Pow(1.2f, TeamStat));
    }

    public void UpdateMoneyField ()
    {
        MoneyCount.text = CountMoneyReward().ToString();
    }

}
