/*
 * Drives the whole game through its screens as a player would, by clicks and stepped frames, then
 * checks the labels the screens show, the profile and the team data read back from the saves.
 * TeamScreenTests cover team choice, outfits, stat purchases, the rewarded video, the shop, ads
 * and scene changes. BattleTests start a battle either from the team screen or as a rematch set up
 * in the profile, and then either fight it to the finish or place fighters by hand. Every test but
 * the bare shop test begins with Game.Install, so saves from one test never reach the next.
 */
using System.Linq;
using Example;
using FootballFight;
using Template;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class TeamScreenTests
	{
		/// <summary>
		/// Reads the team through a new TeamDataManager, so assertions check what was saved rather
		/// than what a screen holds.
		/// </summary>
		private static TeamInfo Saved(int team)
		{
			return new TeamDataManager().GetTeamInfo(team);
		}

		private static PlayerView View(int fighter)
		{
			return Game.Find<PlayerView>("Fighter" + fighter);
		}

		/// <summary>
		/// A fresh install that opens the team screen and picks the given team in its first-launch
		/// popup.
		/// </summary>
		private static void PickTeam(int team)
		{
			Game.Install();
			Game.Load("Team");
			Game.Click("Team" + team);
		}

		[Fact]
		public void FirstLaunchPicksATeamAndLaterLaunchesLoadIt()
		{
			Game.Install();
			Game.Load("Team");
			Assert.True(Game.IsOpen("TeamPickPopup"));
			Assert.Equal(Localization.GetText("gameswon") + " 0/0", Game.Label("Team4Wins"));

			Game.Click("Team4");
			TeamInfo team = Saved(4);
			Assert.False(Game.IsOpen("TeamPickPopup"));
			Assert.Equal(4, BaseProfile.instance.CurrentTeam);
			Assert.Equal(team.TeamPlayers[0].name.ToUpper(), Game.Label("PlayerName"));
			// Fighter views are numbered from 1, so view 3 shows TeamPlayers[2], whose head sprite
			// is named from its HeadIterator.
			Assert.Equal("head" + team.TeamPlayers[2].HeadIterator, View(3).Head.sprite.name);

			// Clearing the scene without Install keeps the saves and stands for a later launch:
			// the popup stays shut and the picked team is loaded.
			Engine.Clear();
			Game.Load("Team");
			Assert.False(Game.IsOpen("TeamPickPopup"));
			Assert.Equal(team.TeamPlayers[0].name.ToUpper(), Game.Label("PlayerName"));
		}

		[Fact]
		public void SwitchingFighterMakesItCurrent()
		{
			PickTeam(1);
			string firstHat = View(1).Hat.sprite.name;
			Game.Click("Fighter3");
			// The chosen view moves into CurrentFighterPanel, and the previous one goes back to
			// TeamPanel at sibling index 1.
			Assert.Equal("CurrentFighterPanel", View(3).transform.parent.name);
			Assert.Equal("TeamPanel", View(1).transform.parent.name);
			Assert.Equal(1, View(1).transform.GetSiblingIndex());
			Assert.False(Game.Find<Button>("Fighter3").interactable);
			Assert.True(Game.Find<Button>("Fighter1").interactable);
			Assert.Equal(Saved(1).TeamPlayers[2].name.ToUpper(), Game.Label("PlayerName"));

			// Outfit buttons act on the current fighter: fighter 3's hat changes while fighter 1
			// keeps its first hat.
			Game.Click("NextHat");
			Assert.Equal("hat" + Saved(1).TeamPlayers[2].HatIterator, View(3).Hat.sprite.name);
			Assert.Equal(firstHat, View(1).Hat.sprite.name);
		}

		[Fact]
		public void OutfitChangesWrapRoundAndAreSaved()
		{
			PickTeam(0);
			PlayerInfo before = Saved(0).TeamPlayers[0];
			// Hats wrap over three choices, so one step back equals two forward, for example 0 to
			// 2; bodies wrap over nine, and two NextLegs steps land where they began.
			Game.Click("PrevHat");
			Game.Click("NextBody");
			Game.Click("NextLegs");
			Game.Click("NextLegs");

			PlayerInfo after = Saved(0).TeamPlayers[0];
			Assert.Equal((before.HatIterator + 2) % 3, after.HatIterator);
			Assert.Equal((before.BodyIterator + 1) % 9, after.BodyIterator);
			Assert.Equal(before.LegsIterator, after.LegsIterator);
			Assert.Equal("hat" + after.HatIterator, View(1).Hat.sprite.name);
			Assert.Equal("torso" + after.BodyIterator, View(1).Telo.sprite.name);
		}

		[Fact]
		public void BuyingAStatRaisesItAndChargesItsPrice()
		{
			PickTeam(0);
			// Starting coins are 300, as the battle test's 300 + gold shows, so 243 left means the
			// first strength point cost 57; at strength 2 the damage label reads 4 and the next
			// point costs 66.
			Game.Click("BuyStrength");
			Assert.Equal("2", Game.Label("StrengthCount"));
			Assert.Equal((Localization.GetText("damage") + " 4").ToUpper(), Game.Label("Damage"));
			Assert.Equal("66", Game.Label("StrengthCost"));
			Assert.Equal("243", Game.Label("TeamScreenMoney"));
			Assert.Equal("243", Game.Label("PlayerScreenMoney"));
			Assert.Equal(2, Saved(0).TeamPlayers[0].Strength);
		}

		[Theory]
		[InlineData(65, 2)]
		[InlineData(66, 3)]
		public void AStatIsBoughtOnlyWithEnoughCoins(int money, int stamina)
		{
			PickTeam(0);
			BaseProfile.instance.Money = money;
			Game.Click("BuyStamina");
			Assert.Equal(stamina.ToString(), Game.Label("StaminaCount"));
			Assert.Equal(stamina, Saved(0).TeamPlayers[0].Stamina);
			Assert.Equal(stamina == 2 ? money : 0, BaseProfile.instance.Money);
		}

		[Fact]
		public void RewardedVideoPaysWhatThePanelShows()
		{
			PickTeam(0);
			Game.Click("Reward");
			Assert.True(Game.IsOpen("RewardPopup"));
			// The popup offers 207 coins and watching pays exactly that: 300 + 207 = 507 on both
			// money labels.
			Assert.Equal("207", Game.Label("RewardAmount"));

			Game.Click("WatchVideo");
			Assert.False(Game.IsOpen("RewardPopup"));
			Assert.Equal("507", Game.Label("TeamScreenMoney"));
			Assert.Equal("507", Game.Label("PlayerScreenMoney"));
		}

		[Fact]
		public void ShopShowsPricesAndTheStoreRefusesPayment()
		{
			PickTeam(0);
			Game.Click("Shop");
			Assert.Equal("99 р.", Game.Label("BuyCoinsSmallPrice"));
			Assert.Equal("149 р.", Game.Label("BuyNoAdsPrice"));

			// The store refuses payment, so buying no-ads opens the failed popup, while restoring
			// still runs to its finished log line.
			Game.Click("BuyNoAds");
			Assert.True(Game.IsOpen("PurchaseFailedPopup"));
			Assert.Contains(Game.Logged(() => Game.Click("Restore")), line => line.Contains("Restore purchases finished"));
		}

		[Fact]
		public void ShopWorksOnASecondVisitToTheTeamScreen()
		{
			PickTeam(0);
			Game.Click("Back");
			Game.Click("Play");
			Game.Click("Shop");
			Assert.True(Game.IsOpen("ShopPopup"));

			Game.Click("RemoveAds");
			Assert.True(Game.IsOpen("PurchaseFailedPopup"));
		}

		[Fact]
		public void BoughtNoAdsHidesTheNoAdsButtons()
		{
			PickTeam(0);
			Game.Click("Shop");
			UnityIAPShop shop = SimpleIoC.Instance.Resolve<UnityIAPShop>();
			// A completed purchase of the first non-consumable is fed straight to the shop in
			// place of the store's callback; one frame then lets the screens react.
			shop.ProcessPurchase(new PurchaseEventArgs(shop.GetNonConsumableData(0)));
			Engine.Step(Host.FrameTime);

			Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "BuyNoAds" || b.name == "RemoveAds");
			Assert.Equal("BOUGHT", Game.Label("Bought1"));
			Assert.Equal("BOUGHT", Game.Label("Bought2"));
			Assert.Equal(1, BaseProfile.instance.DisableBanner);
		}

		[Fact]
		public void WithNoStoreEveryStoreRequestRaisesNoInternet()
		{
			// A shop built here without a store raises NoInternet once for each of the three
			// requests.
			UnityIAPShop shop = new UnityIAPShop();
			int raised = 0;
			shop.NoInternet += (sender, args) => raised++;
			shop.BuyConsumable(1);
			shop.BuyNonConsumable(0);
			shop.RestorePurchases();
			Assert.Equal(3, raised);
		}

		[Fact]
		public void AdCrossBuysNoAdsOrReportsNoInternet()
		{
			PickTeam(0);
			// With the team screen's shop the ad cross tries to buy no-ads and the purchase fails;
			// once a new UnityIAPShop singleton is registered, the same call shows the no-internet
			// popup instead.
			AdConfigurator.MyCrossClickedHandler();
			Assert.True(Game.IsOpen("PurchaseFailedPopup"));
			Assert.False(Game.IsOpen("NoInternetPopup"));

			SimpleIoC.Instance.RegisterSingleton<UnityIAPShop>();
			AdConfigurator.MyCrossClickedHandler();
			Assert.True(Game.IsOpen("NoInternetPopup"));
		}

		[Fact]
		public void FocusChangesShowInterstitials()
		{
			PickTeam(0);
			Assert.Equal(2, Game.Logged(() => Host.Execute("focus")).Count(line => line.Contains("interstitial")));
		}

		[Fact]
		public void SceneButtonsLoadTheirScenes()
		{
			Game.Install();
			Game.Load("Menu");
			// Menu's Play opens the team screen, whose first-launch popup must be closed by
			// picking team 0 before Back works.
			Game.Click("Play");
			Assert.Equal("Team", SceneManager.GetActiveScene().name);
			Game.Click("Team0");
			Game.Click("Back");
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);

			// The second Play, on the team screen, starts the battle; Next after the finish starts
			// another, and the two count as two games played.
			Game.Click("Play");
			Game.Click("Play");
			Assert.Equal("Battle", SceneManager.GetActiveScene().name);
			BattleTests.PlayToTheEnd();
			Game.Click("Next");
			Assert.Equal("Battle", SceneManager.GetActiveScene().name);
			Assert.Equal(2, Saved(0).GamesPlayed);
			BattleTests.PlayToTheEnd();
			Game.Click("BackToTeam");
			Assert.Equal("Team", SceneManager.GetActiveScene().name);
		}
	}

	public class BattleTests
	{
		/// <summary>
		/// Runs one second at a time for at most 300 seconds and stops as soon as the finish popup
		/// opens, so a battle that never ends fails the assertion.
		/// </summary>
		internal static void PlayToTheEnd()
		{
			for (int second = 0; second < 300 && !Game.IsOpen("FinishPopup"); second++) Game.Run(1);
			Assert.True(Game.IsOpen("FinishPopup"));
		}

		private static Player[] MyFighters()
		{
			return Object.FindObjectsOfType<Player>().Where(p => p.Team is MyTeam).ToArray();
		}

		/// <summary>
		/// A rematch against team 3 with the given enemy stats, so that the outcome is known.
		/// </summary>
		private static void Rematch(float enemyStat)
		{
			// The profile is filled before Battle loads, so the scene starts with the rematch, the
			// enemy team and its three stats already set.
			Game.Install();
			BaseProfile.instance.CurrentTeam = 0;
			BaseProfile.instance.Rematch = true;
			BaseProfile.instance.EnemyCurrentTeam = 3;
			BaseProfile.instance.EnemyStrengthStat = BaseProfile.instance.EnemyStaminaStat = BaseProfile.instance.EnemyMoraleStat = enemyStat;
			Game.Load("Battle");
		}

		[Fact]
		public void BattleIsFoughtToTheEndAndPaid()
		{
			Game.Install();
			Game.Load("Team");
			Game.Click("Team2");
			Game.Click("Play");
			TeamInfo team = new TeamDataManager().GetTeamInfo(2);
			Assert.Equal(1, team.GamesPlayed);
			Assert.Equal(10, Object.FindObjectsOfType<Player>().Length);
			Assert.Equal("hat" + team.TeamPlayers[0].HatIterator, Game.Find<Player>("My Player 0").Hat.spriteMesh.name);
			Assert.NotEqual(Game.Label("MyTeam"), Game.Label("EnemyTeam"));

			PlayToTheEnd();
			bool won = Object.FindObjectOfType<Finish>().Success;
			// A win pays 219 coins and a loss 73, onto the starting 300; the winner's score reads
			// 5, only a win is saved to the team, and only a loss leaves a rematch set.
			int gold = won ? 219 : 73;
			Assert.Equal(gold.ToString(), Game.Label("GoldWon"));
			Assert.Equal(300 + gold, BaseProfile.instance.Money);
			Assert.Equal("5", Game.Label(won ? "MyScore" : "EnemyScore"));
			Assert.Equal(won ? 1 : 0, new TeamDataManager().GetTeamInfo(2).GamesWon);
			Assert.Equal(!won, BaseProfile.instance.Rematch);
		}

		[Fact]
		public void ALossSetsARematchAgainstTheSameEnemy()
		{
			// Enemy stats of 20 make the enemy sure to win; after Next the rematch keeps the same
			// enemy, whose fighters still deal 40 damage, so the stats carry over too.
			Rematch(20);
			Assert.Equal("GOLDEN EAGLES", Game.Label("EnemyTeam"));
			PlayToTheEnd();
			Assert.False(Object.FindObjectOfType<Finish>().Success);
			Assert.Equal("73", Game.Label("GoldWon"));

			Game.Click("Next");
			Assert.Equal("GOLDEN EAGLES", Game.Label("EnemyTeam"));
			Assert.All(Object.FindObjectsOfType<Player>().Where(p => p.Team is EnemyTeam), p => Assert.Equal(40, p.Damage));
		}

		[Fact]
		public void AFighterWhoseTargetDiesLeavesTheBodiesItStillTouches()
		{
			Rematch(1);
			Player my0 = Game.Find<Player>("My Player 0"), my1 = Game.Find<Player>("My Player 1");
			Player enemy0 = Game.Find<Player>("Enemy Player 0"), enemy1 = Game.Find<Player>("Enemy Player 1");
			// Every fighter is first sent far off, so only the four placed below can touch each
			// other.
			foreach (Player p in Object.FindObjectsOfType<Player>()) p.transform.position = new Vector3(p.Team is MyTeam ? -500 : 500, 50, 0);
			// Enemy 0 fights my fighter 0 and also touches my fighter 1, whom enemy 1 kills first.
			my0.transform.position = new Vector3(0, 0, 0);
			enemy0.transform.position = new Vector3(1, 0, 0);
			my1.transform.position = new Vector3(2.5f, 0, 0);
			enemy1.transform.position = new Vector3(4, 0, 0);
			my1.CurrentHealth = 1;
			enemy0.CurrentHealth = enemy1.CurrentHealth = 1000;

			Game.Run(10);
			Assert.IsType<DeadState>(my0.State);
			// My fighter 0 must die fighting enemy 0, whose 1000 health holds out, and my fighter
			// 1's health must stop at -1 once it falls.
			Assert.Equal(-1, my1.CurrentHealth);
		}

		[Fact]
		public void HornBoostsMyFightersForTenSecondsAndGreysItsButton()
		{
			Rematch(0);
			Button horn = Game.Find<Button>("HornStrength");
			// The strength horn logs its sound, raises each of my fighters' damage from 2 to 2.5
			// and greys its button, the icon's red dropping to 90/255.
			Assert.Contains("[sound] vuvustr", Game.Logged(() => Game.Click("HornStrength")));
			Assert.All(MyFighters(), p => Assert.Equal(2.5f, p.Damage));
			Assert.False(horn.interactable);
			Assert.Equal(90 / 255f, Game.Find<Image>("StrengthIcon").color.r);

			// The button comes back after about five seconds, while the boost lasts ten: after
			// 10.1 seconds damage is 2 again.
			Game.Run(5.1f);
			Assert.True(horn.interactable);
			Game.Run(5);
			Assert.All(MyFighters(), p => Assert.Equal(2, p.Damage));
		}

		[Fact]
		public void ANewHornEndsTheRunningOneAndAHornRefusesASecondBlow()
		{
			Rematch(0);
			Game.Click("HornStrength");
			// Blowing the stamina horn ends the strength boost, putting damage back to 2, and
			// raises max health to 12.5.
			Game.Click("HornStamina");
			Assert.All(MyFighters(), p => Assert.Equal(2, p.Damage));
			Assert.All(MyFighters(), p => Assert.Equal(12.5f, p.MaxHealth));

			// Invoked straight through onClick rather than by clicking the greyed button, so the
			// horn's own handler must refuse it: no sound and no second raise.
			Assert.DoesNotContain("[sound] vuvusta", Game.Logged(() => Game.Find<Button>("HornStamina").onClick.Invoke()));
			Assert.All(MyFighters(), p => Assert.Equal(12.5f, p.MaxHealth));
		}

		[Fact]
		public void FocusPausesTheBattleUnlessTheFinishPanelIsOpen()
		{
			Rematch(0.5f);
			// The focus command opens the pause popup mid-battle; after the finish the same
			// command leaves it shut.
			Host.Execute("focus");
			Assert.True(Game.IsOpen("PausePopup"));
			Game.Click("Resume");
			Assert.False(Game.IsOpen("PausePopup"));

			PlayToTheEnd();
			Host.Execute("focus");
			Assert.False(Game.IsOpen("PausePopup"));
		}
	}
}
