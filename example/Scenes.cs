/*
 * Builds each scene's objects in code and fills their serialized fields by name through
 * reflection. Register ties each scene name to a builder; each builder makes a root Canvas, the UI
 * pieces and the script components, then Wire sets the scripts' fields from (name, value) pairs.
 * Ui, Label, NewButton, PriceButton, Mark and Popup make the common pieces, and Navigation gives a
 * controller its next and previous scene. Field reads back a value already wired, so one object
 * can be shared by two scripts. Each name passed as a string must match a field of the script or
 * one of its base classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Anima2D;
using FootballFight;
using SpaceLaunch;
using Template;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds in code what each scene holds for the scripts, as Unity's scene files would, and wires the
	/// buttons that a scene wires in the inspector.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// These names are the ones the controllers point to: Menu leads to Team, Team to Battle or
		/// back to Menu, Battle to Battle again or back to Team.
		/// </summary>
		public static void Register()
		{
			SceneManager.Register("Menu", BuildMenu);
			SceneManager.Register("Team", BuildTeam);
			SceneManager.Register("Battle", BuildBattle);
		}

		private static void BuildMenu()
		{
			// Play goes forward to Team, and Back names Menu itself as the previous scene.
			Transform canvas = Ui("Canvas", null).transform;
			Navigation(new GameObject("MenuController").AddComponent<MenuController>(), "Team", "Menu",
				("PlayButton", NewButton("Play", canvas)), ("Back", NewButton("Back", canvas)));
		}

		private static void BuildTeam()
		{
			Transform canvas = Ui("Canvas", null).transform;
			// Only the component is added; no field of it is wired.
			new GameObject("AdConfigurator", typeof(AdConfigurator));

			// Each popup starts inactive, with a close button that calls its ClosePanel.
			PopupPanel noInternet = Popup("NoInternetPopup", canvas, "CloseNoInternet");
			Label("NoInternetText", noInternet.transform, "No internet connection");
			PopupPanel purchaseFailed = Popup("PurchaseFailedPopup", canvas, "ClosePurchaseFailed");
			Label("PurchaseFailedText", purchaseFailed.transform, "Purchase failed");
			PopupPanel shop = Popup("ShopPopup", canvas, "CloseShop");
			// The price buttons follow the order of UnityIAPShop's product lists: small coins, big
			// coins, then the one no-ads product; both Bought marks start hidden.
			Wire(shop.gameObject.AddComponent<IapShopPanel>(),
				("ConsumbleInapps", new[] { PriceButton("BuyCoinsSmall", shop.transform), PriceButton("BuyCoinsBig", shop.transform) }),
				("NonConsumbleInapps", new[] { PriceButton("BuyNoAds", shop.transform) }),
				("Bought", new[] { Mark("Bought1", shop.transform), Mark("Bought2", shop.transform) }),
				("Restore", NewButton("Restore", shop.transform)));
			Wire(new GameObject("InappConfigurator").AddComponent<InappConfigurator>(),
				("ButtonShop", NewButton("Shop", canvas)), ("NoInternet", noInternet), ("PurchaseFailed", purchaseFailed), ("ShopPopup", shop));

			// Passing null gives this popup no close button.
			PopupPanel teamPick = Popup("TeamPickPopup", canvas, null);
			// Seven team buttons and seven win labels, Team0 to Team6 and Team0Wins to Team6Wins,
			// so index i in both lists is the same team.
			TeamPicker picker = Wire(new GameObject("TeamPicker").AddComponent<TeamPicker>(), ("TeamPickPopup", teamPick),
				("TeamButtons", Enumerable.Range(0, 7).Select(i => NewButton("Team" + i, teamPick.transform)).ToList()),
				("TeamWins", Enumerable.Range(0, 7).Select(i => Label("Team" + i + "Wins", teamPick.transform)).ToList()));
			NewButton("ChooseTeam", canvas).onClick.AddListener(picker.OpenPanel);

			Transform teamPanel = Ui("TeamPanel", canvas).transform;
			Transform currentPanel = Ui("CurrentFighterPanel", canvas).transform;
			var switches = new List<Button>();
			// Five fighters: Fighter1 goes into CurrentFighterPanel, Fighter2 to Fighter5 into
			// TeamPanel.
			for (int i = 0; i < 5; i++)
			{
				GameObject fighter = Ui("Fighter" + (i + 1), i == 0 ? currentPanel : teamPanel, typeof(Button), typeof(PlayerView));
				// Each public instance field declared on PlayerView itself gets a new child Image
				// named after the field, so every such field must be of type Image or SetValue
				// throws.
				foreach (FieldInfo part in typeof(PlayerView).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					part.SetValue(fighter.GetComponent<PlayerView>(), Ui(part.Name, fighter.transform, typeof(Image)).GetComponent<Image>());
				}
				switches.Add(fighter.GetComponent<Button>());
			}
			// One Next and one Prev button per part, in this order: NextHat, NextHead, NextBody,
			// NextLegs.
			string[] parts = { "Hat", "Head", "Body", "Legs" };
			// PlayerViews and PlayerSwitches come from the same list, so index i in both belongs
			// to the same fighter.
			PlayerViewChanger viewChanger = Wire(new GameObject("PlayerViewChanger").AddComponent<PlayerViewChanger>(),
				("PlayerViews", switches.Select(s => s.GetComponent<PlayerView>()).ToList()), ("PlayerSwitches", switches),
				("TeamPanel", teamPanel), ("CurrentPlayerPanel", currentPanel),
				("NextPartButtons", parts.Select(p => NewButton("Next" + p, canvas)).ToList()),
				("PrevPartButtons", parts.Select(p => NewButton("Prev" + p, canvas)).ToList()));

			PlayerStatsShop statsShop = new GameObject("PlayerStatsShop").AddComponent<PlayerStatsShop>();
			// Each of the twelve labels is wired to the PlayerStatsShop field of the same name.
			foreach (string label in new[] { "StrengthCount", "Damage", "StaminaCount", "Health", "MoraleCount", "Dps", "StrengthCost", "StaminaCost", "MoraleCost", "PlayerName", "TeamScreenMoney", "PlayerScreenMoney" })
			{
				Wire(statsShop, (label, Label(label, canvas)));
			}
			Wire(statsShop, ("StrengthButton", NewButton("BuyStrength", canvas)), ("StaminaButton", NewButton("BuyStamina", canvas)),
				("MoraleButton", NewButton("BuyMorale", canvas)));

			PopupPanel rewardPopup = Popup("RewardPopup", canvas, null);
			// MoneyTeam and MoneyPlayer get the very Text objects already wired into
			// PlayerStatsShop, read back through Field, so both scripts hold the same two labels.
			RewardHandler reward = Wire(new GameObject("RewardHandler").AddComponent<RewardHandler>(),
				("OpenRewardPanel", NewButton("Reward", canvas)), ("GetReward", NewButton("WatchVideo", rewardPopup.transform)),
				("CloseRewardPanel", NewButton("CloseReward", rewardPopup.transform)), ("RewardPanel", rewardPopup),
				("MoneyTeam", Field(statsShop, "TeamScreenMoney")), ("MoneyPlayer", Field(statsShop, "PlayerScreenMoney")),
				("RemoveAds", NewButton("RemoveAds", canvas)), ("MoneyCount", Label("RewardAmount", rewardPopup.transform)));
			((Button)Field(reward, "OpenRewardPanel")).onClick.AddListener(reward.UpdateMoneyField);

			Wire(new GameObject("TeamConfigurator").AddComponent<TeamConfigurator>(),
				("TeamPicker", picker), ("PlayerViewChanger", viewChanger), ("PlayerStatsShop", statsShop));
			// From Team, Play leads to Battle and Back to Menu.
			Navigation(new GameObject("MenuController").AddComponent<MenuController>(), "Battle", "Menu",
				("PlayButton", NewButton("Play", canvas)), ("Back", NewButton("Back", canvas)));
		}

		private static void BuildBattle()
		{
			Transform canvas = Ui("Canvas", null).transform;
			new GameObject("AdConfigurator", typeof(AdConfigurator));
			// One GameObject with a Sound component per name; the name is all that is set.
			foreach (string sound in new[] { "vuvustr", "vuvusta", "vuvumor", "fall", "hit0", "hit1", "hit2", "hit3" })
			{
				new GameObject(sound, typeof(Sound));
			}

			PopupPanel pause = Popup("PausePopup", canvas, "Resume");
			PopupPanel finishPopup = Popup("FinishPopup", canvas, null);
			Finish finish = Wire(finishPopup.gameObject.AddComponent<Finish>(), ("goldAdded", Label("GoldWon", finishPopup.transform)));
			// The finish popup's Next button replays Battle, and BackToTeam leads to Team.
			Navigation(new GameObject("GameController").AddComponent<GameController>(), "Battle", "Team",
				("NextButton", NewButton("Next", finishPopup.transform)), ("BackButton", NewButton("BackToTeam", finishPopup.transform)));

			// Each stat gets a HornX button with a child XIcon Image, wired to the fields
			// XVuvuzella and XIcon.
			var horns = new List<(string, object)>();
			foreach (string stat in new[] { "Strength", "Stamina", "Morale" })
			{
				Button horn = NewButton("Horn" + stat, canvas);
				horns.Add((stat + "Vuvuzella", horn));
				horns.Add((stat + "Icon", Ui(stat + "Icon", horn.transform, typeof(Image)).GetComponent<Image>()));
			}
			// Wire returns its component, so the horn pairs and the remaining fields are set on
			// the same Initializator in two passes; both scores start at "0".
			Wire(Wire(new GameObject("Initializator").AddComponent<Initializator>(), horns.ToArray()),
				("PlayerPrefab", PlayerPrefab()), ("FinishScript", finish),
				("CoroutineManager", new GameObject("CoroutineManager").AddComponent<CoroutineManager>()),
				("MyTeamTitle", Label("MyTeam", canvas)), ("EnemyTeamTitle", Label("EnemyTeam", canvas)),
				("MyTeamScore", Label("MyScore", canvas, "0")), ("EnemyTeamScore", Label("EnemyScore", canvas, "0")),
				("MyTeamLogo", Ui("MyLogo", canvas, typeof(Image)).GetComponent<Image>()),
				("EnemyTeamLogo", Ui("EnemyLogo", canvas, typeof(Image)).GetComponent<Image>()),
				("PausePopup", pause), ("FinishPopup", finishPopup));
		}

		/// <summary>
		/// The fighter prefab, an asset in no scene: its animator plays Death, Walk and Attack, and Attack's
		/// events hit and then wait.
		/// </summary>
		private static GameObject PlayerPrefab()
		{
			GameObject root = new GameObject("Player", typeof(Player), typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D));
			Animator animator = root.GetComponent<Animator>();
			animator.AddClip("Death", 1f);
			animator.AddClip("Walk", 0.5f);
			animator.AddClip("Attack", 0.5f, "DoAttack", "WaitForAttack");
			BoxCollider2D box = root.GetComponent<BoxCollider2D>();
			// The fighter's collider is a 2 by 4 trigger.
			box.isTrigger = true;
			box.size = new Vector2(2, 4);

			Player player = root.GetComponent<Player>();
			var bodyParts = new List<SpriteMeshInstance>();
			// Each public SpriteMeshInstance field of Player gets its own child named after the
			// field, and the same instance also joins BodyParts.
			foreach (FieldInfo part in typeof(Player).GetFields().Where(f => f.FieldType == typeof(SpriteMeshInstance)))
			{
				GameObject mesh = new GameObject(part.Name, typeof(SpriteMeshInstance));
				mesh.transform.SetParent(root.transform, false);
				part.SetValue(player, mesh.GetComponent<SpriteMeshInstance>());
				bodyParts.Add(mesh.GetComponent<SpriteMeshInstance>());
			}
			GameObject bar = new GameObject("HealthBar", typeof(SpriteRenderer));
			bar.transform.SetParent(root.transform, false);
			GameObject fill = new GameObject("HealthFill", typeof(SpriteRenderer));
			fill.transform.SetParent(bar.transform, false);
			// The bar and its fill start at the same size, 2.335 by 0.3.
			bar.GetComponent<SpriteRenderer>().size = fill.GetComponent<SpriteRenderer>().size = new Vector2(2.335f, 0.3f);
			player.HealthFill = fill.GetComponent<SpriteRenderer>();
			Wire(player, ("BodyParts", bodyParts), ("HealthBar", bar.GetComponent<SpriteRenderer>()));
			return Engine.MakeAsset(root);
		}

		/// <summary>
		/// The buttons are wired first, then the two scene names, which are private fields of
		/// SceneController that FindField reaches through the base type.
		/// </summary>
		private static void Navigation(SceneController controller, string next, string previous, params (string, object)[] buttons)
		{
			Wire(Wire(controller, buttons), ("NextSceneName", next), ("PreviousSceneName", previous));
		}

		private static GameObject Ui(string name, Transform parent, params Type[] components)
		{
			// RectTransform comes first so every piece is a UI object; worldPositionStays false
			// keeps its local position under the new parent, and a null parent leaves it at the
			// scene root.
			GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
			go.transform.SetParent(parent, false);
			return go;
		}

		private static Text Label(string name, Transform parent, string text = "")
		{
			Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
			label.text = text;
			return label;
		}

		private static Button NewButton(string name, Transform parent)
		{
			return Ui(name, parent, typeof(Button)).GetComponent<Button>();
		}

		/// <summary>
		/// A shop button whose first child is its price label.
		/// </summary>
		private static Button PriceButton(string name, Transform parent)
		{
			Button button = NewButton(name, parent);
			// The price label is the button's only, and so first, child.
			Label(name + "Price", button.transform);
			return button;
		}

		private static GameObject Mark(string name, Transform parent)
		{
			GameObject mark = Label(name, parent, "BOUGHT").gameObject;
			mark.SetActive(false);
			return mark;
		}

		/// <summary>
		/// A closed popup; with a close button when one is named.
		/// </summary>
		private static PopupPanel Popup(string name, Transform parent, string closeButton)
		{
			PopupPanel popup = Ui(name, parent, typeof(PopupPanel)).GetComponent<PopupPanel>();
			// The close button is wired before the popup is deactivated, so it works once the
			// popup is opened.
			if (closeButton != null) NewButton(closeButton, popup.transform).onClick.AddListener(popup.ClosePanel);
			popup.gameObject.SetActive(false);
			return popup;
		}

		/// <summary>
		/// Sets serialized fields by name, as the scene file does.
		/// </summary>
		private static T Wire<T>(T component, params (string Name, object Value)[] fields)
		{
			// Every name must exist on the component's type or a base type, and every value must
			// be assignable to that field, or SetValue throws.
			foreach (var field in fields) FindField(component.GetType(), field.Name).SetValue(component, field.Value);
			return component;
		}

		private static object Field(object component, string name)
		{
			return FindField(component.GetType(), name).GetValue(component);
		}

		private static FieldInfo FindField(Type type, string name)
		{
			// GetField with NonPublic sees private fields of this type only, not of its bases,
			// hence the climb through BaseType; a name that no class declares ends with type null
			// after object, and the call then throws NullReferenceException.
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return field ?? FindField(type.BaseType, name);
		}
	}
}
