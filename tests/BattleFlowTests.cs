using System;
using System.Linq;
using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleFlowTests : GameTest
{
	BBruteAgent enemy;
	RoomNode[] rooms = new RoomNode[2];
	Button confirm, superButton;
	Button[] picks;
	BResultsOverlay results;

	static T part<T>(Component _owner, string _field = null) where T : Component
	{
		GameObject go = new GameObject(_field ?? "part", typeof(RectTransform), typeof(Image));
		go.transform.SetParent(_owner.transform);
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		if (_field != null)
			_owner.Set(_field, c);
		return c;
	}

	static T ui<T>(params string[] _buttons) where T : MonoBehaviour
	{
		T o = new GameObject(typeof(T).Name, typeof(Canvas)).AddComponent<T>();
		foreach (string b in _buttons)
			part<Button>(o, b);
		return o;
	}

	static T overlay<T>(params string[] _buttons) where T : BBaseOverlay
	{
		T o = ui<T>(_buttons);
		part<Image>(o, "bg");
		part<RectTransform>(o, "container");
		return o;
	}

	static void girls(params PPG[] _girls)
	{
		foreach (PPG g in _girls)
			PlayerManager.UnlockGirl(g);
		PlayerManager.SetActiveGirl(_girls[0]);
	}

	// The game scene as it holds these classes; _enemyRoom -1 leaves both rooms empty.
	void scene(int _enemyRoom)
	{
		BTutorialManager.InTutorial = false;
		Load(delegate
		{
			BattleManagers();
			Add<tk2dCamera>();
			Add<BSwipeManager>();
			BWorldMapDragger map = ui<BWorldMapDragger>();
			for (int i = 0; i < 2; i++)
			{
				rooms[i] = part<RoomNode>(map);
				rooms[i].transform.position = new Vector3(1000 * i, 0);
				rooms[i].Set("handle", rooms[i].transform);
			}
			map.Set("rooms", rooms.ToList());
			if (_enemyRoom >= 0)
			{
				enemy = Enemy<BBruteAgent, BBruteAI>();
				enemy.transform.SetParent(rooms[_enemyRoom].transform);
				rooms[_enemyRoom].Enemies.Add(enemy);
			}
			new GameObject("Party").AddComponent<BPlayerNavParty>().Set("girlPrefabs", new[] { PPG.Blossom, PPG.Bubbles, PPG.Buttercup }
				.Select(g => Host.Prefab(new GameObject(g.ToString())).AddComponent<BPlayerAgent>().Set("girl", g)).ToArray());
			BPlayerInput input = ui<BPlayerInput>("attackButton", "blockButton", "superButton", "characterSwapButton");
			superButton = input.GetComponentsInChildren<Button>()[2];
			part<RectTransform>(input, "staminaBar");
			BGenericConfirmOverlay ask = overlay<BGenericConfirmOverlay>("confirmButton", "cancelButton");
			confirm = ask.GetComponentInChildren<Button>();
			part<Localize>(ask, "header");
			part<Localize>(ask, "description");
			part<TextMeshProUGUI>(ask, "confirmText");
			overlay<BNoInternetOverlay>("closeButton");
			results = overlay<BResultsOverlay>("continueButton");
			part<TextMeshProUGUI>(results, "progress");
			BGirlSelectOverlay select = overlay<BGirlSelectOverlay>("blossom", "bubbles", "buttercup");
			picks = select.GetComponentsInChildren<Button>();
			foreach (Button b in picks)
				select.Set(b.name + "Image", b.image);
			picks[1].onClick.AddListener(select.OnSelectBubbles);
			part<Localize>(select, "header");
			select.Set("characterChoice", (LocalizedString)"Pick").Set("characterFirst", (LocalizedString)"Next");
			select.Set("closeButton", part<Image>(select).gameObject);
			part<BOverlayParallax>(select);
		});
		Host.Frames(2);
	}

	static void swipe()
	{
		Host.PointerDown(new Vector2(1500, 500));
		Host.Frame();
		Host.PointerUp(new Vector2(500, 500));
		Host.Run(0.8f);
	}

	static GameState state => BattleManager.CurrentGameState;

	void battle()
	{
		BattleManager.StartBattle();
		Host.Run(1.1f);
	}

	[Fact]
	public void ASwipeIntoAnEnemysRoomStartsTheBattleAndItsDefeatEndsInNavigation()
	{
		girls(PPG.Blossom);
		scene(1);
		Assert.False(enemy.gameObject.activeSelf);
		swipe();
		Assert.Equal(GameState.PreBattle, state);
		Assert.Same(enemy, BattleManager.EnemyPartyLead);
		Host.Run(1.1f);
		Assert.Equal(GameState.Battle, state);
		BattleManager.AttackOpponent(new AttackPacket(BattleManager.PlayerPartyLead, -1f, 999f, false));
		Host.Frame();
		Assert.Equal(GameState.PostBattle, state);
		Assert.Empty(rooms[1].Enemies);
		Assert.Equal(1.05f, BDifficultyManager.Instance.HealthModifier);
		Assert.Null(GameObject.Find("canvas"));
		Host.Run(2.1f);
		Assert.Equal(GameState.Navigation, state);
		Assert.True(enemy == null);
	}

	[Fact]
	public void TheLeadsDefeatBringsInTheGirlLeftStanding()
	{
		girls(PPG.Blossom, PPG.Bubbles);
		scene(0);
		battle();
		BPlayerAgent fallen = BattleManager.PlayerPartyLead;
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Assert.Equal(GameState.Limbo, state);
		Host.Run(4.2f);
		Assert.True(fallen == null);
		Assert.Equal(PPG.Bubbles, BattleManager.PlayerPartyLead.Girl);
		Assert.Equal(GameState.Battle, state);
	}

	[Fact]
	public void WithTwoGirlsStandingTheOnePickedComesIn()
	{
		girls(PPG.Blossom, PPG.Bubbles, PPG.Buttercup);
		scene(0);
		battle();
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(1.6f);
		Assert.True(picks[1].IsInteractable());
		Host.Click(picks[1].gameObject);
		Host.Run(3f);
		Assert.Equal(PPG.Bubbles, BattleManager.PlayerPartyLead.Girl);
		Assert.Equal(GameState.Battle, state);
	}

	[Fact]
	public void AllDownAtTheCountdownsEndOffersTheReviveAdAndOfflineTheResults()
	{
		girls(PPG.Blossom);
		scene(0);
		battle();
		BattleManager.RoundsSinceLastReviveOpportunity = 1;
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(1.6f);
		int ads = AdMob.AdsShown;
		Host.Click(confirm.gameObject);
		Host.Run(1.5f);
		Assert.Equal(ads + 1, AdMob.AdsShown);
		Assert.Equal(GameState.PreBattle, state);
		Assert.InRange(BattleManager.RoundsSinceLastReviveOpportunity, 2, 3);

		Host.Run(1f);
		Host.InternetReachability = NetworkReachability.NotReachable;
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(2f);
		Assert.Equal(GameState.GameOver, state);
		Assert.True(results.gameObject.activeSelf);
	}

	[Fact]
	public void TheChargedTornadoHitsFor100AndRecharges()
	{
		girls(PPG.Blossom, PPG.Bubbles, PPG.Buttercup);
		Host.Resource("Prefabs/Characters/Players/TornadoSuperMove", () => Host.Prefab(new GameObject("Tornado")));
		scene(0);
		battle();
		BPlayerAgent lead = BattleManager.PlayerPartyLead;
		Host.Click(superButton.gameObject);
		Assert.Equal(GameState.SuperAttack, state);
		Assert.False(lead.gameObject.activeSelf || enemy.GetComponent<BBruteAI>().enabled);
		Assert.False(PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio).IsCharged);
		while (!BattleManager.InBattle)
			Host.Frame();
		Assert.Equal(100f, ((AttackPacket)typeof(BAgent).GetField("takeDamagePacket", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy)).Damage);
		Host.Frame();
		Assert.True(lead.gameObject.activeSelf);
	}

	[Fact]
	public void TheFirstPickUnlocksThatGirlAndHealsAll()
	{
		PlayerManager.BlossomHealth = 1;
		scene(-1);
		Host.Click(picks[1].gameObject);
		Assert.True(PlayerManager.IsGirlUnlocked(PPG.Bubbles));
		Assert.Equal(PlayerManager.GetMaxHealth(PPG.Blossom), PlayerManager.BlossomHealth);
		Host.Run(2f);
		Assert.False(picks[1].gameObject.activeInHierarchy);
		Assert.Equal(PPG.Bubbles, UnityEngine.Object.FindObjectOfType<BPlayerAgent>().Girl);
		Assert.Equal(GameState.Navigation, state);
	}

	[Fact]
	public void ARoomAt120BringsTheNextGirlOfTheCycleAndTheVolcano()
	{
		girls(PPG.Blossom);
		PlayerManager.Instance.Progress = 119;
		scene(-1);
		swipe();
		Assert.Equal(120u, PlayerManager.Instance.Progress);
		Assert.Equal(EnvironmentManager.EnvironmentType.Volcano, EnvironmentManager.CurrentEnvironment);
		Assert.Equal(240u, PlayerManager.Instance.Objectives.NextNarrativeObjectivePercent);
	}
}
