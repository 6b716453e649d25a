// What each scene that the game opens holds, as its scene file would: objects, their serialized
// fields and the wiring of their buttons. Art is blank sprites named as the code looks them up,
// sounds are silent clips.
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code: Host runs the delegate registered for a scene when it loads. Set
/// takes a field name and a value and returns its target, so calls chain.
/// </summary>
static class Scenes
{
	public static void Register()
	{
		// Bootup holds only the flow manager and a 3-second opening movie that points back to it.
		Host.Scene("Bootup", delegate
		{
			BBootupFlowManager flow = ui<BBootupFlowManager>(null, "Flow");
			ui<BCNMoviePlayerCallback>(null, "OpeningMovie").Set("BFManager", flow).Length = 3f;
		});
		Host.Scene("StoryMovie", delegate
		{
			MediaPlayerCtrl movie = ui<MediaPlayerCtrl>(null, "StoryMovie");
			movie.Length = 6f;
			// Two subtitles, timed 1 to 2 and 3 to 4 within the 6-second movie.
			ui<BStoryMoviePlayer>(null, "Story").Set("MediaPlayerCtrl", movie).Set("TextField", ui<TextMeshProUGUI>(null, "Subtitle"))
				.Set("Subtitles", new[] { subtitle("Story/$line_1", 1f, 2f), subtitle("Story/$line_2", 3f, 4f) });
		});
		Host.Scene("Title", title);
	}

	static T ui<T>(Component _parent, string _name = null) where T : Component
	{
		// Every object gets a RectTransform; with no name it is named after T.
		GameObject go = new GameObject(_name ?? typeof(T).Name, typeof(RectTransform));
		if (_parent != null)
			go.transform.SetParent(_parent.transform, false);
		// If T is already on the new object, as for RectTransform or Transform, that component is
		// returned rather than a second one added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static Button button(Component _parent, string _name, UnityAction _onClick = null)
	{
		// A button is an Image object with a Button added; a listener is attached only when one is
		// given.
		Button b = ui<Image>(_parent, _name).gameObject.AddComponent<Button>();
		if (_onClick != null)
			b.onClick.AddListener(_onClick);
		return b;
	}

	static Button labelled(Component _parent, string _name, string _term)
	{
		Button b = button(_parent, _name);
		loc(b, "Label", _term);
		return b;
	}

	static Localize loc(Component _parent, string _name, string _term = "")
	{
		// A localized text is a TextMeshProUGUI with a Localize holding the term; the term is
		// empty unless given.
		return ui<TextMeshProUGUI>(_parent, _name).gameObject.AddComponent<Localize>().Set("mTerm", _term);
	}

	static AudioClip clip(string _name) => new AudioClip { name = _name };

	/// <summary>
	/// One blank sprite per shop item, named by its Id, with all groups flattened into one array in
	/// order.
	/// </summary>
	static Sprite[] art(IEnumerable<ShopItem[]> _items) => _items.SelectMany(i => i).Select(i => new Sprite { name = i.Id }).ToArray();

	static Subtitle subtitle(string _term, float _start, float _end)
	{
		Subtitle s = ScriptableObject.CreateInstance<Subtitle>();
		s.Term = _term;
		s.Start = _start;
		s.End = _end;
		return s;
	}

	static T overlay<T>(Component _parent, string _name, out RectTransform _box) where T : BBaseOverlay
	{
		// Each overlay gets its own Canvas, a Bg image and a Box; the box is handed back through
		// _box so the caller can put the overlay's contents in it.
		T o = ui<T>(_parent, _name);
		o.gameObject.AddComponent<Canvas>();
		_box = ui<RectTransform>(o, "Box");
		return o.Set("bg", ui<Image>(o, "Bg")).Set("container", _box);
	}

	static Slider bar(Component _parent, string _name)
	{
		Slider s = ui<Slider>(_parent, _name);
		ui<Image>(s, "Fill");
		// A bar is a Slider with a Fill image and a second Slider named Backing inside it.
		ui<Slider>(s, "Backing");
		return s;
	}

	// An enemy with its AI, bars, health canvas, shadow and skeleton.
	static BEnemyAgent enemy(Type _agent, Type _ai, Component _parent)
	{
		// The object is named after the agent type without its first letter and "Agent":
		// BBruteAgent gives Brute, BBigFlyerAgent gives BigFlyer.
		BEnemyAgent e = (BEnemyAgent)ui<Transform>(_parent, _agent.Name.Substring(1).Replace("Agent", "")).gameObject.AddComponent(_agent);
		e.gameObject.AddComponent(_ai);
		// Hud holds both bars and also serves as the health canvas.
		Transform hud = ui<Transform>(e, "Hud");
		e.Set("healthSlider", bar(hud, "Health")).Set("staminaSlider", bar(hud, "Stamina")).Set("healthCanvas", hud.gameObject)
			.Set("shadowObject", ui<tk2dSprite>(e, "Shadow").gameObject);
		SkeletonAnimation anim = ui<SkeletonAnimation>(e, "Skeleton");
		anim.gameObject.AddComponent<MeshRenderer>();
		anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		// The clip names include every one BAgent plays (Idle, BlockLoop, StunLoop, TelegraphLoop,
		// TakeHitNormal, TakeHitEnd), so looking a clip up by name finds it.
		foreach (string c in new[] { "Idle", "Attack", "Attack 1", "Attack 2", "TelegraphLoop", "TakeHitNormal", "TakeHitEnd", "BlockLoop", "StunLoop", "Dodge Start", "Dodge End" })
			anim.skeletonDataAsset.data.Animations.Add(new Spine.Animation(c, 0.5f));
		// Only the big flyer gets a shockwave spawn point.
		if (e is BBigFlyerAgent)
			e.Set("shockwaveSpawnPoint", ui<Transform>(e, "ShockwaveSpawn"));
		return e;
	}

	/// <summary>
	/// The effect is a blank sprite object passed through Host.Prefab, which hands back a
	/// GameObject.
	/// </summary>
	static GameObject fx(string _name) => Host.Prefab(ui<tk2dSprite>(null, _name).gameObject);

	static void title()
	{
		// Managers with no fields to set are only created, all on one object.
		new GameObject("Managers", typeof(BCoroutine), typeof(BDelayInvoker), typeof(BDifficultyManager), typeof(BSwipeManager));
		new GameObject("Camera", typeof(Camera), typeof(tk2dCamera), typeof(BCameraShake));
		BAudioManager audio = ui<BAudioManager>(null, "Audio");
		// Each of these clips is silent and named after the field it fills.
		foreach (string s in new[] { "buttonForwardSound", "buttonBigSound", "menuInSound", "menuOutSound" })
			audio.Set(s, clip(s));
		BHealthChangePopup popup = ui<BHealthChangePopup>(null, "HealthPopup");
		// Red for lost health, green for gained.
		popup.Set("text", popup.gameObject.AddComponent<TextMeshProUGUI>()).Set("healthDown", new Color(1f, 0f, 0f)).Set("healthUp", new Color(0f, 1f, 0f));
		ui<BEffectsPool>(null, "Effects").Set("normalHitEffect", fx("Hit")).Set("auraHitEffect", fx("AuraHit")).Set("flyerWindEffect", fx("Wind"))
			.Set("healthPopup", Host.Prefab(popup.gameObject));
		const string chars = "Prefabs/Characters/";
		// Both prefabs are made once, and the resource lambdas below return those same objects on
		// every load.
		GameObject tornado = fx("Tornado"), bliss = Host.Prefab(ui<BBlisstinaAnimator>(null, "Blisstina").gameObject);
		Host.Resource(chars + "Players/TornadoSuperMove", () => tornado);
		Host.Resource(chars + "Players/Blisstina", () => bliss);
		foreach (var kind in PlayerEquipsManager.FriendlyMonsters)
		{
			// Fighter and Sapper skins get their own behaviour types, and every other kind gets
			// the base one.
			Type t = kind.Key == FriendlyMonsterType.Fighter ? typeof(BFighterFriendlyMonster) : kind.Key == FriendlyMonsterType.Sapper ? typeof(BCoachFriendlyMonster) : typeof(BBaseFriendlyMonster);
			foreach (FMShopItem skin in kind.Value)
			{
				GameObject fm = Host.Prefab(new GameObject(skin.Id, t));
				// fm is declared inside the loop, so each lambda returns its own skin's prefab and
				// not the last one made.
				Host.Resource(chars + "FriendlyMonsters/" + skin.Id, () => fm);
			}
		}

		// The world map: the start, an empty room, the tutorial's brute, then one enemy of each other kind.
		Type[] kinds = { typeof(BBruteAgent), typeof(BBruteAI), typeof(BFlowerAgent), typeof(BFlowerAI), typeof(BFlyerAgent), typeof(BFlyerAI),
			typeof(BBigBruteAgent), typeof(BBigBruteAI), typeof(BBigFlowerAgent), typeof(BBigFlowerAI), typeof(BBigFlyerAgent), typeof(BBigFlyerAI) };
		BWorldMapDragger map = ui<BWorldMapDragger>(null, "Map");
		List<RoomNode> rooms = new List<RoomNode>();
		for (int i = 0; i < 8; i++)
		{
			RoomNode room = ui<RoomNode>(map, "Room" + i);
			// Room i sits 1920 units to the right of room i-1, so room 7 is at x 13440.
			room.transform.localPosition = new Vector3(1920f * i, 0f);
			Transform handle = ui<Transform>(room, "Handle");
			room.Set("handle", handle);
			if (i == 2)
				room.Enemies.Add(enemy(typeof(BBruteAgent), typeof(BTutorialAI), handle));
			else if (i > 2)
				room.Enemies.Add(enemy(kinds[2 * i - 4], kinds[2 * i - 3], handle));
			rooms.Add(room);
		}
		map.Set("rooms", rooms).Set("meetGirlVO", clip("meetGirlVO")).Set("meetBlissVO", clip("meetBlissVO"))
			.Set("enemyPrefabs", Enumerable.Range(0, 6).Select(k => enemy(kinds[2 * k], kinds[2 * k + 1], null)).Select(e => { Host.Prefab(e.gameObject); return e; }).ToList());
		ui<BPlayerNavParty>(null, "Party").Set("navigationMusic", clip("navigationMusic")).Set("battleMusic", clip("battleMusic"))
			.Set("girlPrefabs", PlayerManager.Girls.Select(g =>
			{
				// One agent prefab per girl, named after her enum value and holding a Sprite
				// child.
				BPlayerAgent agent = ui<BPlayerAgent>(null, g.ToString()).Set("girl", g);
				ui<tk2dSprite>(agent, "Sprite");
				Host.Prefab(agent.gameObject);
				return agent;
			}).ToArray());

		// The controls, language buttons, tutorial text and every overlay below hang under this
		// canvas.
		Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(BCanvasController)).transform;
		BPlayerInput input = ui<BPlayerInput>(canvas, "Controls");
		Button attack = button(input, "Attack"), block = button(input, "Block");
		input.Set("attackButton", attack).Set("blockButton", block).Set("superButton", button(input, "Super"))
			.Set("characterSwapButton", button(input, "Swap")).Set("staminaBar", ui<RectTransform>(input, "StaminaBar"));
		foreach (var (name, code, label) in new[] { ("English", "en", "English"), ("Spanish", "es", "Español") })
		{
			BLanguage lang = ui<BLanguage>(canvas, name).Set("LanguageCode", code).Set("HighlightTextColor", new Color(1f, 0.9f, 0f));
			BLanguageMenu menu = lang.gameObject.AddComponent<BLanguageMenu>();
			menu.OmnitureKey = "Language_" + code;
			ui<Text>(lang, "Label").text = label;
			lang.GetComponent<Button>().onClick.AddListener(lang.SetLanguage);
			// A click runs BLanguage's SetLanguage and then BLanguageMenu's, in the order the
			// listeners were added.
			lang.GetComponent<Button>().onClick.AddListener(menu.SetLanguage);
		}

		BTutorialManager tutorial = ui<BTutorialManager>(null, "Tutorial");
		// tutorialText is the TextMeshProUGUI under a localized text with an empty term; each glow
		// is a child of its button.
		tutorial.Set("swipeHand", ui<tk2dSprite>(tutorial, "SwipeHand")).Set("pressHand", ui<SpriteRenderer>(tutorial, "PressHand"))
			.Set("pointHand", ui<SpriteRenderer>(tutorial, "PointHand")).Set("tutorialTextBacking", ui<Image>(canvas, "TutorialBacking"))
			.Set("tutorialText", loc(canvas, "TutorialText").GetComponent<TextMeshProUGUI>())
			.Set("attackGlow", ui<Image>(attack, "Glow")).Set("blockGlow", ui<Image>(block, "Glow"))
			.Set("dialogue", new[] { 1, 2, 3 }.Select(i => (LocalizedString)("Tutorial/$dialogue_" + i)).ToArray());
		foreach (PPG g in PlayerManager.Girls)
			tutorial.Set(g.ToString().ToLower() + "UghVO", clip(g + "Ugh"));
		foreach (var (field, term) in new[] { ("attack", "attack"), ("attackTakesStamina", "attack_stamina"), ("block", "block"), ("blockTakesStamina", "block_stamina"),
			("characterSelect", "character_select"), ("stun", "stun"), ("chargeAttack", "charge_attack"), ("keepHolding", "keep_holding"),
			("counterattack", "counterattack"), ("perfectBlock", "perfect_block") })
			tutorial.Set(field, (LocalizedString)("Tutorial/$" + term));

		RectTransform box;
		BGirlSelectOverlay select = overlay<BGirlSelectOverlay>(canvas, "GirlSelect", out box);
		foreach (PPG g in PlayerManager.Girls)
		{
			string n = g.ToString();
			// Each girl's button calls the overlay's method named OnSelect plus her name;
			// CreateDelegate throws if no such method exists.
			Button b = button(box, n, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), select, "OnSelect" + n));
			// Three fields per girl, named from her lowercased name: her button, its image and her
			// selected clip.
			select.Set(n.ToLower(), b).Set(n.ToLower() + "Image", b.image).Set(n.ToLower() + "SelectedVO", clip(n + "Selected"));
		}
		BOverlayParallax parallax = ui<BOverlayParallax>(select, "Parallax");
		ui<Image>(parallax, "Far");
		ui<Image>(parallax, "Near");
		select.Set("header", loc(box, "Header")).Set("closeButton", button(box, "Close", () => select.Close(true)).gameObject)
			.Set("characterFirst", (LocalizedString)"GirlSelect/$choose_first").Set("characterChoice", (LocalizedString)"GirlSelect/$choose_next");
		BGenericConfirmOverlay ask = overlay<BGenericConfirmOverlay>(canvas, "Confirm", out box);
		Button watch = button(box, "Watch"), cancel = labelled(box, "Cancel", "ConfirmOverlay/$cancel");
		ask.Set("header", loc(box, "Header")).Set("description", loc(box, "Description")).Set("confirmButton", watch)
			.Set("confirmText", ui<TextMeshProUGUI>(watch, "Label")).Set("cancelButton", cancel);
		BNoInternetOverlay offline = overlay<BNoInternetOverlay>(canvas, "NoInternet", out box);
		loc(box, "Header", "NoInternetOverlay/$header");
		loc(box, "Description", "NoInternetOverlay/$description");
		// The texts here carry fixed terms, so only the close button is set as a field.
		offline.Set("closeButton", labelled(box, "Ok", "NoInternetOverlay/$close"));
		BResultsOverlay results = overlay<BResultsOverlay>(canvas, "Results", out box);
		loc(box, "Header", "ResultsOverlay/$header");
		loc(box, "ProgressLabel", "ResultsOverlay/$progress");
		results.Set("progress", ui<TextMeshProUGUI>(box, "Progress")).Set("continueButton", labelled(box, "Continue", "ResultsOverlay/$continue"));
		BDialogOverlay dialog = overlay<BDialogOverlay>(canvas, "Dialog", out box);
		dialog.Set("speakerName", loc(box, "Speaker")).Set("line", loc(box, "Line")).Set("nextButton", button(box, "Next"));
		// The input is passed on so the upgrade screen and the button that opens it can be wired
		// to it.
		upgradeScreen(canvas, input);
	}

	// The upgrade screen is a prefab, its buttons wired as the prefab file holds them, that the
	// upgrade button makes anew each time.
	static void upgradeScreen(Transform _canvas, BPlayerInput _input)
	{
		BUpgradeOverlay screen = ui<BUpgradeOverlay>(null, "UpgradeScreen");
		// The Canvas goes onto the object Host.Prefab hands back.
		Host.Prefab(screen.gameObject).AddComponent<Canvas>();
		_input.Set("upgradeScreen", screen);
		button(_canvas, "Upgrades", _input.OpenUpgradeScreen);
		button(screen, "Close").onClick.Listen(screen.Close);
		string[] tabs = { "Heroes", "Monsters", "Supers" };
		for (int i = 0; i < tabs.Length; i++)
			button(screen, tabs[i]).onClick.Listen(screen.SelectTab, i + 1);
		BUpgradeScrollRect scroller = ui<BUpgradeScrollRect>(screen, "Scroller");
		RectTransform content = ui<RectTransform>(scroller, "Content");
		scroller.Set("content", content);
		RectTransform section = ui<RectTransform>(content, "Section");
		// One voice data asset, holding one clip per girl, is shared by every ability upgrade and
		// the aura upgrade.
		GirlUpgradeVOData vo = ScriptableObject.CreateInstance<GirlUpgradeVOData>();
		foreach (PPG g in PlayerManager.Girls)
			vo.Set(g.ToString().ToLower() + "Clips", new[] { clip(g + "Upgrade") });

		Button left = button(screen, "Left"), right = button(screen, "Right");
		BCharacterSelect switcher = ui<BCharacterSelect>(screen, "Switcher");
		// The switcher gets the scroller, both nav buttons, the section to refresh, one art image
		// per girl and one image each for the monster and the super.
		switcher.Set("scroller", scroller).Set("navButtons", new[] { left, right }).Set("updateSection", section.gameObject)
			.Set("nameTag", loc(switcher, "Name").GetComponent<TextMeshProUGUI>()).Set("ppgImages", PlayerManager.Girls.Select(g => ui<Image>(switcher, g + "Art")).ToArray())
			.Set("fmImages", new[] { ui<Image>(switcher, "MonsterArt") }).Set("saImage", ui<Image>(switcher, "SuperArt"));
		left.onClick.Listen(switcher.MoveLeft);
		right.onClick.Listen(switcher.MoveRight);

		string[] abilities = { "Combo", "Charge", "Counter" };
		for (int i = 0; i < abilities.Length; i++)
		{
			Button b = button(section, abilities[i]);
			// Button i gets ability value i: Combo is BiggerCombo (0), Charge is ChargeAttack (1),
			// Counter is Counter (2).
			BAbilityUpgrade u = b.gameObject.AddComponent<BAbilityUpgrade>().Set("ability", (AbiltyType)i).Set("girlVOData", vo);
			foreach (var (field, term) in new[] { ("LongerCombo", "longer_combo"), ("ChargeAttack", "charge_attack"), ("Counterattack", "counterattack") })
				u.Set("header" + field, (LocalizedString)("Upgrade/$header_" + term)).Set("description" + field, (LocalizedString)("Upgrade/$description_" + term));
			b.onClick.Listen(u.UnlockAbility);
		}
		BAuraUpgrade auras = ui<BAuraUpgrade>(section, "Auras");
		// There are ten aura buttons, as many as AcquiredStats.AuraCount, each with an Icon child;
		// auraSprites holds one blank sprite per aura item.
		auras.Set("scroller", scroller).Set("equippedPfx", ui<RectTransform>(section, "AuraEquipped").gameObject).Set("auraSprites", art(PlayerEquipsManager.Auras.Values))
			.Set("selectable", Enumerable.Range(0, 10).Select(i =>
			{
				Button b = button(auras, "Aura");
				ui<Image>(b, "Icon");
				return b;
			}).ToArray())
			.Set("cost", ui<TextMeshProUGUI>(auras, "Cost")).Set("girlVOData", vo).Set("requiresChargeAttack", (LocalizedString)"Upgrade/$requires_charge_attack");

		BFriendlyMonsterPurchase monsters = ui<BFriendlyMonsterPurchase>(screen, "Monsters");
		// Only one Monster button is built, with an Icon child.
		ui<Image>(button(monsters, "Monster"), "Icon");
		monsters.Set("fmSprites", art(PlayerEquipsManager.FriendlyMonsters.Values)).Set("equippedPfx", ui<RectTransform>(screen, "MonsterEquipped").gameObject)
			.Set("costText", ui<TextMeshProUGUI>(screen, "MonsterCost"));

		BUpgradeConfirm buy = ui<BUpgradeConfirm>(screen, "BuyDialog");
		Button confirm = button(buy, "Buy");
		TextMeshProUGUI price = ui<TextMeshProUGUI>(buy, "Price");
		// The currency sprites are named Gold, Gem and Shard, in that order.
		buy.Set("itemName", loc(buy, "Item")).Set("description", loc(buy, "Description")).Set("image", ui<Image>(buy, "Art")).Set("price", price)
			.Set("currencyImage", ui<Image>(price, "Currency")).Set("currencySprites", new[] { "Gold", "Gem", "Shard" }.Select(n => new Sprite { name = n }).ToArray())
			.Set("message", loc(buy, "Message")).Set("confirm", confirm).Set("confirmLabel", loc(confirm, "Label")).Set("close", button(buy, "Back"));
	}
}
