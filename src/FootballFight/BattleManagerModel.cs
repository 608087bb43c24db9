/*
 * Holds both team lists and settles the battle once, when FinishGame is called. FinishGame treats
 * the game as won if any MyTeam player is alive. It then pays gold into the shared profile and
 * sets the rematch flag. On a win it also raises the team's win count and passes the team to a
 * TeamDataManager. The reward grows with the team's summed Strength, Stamina and Morale.
 */
using System.Collections.Generic;
using UnityEngine;
using Template;

namespace FootballFight
{
    public class BattleManagerModel
    {
        public List<Player> MyTeam { get; private set; }
        public List<Player> EnemyTeam { get; private set; }

        /// <summary>
        /// Set by FinishGame. Once true, FinishGame and the controller's StartBattle both do
        /// nothing.
        /// </summary>
        public bool BattleProcess;

        private Finish FinishScript;

        private TeamInfo MyCurrentTeam;
        
        /// <summary>
        /// Base rewards, multiplied by baseGoldModifier raised to CalculateGoldMiltiplier.
        /// </summary>
        private const int baseLoseGold = 50;
        private const int baseWinGold = 150;
        private const float baseGoldModifier = 1.1f;

        public BattleManagerModel(List<Player> MyTeam, List<Player> EnemyTeam, TeamInfo MyCurrentTeam, Finish FinishScript)
        {
            this.MyTeam = MyTeam;
            this.EnemyTeam = EnemyTeam;
            this.FinishScript = FinishScript;
            this.MyCurrentTeam = MyCurrentTeam;
        }

        public bool FinishGame()
        {
            // The flag is set before any payout, so only the first call pays gold and shows the
            // finish screen.
            if (!BattleProcess)
            {
                BattleProcess = true;
                bool isTeamAlive = CheckTeamIsAlive();
                int goldReward = 0;
                if (!isTeamAlive)
                {
                    BaseProfile.instance.Rematch = true;
                    goldReward = (int)(baseLoseGold * Mathf.Pow(baseGoldModifier, CalculateGoldMiltiplier()));
                    BaseProfile.instance.Money += goldReward;
                } else
                {
                    BaseProfile.instance.Rematch = false;
                    // Example: three players with Strength, Stamina and Morale of 5 each give a
                    // multiplier of 45 / 5 = 9. Then 150 × 1.1^9 ≈ 353.7, which the cast truncates
                    // to 353; a loss would pay 50 × 2.358 = 117.
                    goldReward = (int)(baseWinGold * Mathf.Pow(baseGoldModifier, CalculateGoldMiltiplier()));
                    BaseProfile.instance.Money += goldReward;
                    MyCurrentTeam.GamesWon += 1;
                    TeamDataManager managerFinish = new TeamDataManager();
                    managerFinish.SetTeamInfo(MyCurrentTeam);
                }
                FinishScript.ShowFinish(isTeamAlive, goldReward);
                return true;
            }
      
            return false;
        }

        private bool CheckTeamIsAlive()
        {
            int AliveCount = 0;
            for (int i = 0; i < MyTeam.Count; i++)
            {
                if (MyTeam[i].State.GetType() != typeof(DeadState))
                {
                    AliveCount++;
                }
            }

            if (AliveCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Integer division by 5 drops the remainder, so a total of 44 gives 8, not 8.8.
        /// </summary>
        private int CalculateGoldMiltiplier ()
        {
            int total = 0;
            for (int i = 0; i < MyTeam.Count; i++)
            {
                total += MyTeam[i].Strength;
                total += MyTeam[i].Stamina;
                total += MyTeam[i].Morale;
            }
            total /= 5;

            return total;
        }
    }
}
