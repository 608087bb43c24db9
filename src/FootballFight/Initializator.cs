/*
 * Sets up a five-a-side fight scene. It loads the player's team and picks or restores an opponent
 * with scaled stats. It spawns and dresses both rosters from one prefab, then hands them to
 * BattleManagerModel and BattleManagerController. It also wires the score labels and the three
 * vuvuzella buttons. The chosen enemy team and its stats are written back to BaseProfile.instance
 * so that a rematch can restore the same opponent. After setup, controller kill events update the
 * score labels, and Update keeps sprite draw order matched to screen height every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Template;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FootballFight
{
    public class Initializator : MonoBehaviour
    {
        [SerializeField]
        private GameObject PlayerPrefab;
        [SerializeField]
        private Finish FinishScript;
        [SerializeField]
        private CoroutineManager CoroutineManager;
        BattleManagerModel BattleModel;
        BattleManagerController BattleController;
        TeamDataManager TeamDataManager;
        TeamInfo MyCurrentTeam;
        TeamInfo EnemyCurrentTeam;
        OutfitContainer OutfitContainer;

        private List<GameObject> PlayerObjects = new List<GameObject>();
        private List<Player> MyTeamPlayers = new List<Player>();
        private List<Player> EnemyTeamPlayers = new List<Player>();
        private List<Player> AllPlayers = new List<Player>();

        /// <summary>
        /// Enemy stats shared by all five enemy fighters. Start sets them either from the saved
        /// profile (rematch) or from the scaled team averages, and AssignEnemyTeamPoints reads
        /// them.
        /// </summary>
        private float StrengthEnemyStat;
        private float StaminaEnemyStat;
        private float MoraleEnemyStat;
        private LTDescr StrengthTween;

        [SerializeField]
        private Text MyTeamScore;
        [SerializeField]
        private Text EnemyTeamScore;
        [SerializeField]
        private Image MyTeamLogo;
        [SerializeField]
        private Image EnemyTeamLogo;
        [SerializeField]
        private Text MyTeamTitle;
        [SerializeField]
        private Text EnemyTeamTitle;

        [SerializeField]
        private PopupPanel PausePopup;
        [SerializeField]
        private PopupPanel FinishPopup;

        /// <summary>
        /// Kill counters. Each team's score label shows how many fighters of the other side have
        /// died.
        /// </summary>
        int MyPlayersDead;
        int EnemyPlayersDead;

        [SerializeField]
        private Button StrengthVuvuzella;
        [SerializeField]
        private Button StaminaVuvuzella;
        [SerializeField]
        private Button MoraleVuvuzella;

        [SerializeField]
        private Image StrengthIcon;
        [SerializeField]
        private Image StaminaIcon;
        [SerializeField]
        private Image MoraleIcon;

        /// <summary>
        /// Fighters per side. Both rosters are indexed from 0 up to this count, so each team's
        /// TeamPlayers needs at least this many entries.
        /// </summary>
        int PlayersCount = 5;

        void Start()
        {
            TeamDataManager = new TeamDataManager();
            MyCurrentTeam = TeamDataManager.GetTeamInfo(BaseProfile.instance.CurrentTeam);
            OutfitContainer = new OutfitContainer();
            
            // The game is counted and saved as played when the scene starts, before any result is
            // known.
            MyCurrentTeam.GamesPlayed++;
            TeamDataManager.SetTeamInfo(MyCurrentTeam);

            // A rematch reuses the saved opponent and stats only if that opponent is not the
            // player's own team; otherwise a fresh opponent is drawn.
            if (BaseProfile.instance.Rematch && BaseProfile.instance.EnemyCurrentTeam != BaseProfile.instance.CurrentTeam)
            {
                EnemyCurrentTeam = TeamDataManager.GetTeamInfo(BaseProfile.instance.EnemyCurrentTeam);
                StrengthEnemyStat = BaseProfile.instance.EnemyStrengthStat;
                StaminaEnemyStat = BaseProfile.instance.EnemyStaminaStat;
                MoraleEnemyStat = BaseProfile.instance.EnemyMoraleStat;
            }
            else
            {
                // The previous opponent is remembered so that the draw below never repeats it.
                int lastTeam = BaseProfile.instance.EnemyCurrentTeam;
                int averageStrength = 0, averageStamina = 0, averageMorale = 0;
                for(int i = 0; i < MyCurrentTeam.TeamPlayers.Count; i++)
                {
                    averageStrength += MyCurrentTeam.TeamPlayers[i].Strength;
                    averageStamina += MyCurrentTeam.TeamPlayers[i].Stamina;
                    averageMorale += MyCurrentTeam.TeamPlayers[i].Morale;
                }
                // Sums are divided by PlayersCount, not by TeamPlayers.Count, so a roster of another
                // size gives a skewed average; integer division truncates, e.g. strengths summing to
                // 23 give 4.
                averageStrength = averageStrength / PlayersCount;
                averageStamina = averageStamina / PlayersCount;
                averageMorale = averageMorale / PlayersCount;

                // One random factor scales all three averages, so the enemy is uniformly weaker or
                // stronger: averages 4, 6 and 2 with a multiplier of 1.5 give 6, 9 and 3.
                float multiplier = UnityEngine.Random.Range(0.5f, 2.0f);
                StrengthEnemyStat = multiplier * averageStrength;
                StaminaEnemyStat = multiplier * averageStamina;
                MoraleEnemyStat = multiplier * averageMorale;

                // Saved so that a following rematch restores exactly these values.
                BaseProfile.instance.EnemyStrengthStat = StrengthEnemyStat;
                BaseProfile.instance.EnemyStaminaStat = StaminaEnemyStat;
                BaseProfile.instance.EnemyMoraleStat = MoraleEnemyStat;

                // lastTeam equals the current enemy index on entry, so this loop always draws at
                // least once. The int overload of Random.Range excludes the upper bound, so teams
                // 0 to 6 are drawn until one is neither the player's team nor the last opponent.
                while (BaseProfile.instance.EnemyCurrentTeam == BaseProfile.instance.CurrentTeam
                    || BaseProfile.instance.EnemyCurrentTeam == lastTeam)
                {
                    BaseProfile.instance.EnemyCurrentTeam = UnityEngine.Random.Range(0, 7);
                }
                EnemyCurrentTeam = TeamDataManager.GetTeamInfo(BaseProfile.instance.EnemyCurrentTeam);
            }

            MyTeamTitle.text = MyCurrentTeam.TeamName.ToUpper();
            EnemyTeamTitle.text = EnemyCurrentTeam.TeamName.ToUpper();

            MyTeamLogo.sprite = Resources.Load<Sprite>(MyCurrentTeam.TeamIconPath);
            EnemyTeamLogo.sprite = Resources.Load<Sprite>(EnemyCurrentTeam.TeamIconPath);

            // Each pass makes one fighter per side. Both come from the same prefab and are told
            // apart by health-bar colour, ITeam and object name.
            for (int i = 0; i < PlayersCount; i++)
            {
                var myPlayer = Instantiate(PlayerPrefab, GetPosition(new MyTeam()), Quaternion.identity);
                var enemyPlayer = Instantiate(PlayerPrefab, GetPosition(new EnemyTeam()), Quaternion.identity);

                var myPlayerView = myPlayer.GetComponent<Player>();
                myPlayerView.HealthFill.color = new Color32(25, 152, 19, 255);
                // My fighter takes both outfit and stats from its own PlayerInfo. The enemy
                // fighter below takes only its outfit from the enemy roster; its stats come from
                // the shared enemy fields.
                LoadOutfit(MyCurrentTeam.TeamPlayers[i], myPlayerView);
                // These initial sorting offsets draw my fighters above the enemy's; Update
                // replaces them from the first frame on.
                myPlayerView.DistributeLayers(50 + i * 10);
                AssignMyPlayerPoints(myPlayerView, MyCurrentTeam.TeamPlayers[i], new MyTeam());

                var enemyPlayerView = enemyPlayer.GetComponent<Player>();
                enemyPlayerView.HealthFill.color = new Color32(255, 69, 69, 255);
                LoadOutfit(EnemyCurrentTeam.TeamPlayers[i], enemyPlayerView);
                enemyPlayerView.DistributeLayers(i * 10);
                // The enemy's MoveSpeed is copied from myPlayerView, so AssignMyPlayerPoints has
                // to run before this call.
                AssignEnemyTeamPoints(enemyPlayerView, myPlayerView, new EnemyTeam());

                PlayerObjects.Add(myPlayer);
                PlayerObjects.Add(enemyPlayer);
                MyTeamPlayers.Add(myPlayerView);
                EnemyTeamPlayers.Add(enemyPlayerView);

                myPlayerView.gameObject.name = "My Player " + i;
                enemyPlayerView.gameObject.name = "Enemy Player " + i; 
            }

            // The kill events are subscribed only after both lists are filled, and they drive the
            // score labels.
            BattleModel = new BattleManagerModel(MyTeamPlayers, EnemyTeamPlayers, MyCurrentTeam, FinishScript);
            BattleController = new BattleManagerController(BattleModel, CoroutineManager);
            BattleController.OnEnemyPlayerKilled += HandleEnemyPlayerKilled;
            BattleController.OnMyPlayerKilled += HandleMyPlayerKilled;

            AllPlayers.AddRange(MyTeamPlayers);
            AllPlayers.AddRange(EnemyTeamPlayers);

            // Each button passes its own index (0, 1 or 2) to the controller. Only when the
            // controller returns true is the icon greyed and the button disabled. Invoke then
            // calls the matching Enable method by name after Vuvuzella.Cooldown seconds, so
            // renaming those methods stops the re-enable without any compile error.
            StrengthVuvuzella.onClick.AddListener(() => { if (BattleController.EnableVuvuzella(0)) {
                    StrengthIcon.color = new Color32(90, 90, 90, 255);
                    StrengthVuvuzella.interactable = false;
                    Invoke("EnableStrengthButton", Vuvuzella.Cooldown); } });
            StaminaVuvuzella.onClick.AddListener(() => { if (BattleController.EnableVuvuzella(1))
                {
                    StaminaIcon.color = new Color32(90, 90, 90, 255);
                    StaminaVuvuzella.interactable = false;
                    Invoke("EnableStaminaButton", Vuvuzella.Cooldown);
                }
            });
            MoraleVuvuzella.onClick.AddListener(() => { if (BattleController.EnableVuvuzella(2))
                {
                    MoraleIcon.color = new Color32(90, 90, 90, 255);
                    MoraleVuvuzella.interactable = false;
                    Invoke("EnableMoraleButton", Vuvuzella.Cooldown);
                }
            });
        }

        /// <summary>
        /// Runs on every focus change, whether hasFocus is true or false. It opens the pause popup
        /// unless that popup or the finish popup is already open, and it calls the interstitial
        /// Show on every call.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            if(!PausePopup.gameObject.activeSelf && !FinishPopup.gameObject.activeSelf)
            {
                PausePopup.OpenPanel();
            }
            AMEvents.Ad.Interstitial.Show();
        }

        /// <summary>
        /// Called by name from the strength button listener once its cooldown ends; it restores the
        /// icon to full white and makes the button clickable again. The stamina and morale methods
        /// below do the same for their buttons.
        /// </summary>
        void EnableStrengthButton()
        {
            StrengthIcon.color = new Color32(255, 255, 255, 255);
            StrengthVuvuzella.interactable = true;
        }

        void EnableStaminaButton()
        {
            StaminaIcon.color = new Color32(255, 255, 255, 255);
            StaminaVuvuzella.interactable = true;
        }

        void EnableMoraleButton()
        {
            MoraleIcon.color = new Color32(255, 255, 255, 255);
            MoraleVuvuzella.interactable = true;
        }

        /// <summary>
        /// Copies a roster entry's derived stats (from PlayerInfo) and its raw stats onto the
        /// fighter. CurrentHealth is set last, from MaxHealth, so the fighter starts at full
        /// health.
        /// </summary>
        void AssignMyPlayerPoints(Player player, PlayerInfo playerInfo, ITeam Team)
        {
            player.Damage = playerInfo.Damage;
            player.MaxHealth = playerInfo.Health;
            player.AttackSpeed = playerInfo.AttackSpeed;
            player.MoveSpeed = 0.01f;

            player.Strength = playerInfo.Strength;
            player.Stamina = playerInfo.Stamina;
            player.Morale = playerInfo.Morale;

            player.State = new IdleState();
            player.Team = Team;

            player.CurrentHealth = player.MaxHealth;
        }

        /// <summary>
        /// Applies the same formulas as PlayerInfo to the float enemy stats: strength 6, stamina 9
        /// and morale 3 give Damage 12, MaxHealth 45 and an AttackSpeed of 2.5 / 1.15, about 2.17.
        /// Enemy fighters get only these derived values, not Strength, Stamina or Morale.
        /// </summary>
        void AssignEnemyTeamPoints(Player enemyPlayer, Player myPlayer, ITeam Team)
        {
            enemyPlayer.Damage = StrengthEnemyStat * 2;
            enemyPlayer.MaxHealth = StaminaEnemyStat * 5;
            enemyPlayer.AttackSpeed = 2.5f / ((100 + MoraleEnemyStat * 5) * 0.01f);
            enemyPlayer.MoveSpeed = myPlayer.MoveSpeed;
            enemyPlayer.State = new IdleState();
            enemyPlayer.Team = Team;

            enemyPlayer.CurrentHealth = enemyPlayer.MaxHealth;
        }

        /// <summary>
        /// The runtime type of the ITeam picks the side. MyTeam fighters spawn between x -25 and
        /// -5, and every other team spawns on the positive x side. Both sides use random integer y
        /// values from -10 up to 9.
        /// </summary>
        Vector2 GetPosition(ITeam Team)
        {
            if (Team.GetType() == typeof(MyTeam))
            {
                return new Vector2(UnityEngine.Random.Range(-25, -5), UnityEngine.Random.Range(-10, 10));
            }
            else
            {
                return new Vector2(UnityEngine.Random.Range(25, 5), UnityEngine.Random.Range(-10, 10));
            }
        }

        /// <summary>
        /// A fallen fighter of my team is a point for the enemy, so this updates EnemyTeamScore;
        /// the enemy handler below mirrors it.
        /// </summary>
        void HandleMyPlayerKilled(object sender, EventArgs args)
        {
            MyPlayersDead++;
            EnemyTeamScore.text = "" + MyPlayersDead;
        }

        void HandleEnemyPlayerKilled(object sender, EventArgs args)
        {
            EnemyPlayersDead++;
            MyTeamScore.text = "" + EnemyPlayersDead;
        }

        /// <summary>
        /// Looks up each part from the roster entry's indices and assigns it to the matching
        /// SpriteMeshInstance. The body index brings the torso and both arms together, and the legs
        /// index brings all four leg parts.
        /// </summary>
        void LoadOutfit(PlayerInfo playerInfo, Player playerView)
        {
            Anima2D.SpriteMesh spriteMeshHat =
                OutfitContainer.GetHatMesh(playerInfo.HatIterator);

            Anima2D.SpriteMesh spriteMeshHead =
                OutfitContainer.GetHeadMesh(playerInfo.HeadIterator);

            BodyMeshContainer spriteMeshBody =
                OutfitContainer.GetBodyMeshes(playerInfo.BodyIterator);

            LegsMeshContainer spriteMeshLegs =
                OutfitContainer.GetLegsMeshes(playerInfo.LegsIterator);
            
            playerView.FarPlech.spriteMesh = spriteMeshBody.FarPlech;
            playerView.FarPredplech.spriteMesh = spriteMeshBody.FarPredplech;
            playerView.FarBedro.spriteMesh = spriteMeshLegs.FarBedro;
            playerView.FarStopa.spriteMesh = spriteMeshLegs.FarStopa;
            playerView.Torso.spriteMesh = spriteMeshBody.Torso;
            playerView.NearStopa.spriteMesh = spriteMeshLegs.NearStopa;
            playerView.NearBedro.spriteMesh = spriteMeshLegs.NearBedro;
            playerView.Head.spriteMesh = spriteMeshHead;
            playerView.Hat.spriteMesh = spriteMeshHat;
            playerView.NearPlech.spriteMesh = spriteMeshBody.NearPlech;
            playerView.NearPredplech.spriteMesh = spriteMeshBody.NearPredplech;
        }

        /// <summary>
        /// Every frame, sorts all fighters by y from highest to lowest and renumbers their layers
        /// in that order, so a fighter lower on screen is drawn over those above it. With ten
        /// fighters the offsets run 0 to 90, and each fighter's parts stay in their own block of
        /// ten as long as it has at most ten parts.
        /// </summary>
        void Update()
        {
            AllPlayers.Sort((Player p1, Player p2) =>
            {
                if (p1.transform.position.y < p2.transform.position.y)
                {
                    return 1;
                }

                if (p1.transform.position.y > p2.transform.position.y)
                {
                    return -1;
                }

                return 0;
                
            });
            
            for (int i = 0; i < AllPlayers.Count; i++) AllPlayers[i].DistributeLayers(i * 10);
        }
    }
}
