/*
 * Base class for every test class here. The constructor resets Host, points the persistent data
 * path at a new temporary folder, reports network access, marks AdMob ready, seeds Random with 1
 * and loads the save, which with no file starts a new game. Dispose resets Host again and deletes
 * the folder. The helpers build scenes the way scene files hold them: builders passed to Load run
 * inside a registered scene, so objects wake together. Scene assembles the whole game scene and
 * keeps its buttons and labels in fields that subclasses click and read. BattleManagers and Enemy
 * supply the battle pieces that CombatTests also uses.
 */
using System;
using System.IO;
using System.Linq;
using I2.Loc;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, a fresh save folder and a new game.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the GUID gives every test its own save folder.
	/// </summary>
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// Host is reset before the save path is set, and Load comes last so it reads the new,
		// empty folder.
		Host.Reset();
		Host.PersistentDataPath = saveFolder;
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AdMob.isReady = true;
		// The fixed seed makes random choices repeat from run to run; tests that need their own
		// sequence reseed.
		UnityEngine.Random.InitState(1);
		SaveLoadManager.Load();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}

	/// <summary>
	/// The object is named after the type unless a name is given, and GameObject.Find in the tests
	/// looks up that name.
	/// </summary>
	protected static T Add<T>(string _name = null) where T : Component
	{
		return new GameObject(_name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>
	/// Builds a scene as a scene file holds it: the objects wake once all of them are there.
	/// </summary>
	protected static void Load(Action _build)
	{
		Host.Scene("Test", _build);
		Host.LoadScene("Test");
	}

	/// <summary>
	/// The object is created with T already on it, so GetComponent returns that component.
	/// </summary>
	protected static T Child<T>(Component _parent, string _name = "c") where T : Component
	{
		GameObject go = new GameObject(_name, typeof(T));
		go.transform.SetParent(_parent.transform);
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Scene's builder fills these fields and subclasses read them after it returns. Each Scene
	/// call overwrites them.
	/// </summary>
	protected BBruteAgent enemy;
	protected RoomNode[] rooms = new RoomNode[3];
	protected Button askYes, superButton, attack, block, swap, next;
	protected Button[] picks;
	protected BResultsOverlay results;
	protected Localize speaker, said, tutorialText, selectHeader;

	/// <summary>
	/// Every part gets a RectTransform and an Image. If T is one of those, the existing component
	/// is returned instead of a second one being added. With _field set, the part is also assigned
	/// to that field of _owner.
	/// </summary>
	protected static T part<T>(Component _owner, string _field = null) where T : Component
	{
		GameObject go = new GameObject(_field ?? "part", typeof(RectTransform), typeof(Image));
		go.transform.SetParent(_owner.transform);
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		if (_field != null)
			_owner.Set(_field, c);
		return c;
	}

	/// <summary>
	/// The buttons are created in the order of _buttons, and Scene relies on that order when it
	/// indexes GetComponentsInChildren.
	/// </summary>
	static T ui<T>(params string[] _buttons) where T : MonoBehaviour
	{
		T o = new GameObject(typeof(T).Name, typeof(Canvas)).AddComponent<T>();
		foreach (string b in _buttons)
			part<Button>(o, b);
		return o;
	}

	/// <summary>
	/// Adds the bg image and container parts that every overlay here is given.
	/// </summary>
	static T overlay<T>(params string[] _buttons) where T : BBaseOverlay
	{
		T o = ui<T>(_buttons);
		part<Image>(o, "bg");
		part<RectTransform>(o, "container");
		return o;
	}

	/// <summary>
	/// The first girl listed becomes the active one, so at least one must be passed.
	/// </summary>
	protected static void Girls(params PPG[] _girls)
	{
		foreach (PPG g in _girls)
			PlayerManager.UnlockGirl(g);
		PlayerManager.SetActiveGirl(_girls[0]);
	}

	// The game scene; _enemyRoom -1 leaves the rooms empty; _tutorial plays the tutorial.
	protected void Scene(int _enemyRoom, bool _tutorial = false)
	{
		BTutorialManager.InTutorial = _tutorial;
		Load(delegate
		{
			BattleManagers();
			Add<tk2dCamera>();
			Add<BSwipeManager>();
			BWorldMapDragger map = ui<BWorldMapDragger>();
			// Rooms sit 1000 units apart on x, and each room's handle is its own transform.
			for (int i = 0; i < rooms.Length; i++)
			{
				rooms[i] = part<RoomNode>(map);
				rooms[i].transform.position = new Vector3(1000 * i, 0);
				rooms[i].Set("handle", rooms[i].transform);
			}
			map.Set("rooms", rooms.ToList());
			// An _enemyRoom of -1 skips the enemy. The tutorial pairs the brute with BTutorialAI
			// instead of BBruteAI. The enemy is both parented to the chosen room and listed in its
			// Enemies.
			if (_enemyRoom >= 0)
			{
				enemy = _tutorial ? Enemy<BBruteAgent, BTutorialAI>() : Enemy<BBruteAgent, BBruteAI>();
				enemy.transform.SetParent(rooms[_enemyRoom].transform);
				rooms[_enemyRoom].Enemies.Add(enemy);
			}
			// One prefab per girl, each a BPlayerAgent set to that girl, in the order Blossom,
			// Bubbles, Buttercup.
			new GameObject("Party").AddComponent<BPlayerNavParty>().Set("girlPrefabs", new[] { PPG.Blossom, PPG.Bubbles, PPG.Buttercup }
				.Select(g => Host.Prefab(new GameObject(g.ToString())).AddComponent<BPlayerAgent>().Set("girl", g)).ToArray());
			BPlayerInput input = ui<BPlayerInput>("attackButton", "blockButton", "superButton", "characterSwapButton");
			// The indices follow the names given to ui: attack, block, super, swap.
			Button[] b = input.GetComponentsInChildren<Button>();
			attack = b[0];
			block = b[1];
			superButton = b[2];
			swap = b[3];
			part<RectTransform>(input, "staminaBar");
			BGenericConfirmOverlay ask = overlay<BGenericConfirmOverlay>("confirmButton", "cancelButton");
			// The first button in the hierarchy is confirmButton.
			askYes = ask.GetComponentInChildren<Button>();
			part<Localize>(ask, "header");
			part<Localize>(ask, "description");
			part<TextMeshProUGUI>(ask, "confirmText");
			overlay<BNoInternetOverlay>("closeButton");
			results = overlay<BResultsOverlay>("continueButton");
			part<TextMeshProUGUI>(results, "progress");
			BGirlSelectOverlay select = overlay<BGirlSelectOverlay>("blossom", "bubbles", "buttercup");
			picks = select.GetComponentsInChildren<Button>();
			// Each pick's image goes to the field named after its button, such as bubblesImage.
			// Only Bubbles' button gets a click listener.
			foreach (Button p in picks)
				select.Set(p.name + "Image", p.image);
			picks[1].onClick.AddListener(select.OnSelectBubbles);
			selectHeader = part<Localize>(select, "header");
			// "First" and "Next" are the terms the tests compare selectHeader against.
			select.Set("characterFirst", (LocalizedString)"First").Set("characterChoice", (LocalizedString)"Next");
			select.Set("closeButton", part<Image>(select).gameObject);
			part<BOverlayParallax>(select);
			BDialogOverlay dialog = overlay<BDialogOverlay>("nextButton");
			next = dialog.GetComponentInChildren<Button>();
			speaker = part<Localize>(dialog, "speakerName");
			said = part<Localize>(dialog, "line");
			// The tutorial parts are built inside the same load, so they wake with the rest of the
			// scene.
			tutorial();
		});
		// Two frames run before control returns to the test.
		Host.Frames(2);
	}

	// The tutorial's hands, text and glows, and the terms of the lessons the tests run.
	void tutorial()
	{
		BTutorialManager t = Add<BTutorialManager>();
		part<tk2dSprite>(t, "swipeHand");
		part<SpriteRenderer>(t, "pressHand");
		part<SpriteRenderer>(t, "pointHand");
		tutorialText = part<TextMeshProUGUI>(t, "tutorialText").gameObject.AddComponent<Localize>();
		foreach (string f in new[] { "tutorialTextBacking", "attackGlow", "blockGlow" })
			part<Image>(t, f);
		// Each entry is either field or field:term. Without a term the field name is used, so
		// attack maps to Tutorial/$attack and perfectBlock maps to Tutorial/$perfect_block.
		foreach (string f in new[] { "attack", "attackTakesStamina:attack_stamina", "block", "blockTakesStamina:block_stamina", "perfectBlock:perfect_block", "characterSelect:character_select", "stun", "chargeAttack:charge_attack", "keepHolding:keep_holding" })
			t.Set(f.Split(':')[0], (LocalizedString)("Tutorial/$" + f.Split(':').Last()));
		// Three dialogue terms, Tutorial/$dialogue_1 to Tutorial/$dialogue_3.
		t.Set("dialogue", Enumerable.Range(1, 3).Select(i => (LocalizedString)("Tutorial/$dialogue_" + i)).ToArray());
	}

	protected static void Swipe()
	{
		// The pointer moves from x 1500 to x 500 at the same height, with one frame between down
		// and up, then 0.8 s pass.
		Host.PointerDown(new Vector2(1500, 500));
		Host.Frame();
		Host.PointerUp(new Vector2(500, 500));
		Host.Run(0.8f);
	}

	// Taps through a dialogue's lines and waits for it to close.
	protected void TapThrough(int _lines)
	{
		// Each click gets its own frame, so no two taps fall in one update.
		for (int i = 0; i < _lines; i++)
		{
			Host.Click(next.gameObject);
			Host.Frame();
		}
		Host.Run(0.4f);
	}

	protected static GameState State => BattleManager.CurrentGameState;

	protected static void Battle()
	{
		// 1.1 s pass after StartBattle before the test acts.
		BattleManager.StartBattle();
		Host.Run(1.1f);
	}

	private static Slider bar(Component _parent)
	{
		// A slider with a plain child and a nested slider child, which is the shape each enemy bar
		// is given.
		Slider s = Child<Slider>(_parent);
		Child<Transform>(s);
		Child<Slider>(s);
		return s;
	}

	private static GameObject fx(string _name)
	{
		// Each effect prefab carries a tk2dSprite.
		return Host.Prefab(new GameObject(_name, typeof(tk2dSprite)));
	}

	/// <summary>
	/// The battle's managers, and its effects and health popup in their pools.
	/// </summary>
	protected static void BattleManagers()
	{
		// Each manager sits on its own object, named after its type.
		foreach (Type t in new[] { typeof(BDifficultyManager), typeof(BCameraShake), typeof(BAudioManager), typeof(BCoroutine), typeof(BDelayInvoker) })
			new GameObject(t.Name, t);
		BHealthChangePopup popup = Add<BHealthChangePopup>();
		// The popup is built in the scene and then registered as the prefab that BEffectsPool is
		// given.
		popup.Set("text", popup.gameObject.AddComponent<TextMeshProUGUI>());
		Add<BEffectsPool>().Set("normalHitEffect", fx("hit")).Set("auraHitEffect", fx("aura")).Set("flyerWindEffect", fx("wind"))
			.Set("healthPopup", Host.Prefab(popup.gameObject));
	}

	/// <summary>
	/// An enemy with its AI, bars, health canvas, shadow and skeleton, as its prefab holds them.
	/// </summary>
	protected static T Enemy<T, TAI>() where T : BEnemyAgent where TAI : Component
	{
		// The agent and its AI are created with the object, so they exist together.
		T enemy = new GameObject(typeof(T).Name, typeof(T), typeof(TAI)).GetComponent<T>();
		enemy.Set("healthSlider", bar(enemy)).Set("staminaSlider", bar(enemy)).Set("healthCanvas", Child<Transform>(enemy, "canvas").gameObject)
			.Set("shadowObject", Child<tk2dSprite>(enemy, "shadow").gameObject);
		SkeletonAnimation anim = Child<SkeletonAnimation>(enemy);
		anim.gameObject.AddComponent<MeshRenderer>();
		anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		// Nine named clips of 0.5 s each, so looking up any of these names finds a clip.
		foreach (string clip in new[] { "Idle", "Attack", "Attack 1", "Attack 2", "TelegraphLoop", "TakeHitNormal", "TakeHitEnd", "BlockLoop", "StunLoop" })
			anim.skeletonDataAsset.data.Animations.Add(new Spine.Animation(clip, 0.5f));
		return enemy;
	}
}
