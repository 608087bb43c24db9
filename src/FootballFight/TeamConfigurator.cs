/*
 * Connects the team screen. It loads the saved team, hands it to PlayerViewChanger, and saves the
 * whole team through TeamDataManager whenever an outfit part or a player stat changes. Player
 * selections pass from PlayerViewChanger to PlayerStatsShop through its handlers.
 */
using System;
using UnityEngine;
using Template;
using UnityEngine.SceneManagement;

namespace FootballFight
{
    public class TeamConfigurator : MonoBehaviour
    {

        [SerializeField] private TeamPicker TeamPicker;

        [SerializeField] private PlayerViewChanger PlayerViewChanger;

        [SerializeField] private PlayerStatsShop PlayerStatsShop;

        TeamDataManager DataManager;

        TeamInfo CurrentTeam;

        // Use this for initialization
        void Start()
        {
            // Subscriptions come before ChangeTeam because ChangeTeam raises OnPlayerChange, and
            // that event must reach PlayerStatsShop so the shop has a current player.
            TeamPicker.OnTeamButtonClicked += HandleTeamPick;
            PlayerViewChanger.OnBodyPartChange += HandleOutfitChange;
            PlayerViewChanger.OnPlayerChange += HandlePlayerChange;
            PlayerStatsShop.OnPlayerInfoChange += HandlePlayerInfoChange;

            DataManager = new TeamDataManager();

            if (BaseProfile.instance.CurrentTeam == 666) //При первом запуске игры
            {
                TeamPicker.OpenPanel();
            }
            else
            {
                ChangeTeam(BaseProfile.instance.CurrentTeam);
            }

            // Runs after ChangeTeam, which is why PlayerViewChanger.ChangeTeam creates its outfit
            // container itself when it is still null.
            PlayerViewChanger.Initialize();
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // Shows an interstitial on every focus change, whether focus is gained or lost,
            // because hasFocus is not checked.
            AMEvents.Ad.Interstitial.Show();
        }

        private void ChangeTeam(int index)
        {
            CurrentTeam = DataManager.GetTeamInfo(index);
            BaseProfile.instance.CurrentTeam = CurrentTeam.TeamIndex;

            PlayerViewChanger.ChangeTeam(CurrentTeam);
        }

        private void HandleTeamPick(object sender, IndexArgs args)
        {
            ChangeTeam(args.Index);
        }

        private void HandleOutfitChange(object sender, EventArgs args)
        {
            DataManager.SetTeamInfo(CurrentTeam);
        }

        private void HandlePlayerChange(object sender, IndexArgs args)
        {
            PlayerStatsShop.ChangePlayer(CurrentTeam.TeamPlayers[args.Index]);
        }

        private void HandlePlayerInfoChange(object sender, EventArgs args)
        {
            DataManager.SetTeamInfo(CurrentTeam);
        }

    }
}
