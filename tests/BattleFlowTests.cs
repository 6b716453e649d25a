/*
 * Plays whole battle flows through the host's frame loop and checks what each one leaves behind.
 * Each test picks the girls and the scene through GameTest's helpers, then sets off a swipe, a
 * click or a death. It advances game time with Host.Run or single Host.Frame calls and then
 * asserts on the game state, on BattleManager and PlayerManager, and on which objects are active
 * or destroyed. The steps in each test must keep their order, since every timed run has to cover
 * the phase that the next assertion expects.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleFlowTests : GameTest
{
	[Fact]
	public void ASwipeIntoAnEnemysRoomStartsTheBattleAndItsDefeatEndsInNavigation()
	{
		Girls(PPG.Blossom);
		Scene(1);
		// The room's enemy stays inactive until the swipe enters its room.
		Assert.False(enemy.gameObject.activeSelf);
		Swipe();
		Assert.Equal(GameState.PreBattle, State);
		Assert.Same(enemy, BattleManager.EnemyPartyLead);
		Host.Run(1.1f);
		Assert.Equal(GameState.Battle, State);
		BattleManager.AttackOpponent(new AttackPacket(BattleManager.PlayerPartyLead, -1f, 999f, false));
		Host.Frame();
		Assert.Equal(GameState.PostBattle, State);
		Assert.Empty(rooms[1].Enemies);
		// These checks run before the 2.1 seconds below, while the state is still PostBattle, so
		// the room must already be emptied and the canvas already gone.
		Assert.Equal(1.05f, BDifficultyManager.Instance.HealthModifier);
		Assert.Null(GameObject.Find("canvas"));
		Host.Run(2.1f);
		Assert.Equal(GameState.Navigation, State);
		// Compared with == rather than Assert.Null, because the engine's equality counts a
		// destroyed object as null while the C# reference itself stays set.
		Assert.True(enemy == null);
	}

	[Fact]
	public void TheLeadsDefeatBringsInTheGirlLeftStanding()
	{
		Girls(PPG.Blossom, PPG.Bubbles);
		Scene(0);
		Battle();
		BPlayerAgent fallen = BattleManager.PlayerPartyLead;
		PlayerManager.BlossomHealth = 0;
		// With her health at 0, the death handler is called directly, and with Bubbles still
		// standing the game must wait in Limbo before she comes in.
		BattleManager.OnCurrentPlayerLeadDied();
		Assert.Equal(GameState.Limbo, State);
		Host.Run(4.2f);
		// This is the same destroyed-equals-null check as above, here for the fallen girl's agent.
		Assert.True(fallen == null);
		Assert.Equal(PPG.Bubbles, BattleManager.PlayerPartyLead.Girl);
		Assert.Equal(GameState.Battle, State);
	}

	[Fact]
	public void WithTwoGirlsStandingTheOnePickedComesIn()
	{
		Girls(PPG.Blossom, PPG.Bubbles, PPG.Buttercup);
		Scene(0);
		Battle();
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(1.6f);
		// After 1.6 seconds the pick buttons must accept a click; picks[1] is the button that
		// brings in Bubbles, as the assertion below shows.
		Assert.True(picks[1].IsInteractable());
		Host.Click(picks[1].gameObject);
		Host.Run(3f);
		Assert.Equal(PPG.Bubbles, BattleManager.PlayerPartyLead.Girl);
		Assert.Equal(GameState.Battle, State);
	}

	[Fact]
	public void AllDownAtTheCountdownsEndOffersTheReviveAdAndOfflineTheResults()
	{
		Girls(PPG.Blossom);
		Scene(0);
		Battle();
		BattleManager.RoundsSinceLastReviveOpportunity = 1;
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(1.6f);
		// The ad count is read just before the click, so that exactly one ad shown for the revive
		// can be counted.
		int ads = AdMob.AdsShown;
		Host.Click(askYes.gameObject);
		Host.Run(1.5f);
		Assert.Equal(ads + 1, AdMob.AdsShown);
		Assert.Equal(GameState.PreBattle, State);
		// The counter set to 1 above must have risen to 2 or 3 by the time the revived girl is
		// back in pre-battle.
		Assert.InRange(BattleManager.RoundsSinceLastReviveOpportunity, 2, 3);

		Host.Run(1f);
		// Offline, the second death must lead to the results screen within 2 seconds.
		Host.InternetReachability = NetworkReachability.NotReachable;
		PlayerManager.BlossomHealth = 0;
		BattleManager.OnCurrentPlayerLeadDied();
		Host.Run(2f);
		Assert.Equal(GameState.GameOver, State);
		Assert.True(results.gameObject.activeSelf);
	}

	[Fact]
	public void TheChargedTornadoHitsFor100AndRechargesAndAnEnemyThatLivesFightsOn()
	{
		Girls(PPG.Blossom, PPG.Bubbles, PPG.Buttercup);
		Host.Resource("Prefabs/Characters/Players/TornadoSuperMove", () => Host.Prefab(new GameObject("Tornado")));
		Scene(0);
		// A strengthened enemy: 30 health at 3.5 times lives through the 100.
		for (int i = 0; i < 50; i++)
			BDifficultyManager.Instance.IncrementDifficulty();
		Battle();
		enemy.UpdateHealthAndUpdateUI(float.MaxValue);
		BPlayerAgent lead = BattleManager.PlayerPartyLead;
		Host.Click(superButton.gameObject);
		Assert.Equal(GameState.SuperAttack, State);
		Assert.False(lead.gameObject.activeSelf || enemy.GetComponent<BBruteAI>().enabled);
		Assert.False(PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio).IsCharged);
		while (!BattleManager.InBattle)
			Host.Frame();
		// takeDamagePacket is private to BAgent, so reflection reads the last packet the enemy
		// took, and the super must have dealt exactly 100.
		Assert.Equal(100f, ((AttackPacket)typeof(BAgent).GetField("takeDamagePacket", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy)).Damage);
		Host.Frame();
		// One more frame after the battle resumes brings back the lead and the attack button.
		Assert.True(lead.gameObject.activeSelf && attack.gameObject.activeSelf);
		Host.Run(3f);
		Assert.False(enemy.IsDead);
		// After three more seconds of fighting, the enemy is still alive and has hurt the lead.
		Assert.True(lead.Health < lead.MaxHealth);
	}

	[Fact]
	public void BlissStrikesAndTheFightSheEndsLeavesOnlyTheMapsButtons()
	{
		Girls(PPG.Blossom);
		PlayerManager.Instance.MeetBliss();
		Host.Resource("Prefabs/Characters/Players/Blisstina", () => Host.Prefab(new GameObject("Bliss", typeof(BBlisstinaAnimator))));
		Scene(0);
		Battle();
		Host.Click(superButton.gameObject);
		while (!BattleManager.InBattle)
			Host.Frame();
		// Her strike shows the hit before the super's end deals the damage.
		Assert.NotNull(GameObject.Find("hit(Clone)"));
		Assert.Equal(enemy.MaxHealth, enemy.Health);
		Host.Run(4f);
		Assert.Equal(GameState.Navigation, State);
		Assert.False(attack.gameObject.activeSelf || block.gameObject.activeSelf || superButton.gameObject.activeSelf);
		Assert.True(swap.gameObject.activeSelf);
	}

	[Fact]
	public void TheFirstPickUnlocksThatGirlAndHealsAll()
	{
		// Blossom starts at 1 health, so that the heal on the first pick shows as a rise to her
		// maximum.
		PlayerManager.BlossomHealth = 1;
		Scene(-1);
		Host.Click(picks[1].gameObject);
		Assert.True(PlayerManager.IsGirlUnlocked(PPG.Bubbles));
		Assert.Equal(PlayerManager.GetMaxHealth(PPG.Blossom), PlayerManager.BlossomHealth);
		Host.Run(2f);
		Assert.False(picks[1].gameObject.activeInHierarchy);
		Assert.Equal(PPG.Bubbles, UnityEngine.Object.FindObjectOfType<BPlayerAgent>().Girl);
		Assert.Equal(GameState.Navigation, State);
	}

	[Fact]
	public void ARoomAt120BringsTheNextGirlOfTheCycleAndTheVolcano()
	{
		Girls(PPG.Blossom);
		PlayerManager.Instance.Progress = 119;
		Scene(-1);
		Swipe();
		// Progress is a uint, hence 120u. The one swipe moves it from 119 to 120, which must
		// switch the environment and move the next narrative objective to 240.
		Assert.Equal(120u, PlayerManager.Instance.Progress);
		Assert.Equal(EnvironmentManager.EnvironmentType.Volcano, EnvironmentManager.CurrentEnvironment);
		Assert.Equal(240u, PlayerManager.Instance.Objectives.NextNarrativeObjectivePercent);
		Host.Run(1.2f);
		Assert.False(PlayerManager.IsGirlUnlocked(PPG.Bubbles));
		// Bubbles is not unlocked until three taps have gone through what the room at 120 shows.
		TapThrough(3);
		Assert.True(PlayerManager.IsGirlUnlocked(PPG.Bubbles));
	}
}
