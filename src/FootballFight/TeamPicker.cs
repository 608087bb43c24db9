/*
 * Shows each team's wins and games played. When a team button is clicked, it raises
 * OnTeamButtonClicked with that button's index and closes the popup. TeamConfigurator listens and
 * switches teams. Button i and label i both stand for team index i.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Template;

namespace FootballFight
{
    public class TeamPicker : MonoBehaviour
    {
        public event EventHandler<IndexArgs> OnTeamButtonClicked=delegate { };
        [SerializeField] private PopupPanel TeamPickPopup;
        [SerializeField] private List<Button> TeamButtons;
        [SerializeField] private List<Text> TeamWins;

        void Start ()
        {
            TeamDataManager Manager = new TeamDataManager();

            for (int i = 0; i < TeamWins.Count; i++)
            {
                TeamInfo info = Manager.GetTeamInfo(i);
                // For example, 3 games won out of 5 played shows the localized text, a space, then
                // "3/5".
                TeamWins[i].text = Localization.GetText("gameswon")+" " + info.GamesWon + "/" + info.GamesPlayed;
            }

            for (int i = 0; i < TeamButtons.Count; i++)
            {
                // Copied on each iteration so that every listener keeps its own team index instead
                // of the loop's final value.
                int index = i;
                TeamButtons[i].onClick.AddListener(

                    () =>
                    {
                        OnTeamButtonClicked(this, new IndexArgs(index));
                        TeamPickPopup.ClosePanel();
                    }
                );
            }

        }

        public void OpenPanel()
        {
            TeamPickPopup.OpenPanel();
        }
    }
}
