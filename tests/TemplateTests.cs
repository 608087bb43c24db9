/*
 * Checks the template's parts one by one in small scenes built by hand: panel effects, sounds, the
 * level grid, drag and drop, XML saves, a counting value, a toggle image, utilities, CSV and
 * localization, and canvas fades. The helpers at the end stand in for a scene file, building
 * objects with the needed components and setting their serialized fields by reflection. Time moves
 * only through Engine.Step or Game.Run, so each assertion falls at a known point of an effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Template;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Jobs 12 to 21: the studio's template parts.
	/// </summary>
	public class TemplateTests
	{
		/// <summary>
		/// Effect keys are the effect calls written out as text; the tests put them into
		/// PopupPanel's OpenEffectKey and CloseEffectKey fields.
		/// </summary>
		private const string MoveFromUp = "MoveFromUp(0.5f, () => { })";
		private const string FadeToAlpha = "FadeToAlpha(0.5f, () => { })";

		// 12. Panels

		[Fact]
		public void PanelOpensAndClosesWithTheNamedEffects()
		{
			Engine.Clear();
			PopupPanel panel = Panel(MoveFromUp, FadeToAlpha);

			panel.OpenPanel();
			// A quarter of the way through the half-second move the panel still sits 1500 above
			// its place; after the rest it is at zero.
			Engine.Step(0.125f);
			Assert.Equal(new Vector3(0, 1500, 0), panel.transform.position);
			Game.Run(0.4f);
			Assert.Equal(Vector3.zero, panel.transform.position);

			panel.ClosePanel();
			Engine.Step(0.125f);
			// A quarter into the fade the alpha is 0.75, and the panel stays active until the fade
			// has run out.
			Assert.Equal(0.75f, panel.GetComponent<CanvasGroup>().alpha);
			Assert.True(panel.gameObject.activeSelf);
			Game.Run(0.4f);
			Assert.False(panel.gameObject.activeSelf);
		}

		[Theory]
		[InlineData("None")]
		[InlineData(MoveFromUp)]
		[InlineData("MoveToUp(0.5f, () => { })")]
		[InlineData("FadeFromAlpha(0.5f, () => { })")]
		[InlineData(FadeToAlpha)]
		public void PanelEffectEndsWithPanelInPlaceAndOpaque(string key)
		{
			Engine.Clear();
			// Each key serves as both the open and the close effect; 0.6 seconds outlasts the
			// 0.5-second effects, and the panel must end back in place and opaque, a panel with no
			// CanvasGroup counting as opaque.
			PopupPanel panel = Panel(key, key);
			foreach (bool open in new[] { true, false })
			{
				if (open) panel.OpenPanel(); else panel.ClosePanel();
				Game.Run(0.6f);
				Assert.Equal(open, panel.gameObject.activeSelf);
				Assert.Equal(Vector3.zero, panel.transform.position);
				Assert.Equal(1f, panel.GetComponent<CanvasGroup>()?.alpha ?? 1f);
			}
		}

		// 13. Sounds

		[Fact]
		public void SoundIsFoundByNamePlayedAndFadedInAndOut()
		{
			Game.Install();
			Sound horn = NewSound("horn");

			// PlayLooped fades in over the given second, so halfway through the volume is 0.5.
			Assert.Equal(new[] { "Log: [sound] horn (looped)" }, Log(() => Sound.Get("horn").PlayLooped(1f)));
			Engine.Step(0.5f);
			Assert.Equal(0.5f, horn.AudioSource.volume);
			Engine.Step(0.5f);

			// Stop fades out over a second, logs once it is done and puts the volume back to 1 for
			// the next play.
			horn.Stop(1f);
			Engine.Step(0.5f);
			Assert.Equal(0.5f, horn.AudioSource.volume);
			Assert.Equal(new[] { "Log: [sound] horn stopped" }, Log(() => Engine.Step(0.5f)));
			Assert.Equal(1f, horn.AudioSource.volume);
		}

		[Fact]
		public void SoundGetOfMissingNameLogsAndGivesNull()
		{
			Engine.Clear();
			Assert.Equal(new[] { "Error: Sound nothing not found" }, Log(() => Assert.Null(Sound.Get("nothing"))));
		}

		[Fact]
		public void SoundOfReloadedSceneReplacesTheDestroyedOne()
		{
			// Engine.Clear destroys the first fall as a scene reload would; the new one takes the
			// name, and destroying a later duplicate leaves it registered.
			Engine.Clear();
			NewSound("fall");
			Engine.Clear();
			Sound fall = NewSound("fall");
			Assert.Same(fall, Sound.Get("fall"));
			UnityEngine.Object.Destroy(NewSound("fall").gameObject);
			Assert.Same(fall, Sound.Get("fall"));
		}

		[Fact]
		public void GlobalVolumeIsClampedAndAppliedTimesLocalVolume()
		{
			Game.Install();
			// Set before the sounds exist, the global volume applies to them on creation; values
			// above 1 clamp to 1, and each sound plays at global times local, so 1 × 0.4 for the
			// music.
			Sound.GlobalVolume = 0.5f;
			Sound music = NewSound("music"), hit = NewSound("hit0");
			Assert.Equal(0.5f, hit.AudioSource.volume);
			music.LocalVolume = 0.4f;

			Sound.GlobalVolume = 1.4f;
			Assert.Equal(1f, Sound.GlobalVolume);
			Assert.Equal(0.4f, music.AudioSource.volume);
			Assert.Equal(1f, hit.AudioSource.volume);
		}

		// 14. Level grid

		[Fact]
		public void LevelGridGivesEachStateItsSpriteAndStatesSetUpButtons()
		{
			Engine.Clear();
			List<Sprite> sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "level" + i }).ToList();
			GameObject grid = new GameObject("Grid");
			// The grid stays inactive until its sprites are set, so whatever runs when it becomes
			// active already finds them.
			grid.SetActive(false);
			Set(grid.AddComponent<LevelsGridOptions>(), "Sprites", sprites);
			grid.SetActive(true);
			LevelButton button = new GameObject("Level1", typeof(Image), typeof(Button), typeof(LevelButton)).GetComponent<LevelButton>();

			var states = GeneralManager<IState>.Manager.ToList();
			// The four states come in this order and spelling, which lines up with sprites 0 to 3;
			// Blocked leaves the button non-interactable.
			Assert.Equal(new[] { "Avaliable", "Blocked", "Completed", "Golded" }, states.Select(s => s.Key));
			for (int i = 0; i < 4; i++)
			{
				Assert.Same(sprites[i], states[i].Value.SetOptions(button));
				Assert.Same(sprites[i], button.Image.sprite);
				Assert.Equal(!(states[i].Value is Blocked), button.Button.interactable);
			}
		}

		[Fact]
		public void ShowLevelShowsTheCurrentLevel()
		{
			Engine.Clear();
			Set(new GameObject("Level").AddComponent<LevelController>(), "Level", 3);
			Text label = new GameObject("LevelLabel", typeof(Text), typeof(ShowLevel)).GetComponent<Text>();
			Engine.Step(0.1f);
			Assert.Equal("3", label.text);
		}

		// 15. Drag and drop

		[Fact]
		public void DraggedObjectLandsInTheSlotThatTakesIt()
		{
			Engine.Clear();
			Transform canvas = Ui("Canvas", null);
			DragNDropPlaceholder slot = Slot(canvas);
			slot.transform.position = new Vector3(100, 0, 0);
			DragNDropObject item = Draggable(Slot(canvas).transform);
			slot.onlyAllowedObjects = true;
			slot.allowedObjects = new[] { item };
			var events = new List<string>();
			item.onDragStarted.AddListener(() => events.Add("started"));
			item.onDragCompleted.AddListener(() => events.Add("completed"));
			slot.onItemDropped.AddListener((go, allowed) => events.Add(go.name + " dropped, allowed " + allowed));

			// The slot at (100, 0) takes only this item, which starts in another slot; dropped at
			// (60, 30) it snaps to the slot's position and becomes its child, with events in the
			// order started, completed, dropped.
			Drop(item, slot, new Vector3(60, 30, 0));

			Assert.Same(slot.transform, item.transform.parent);
			Assert.Equal(new Vector3(100, 0, 0), item.transform.position);
			Assert.Equal(new[] { "started", "completed", "Item dropped, allowed True" }, events);
		}

		[Theory]
		[InlineData(true)]  // the slot takes only its listed objects
		[InlineData(false)] // the slot holds an object already
		public void DraggedObjectNoSlotTakesStaysWhereLetGo(bool filtered)
		{
			Engine.Clear();
			Transform canvas = Ui("Canvas", null);
			DragNDropPlaceholder slot = Slot(canvas);
			// With the filter on and no allowed objects listed, or with the slot already holding
			// an item, the drop is refused: the item keeps the canvas as parent and stays where it
			// was let go, and no completion fires.
			if (filtered) slot.onlyAllowedObjects = true;
			else Draggable(slot.transform);
			DragNDropObject item = Draggable(canvas);
			bool completed = false;
			item.onDragCompleted.AddListener(() => completed = true);

			Drop(item, slot, new Vector3(30, 40, 0));

			Assert.Same(canvas, item.transform.parent);
			Assert.Equal(new Vector3(30, 40, 0), item.transform.position);
			Assert.False(completed);
		}

		[Fact]
		public void DraggedWorldSpriteWithNoParentStaysWhereLetGo()
		{
			Engine.Clear();
			new GameObject("Camera", typeof(Camera));
			DragNDropObject sprite = new GameObject("Sprite").AddComponent<DragNDropObject>();

			sprite.OnBeginDrag(null);
			sprite.transform.position = new Vector3(3, 4, 0);
			sprite.OnEndDrag(null);

			Assert.Null(sprite.transform.parent);
			Assert.Equal(new Vector3(3, 4, 0), sprite.transform.position);
		}

		// 16. XML save and load

		public class Save
		{
			public string Team;
			public int Coins;
		}

		[Fact]
		public void XmlSaveIsReadBack()
		{
			Game.Install();
			new XMLSerializator<Save>(new Save { Team = "Reds", Coins = 150 }, "save.xml").Serialize();
			Save read = new XMLSerializator<Save>(null, "save.xml").Deserialize();
			Assert.Equal(("Reds", 150), (read.Team, read.Coins));
		}

		[Fact]
		public void XmlLoadOfMissingOrUnreadableFileGivesNull()
		{
			Game.Install();
			Assert.Null(new XMLSerializator<Save>(null, "missing.xml").Deserialize());
			// The file is written under persistentDataPath, where the serializer reads it; "many"
			// is no number, so reading fails and gives null instead of throwing.
			System.IO.File.WriteAllText(Application.persistentDataPath + "/save.xml", "<Save><Coins>many</Coins></Save>");
			Assert.Null(new XMLSerializator<Save>(null, "save.xml").Deserialize());
		}

		// 17. Counting value

		[Fact]
		public void CountingValueGoesFromToOverTimeAndStops()
		{
			Engine.Clear();
			Engine.Step(1f);
			Engine.Step(MathF.Ceiling(Time.time) - Time.time); // a whole-second clock, so eighth steps are exact
			var values = new List<long>();
			// Counting from 100 to 200 over 1 second, read every 0.375 seconds: 100 + 37.5 loses
			// its fraction to give 137, then comes 175, then 200 at 1.125 seconds, and the last
			// two frames add nothing once it has stopped.
			var counter = new MasterLeanTweenValue(value => values.Add(value), 100, 200, 1f);
			for (int frame = 0; frame < 5; frame++)
			{
				Engine.Step(0.375f);
				counter.Update();
			}
			Assert.Equal(new long[] { 137, 175, 200 }, values);
		}

		// 18. Toggle image

		[Fact]
		public void ToggleImageIsHiddenWhileTheToggleIsOn()
		{
			Engine.Clear();
			GameObject go = new GameObject("SoundToggle", typeof(Toggle), typeof(Image), typeof(ToggleSpriteChanger));
			Toggle toggle = go.GetComponent<Toggle>();
			Image image = go.GetComponent<Image>();
			Set(go.GetComponent<ToggleSpriteChanger>(), "toggle", toggle);
			Set(go.GetComponent<ToggleSpriteChanger>(), "swappingImage", image);
			// Turning the toggle on hides the image after a frame; turning it off shows the image
			// at once, with no frame stepped.
			toggle.isOn = true;
			Engine.Step(0.1f);
			Assert.False(image.enabled);
			toggle.isOn = false;
			Assert.True(image.enabled);
		}

		// 19. Utils

		[Fact]
		public void BuildParametersKeepEveryLockInForce()
		{
			Assert.False(Utils.IsUnlock);
			Assert.False(Utils.IsPro);
			Assert.Equal(("free", true, "android"), (Utils.Payment, Utils.HasBanner, Utils.Platform));
			Assert.Equal("com.studio.footballfight", Utils.Bundle);
		}

		[Theory]
		[InlineData(Utils.LogEvent, 0)]
		[InlineData(Utils.ImportantEvent, 2)]
		public void DebugMessagesShowOnlyUpToImportantEvents(int level, int shown)
		{
			// At LogEvent level nothing prints; at ImportantEvent both the message and the warning
			// print.
			Assert.Equal(shown, Log(() =>
			{
				Utils.PrintSimpleMessage("message", level);
				Utils.PrintWarningMessage("warning", level);
			}).Count);
		}

		[Theory]
		[InlineData(270f, -90f)]
		[InlineData(90f, 90f)]
		public void NormalEulerMapsAnglesToHalfTurns(float angle, float normal)
		{
			// Angles over 180 come back as their negative counterpart, so 270 gives -90, while 90
			// stays.
			Assert.Equal(normal, Utils.NormalEuler(angle));
		}

		[Fact]
		public void TouchScrollCallsTheScrollbarListeners()
		{
			Engine.Clear();
			Scrollbar scroll = new GameObject("Scroll", typeof(Scrollbar)).GetComponent<Scrollbar>();
			float got = -1;
			scroll.onValueChanged.AddListener(value => got = value);
			Utils.TouchScroll(scroll, 0.3f);
			Assert.Equal(0.3f, got);
		}

		// 20. CSV and localization

		[Theory]
		[InlineData("ru-RU", "Урон")]
		[InlineData("de-DE", "Damage")] // the table has no German column: English
		public void LocalizationGivesTheTextInTheMachineLanguage(string culture, string text)
		{
			CultureInfo saved = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			try
			{
				Assert.Equal(text, Localization.GetText("damage"));
			}
			finally
			{
				CultureInfo.CurrentUICulture = saved;
			}
		}

		[Fact]
		public void CsvExpandsEscapesWithoutStartingNewRowsOrCells()
		{
			CSVReader reader = new CSVReader("CsvSample");
			// Reads the CsvSample resource; escape sequences inside its cells must turn into a
			// real newline and tab, and the result must still be two rows of two cells.
			Assert.Equal(new[] { new[] { "a\nb", "c\td" }, new[] { "e", "f" } }, reader.data.Select(row => row.ToArray()));
		}

		// 21. Fade extensions

		[Fact]
		public void CanvasGroupFadesInAndOutAsCoroutines()
		{
			Engine.Clear();
			PopupPanel panel = new GameObject("Popup", typeof(RectTransform), typeof(CanvasGroup), typeof(PopupPanel)).GetComponent<PopupPanel>();
			CanvasGroup group = panel.GetComponent<CanvasGroup>();
			group.alpha = 0;
			panel.StartCoroutine(group.FadeInAsync());
			Engine.Step(0.1f);
			Assert.Equal(1f, group.alpha);
			panel.StartCoroutine(group.FadeOutAsync());
			Engine.Step(0.1f);
			Assert.Equal(0f, group.alpha);
		}

		// Helpers: what a scene file would hold.

		private static void Set(object target, string field, object value)
		{
			// Walks up the base types to the one that declares the field, since reflection does
			// not return private fields of a base class; a name found nowhere ends in a
			// NullReferenceException once the walk passes object.
			Type type = target.GetType();
			while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null) type = type.BaseType;
			type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		private static List<string> Log(Action action)
		{
			var log = new List<string>();
			// Records each line as its type and message, such as "Error: ...", and unsubscribes in
			// finally so a failing action leaves no listener behind.
			Application.LogCallback record = (message, stack, type) => log.Add(type + ": " + message);
			Application.logMessageReceived += record;
			try
			{
				action();
			}
			finally
			{
				Application.logMessageReceived -= record;
			}
			return log;
		}

		private static PopupPanel Panel(string openEffect, string closeEffect)
		{
			// Built inactive, as a closed panel, and with no CanvasGroup of its own.
			PopupPanel panel = new GameObject("Popup", typeof(RectTransform), typeof(PopupPanel)).GetComponent<PopupPanel>();
			Set(panel, "OpenEffectKey", openEffect);
			Set(panel, "CloseEffectKey", closeEffect);
			panel.gameObject.SetActive(false);
			return panel;
		}

		private static Sound NewSound(string name)
		{
			return new GameObject(name, typeof(Sound)).GetComponent<Sound>();
		}

		private static Transform Ui(string name, Transform parent)
		{
			Transform ui = new GameObject(name, typeof(RectTransform)).transform;
			ui.SetParent(parent, false);
			return ui;
		}

		private static DragNDropPlaceholder Slot(Transform canvas)
		{
			return Ui("Slot", canvas).gameObject.AddComponent<DragNDropPlaceholder>();
		}

		private static DragNDropObject Draggable(Transform parent)
		{
			return Ui("Item", parent).gameObject.AddComponent<DragNDropObject>();
		}

		/// <summary>
		/// What the event system calls as the pointer drags the item to a point over the slot and lets go.
		/// </summary>
		private static void Drop(DragNDropObject item, DragNDropPlaceholder slot, Vector3 point)
		{
			// The calls come in the event system's order: begin drag, move, drop on the slot, end
			// drag; the half-second run then lets any snap or return finish.
			item.OnBeginDrag(null);
			item.transform.position = point;
			slot.OnDrop(null);
			item.OnEndDrag(null);
			Game.Run(0.5f);
		}
	}
}
