/*
 * Checks combat on Blossom against one enemy: telegraphed attacks and blocks, hit popups from the
 * pool, stuns from empty stamina, the coach's stamina drain, the big flyer's patterns, and the
 * AI's pause and weighted picks. The battle helper loads the battle managers, the player and the
 * enemy in one scene so they wake together. It then sets the static party leads and the Battle
 * state and holds the enemy AI, so the enemy acts only when the test calls it.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>
	/// Set inside battle's scene builder; each test reads it after battle returns.
	/// </summary>
	private BPlayerAgent player;

	/// <summary>
	/// Blossom against an enemy of kind T, its AI held, in the Battle state.
	/// </summary>
	private T battle<T, TAI>() where T : BEnemyAgent where TAI : Component
	{
		T enemy = null;
		Load(() =>
		{
			BattleManagers();
			player = Add<BPlayerAgent>().Set("girl", PPG.Blossom);
			enemy = Enemy<T, TAI>();
		});
		// These statics are set after loading and before the frame that runs the battle.
		BTutorialManager.InTutorial = false;
		BattleManager.PlayerPartyLead = player;
		BattleManager.EnemyPartyLead = enemy;
		BattleManager.CurrentGameState = GameState.Battle;
		enemy.SetAIPause(true);
		Host.Frame();
		return enemy;
	}

	[Fact]
	public void TelegraphedAttackCostsStaminaAndHurtsButNotThroughAPerfectBlock()
	{
		BBruteAgent brute = battle<BBruteAgent, BBruteAI>();
		float health = player.Health;
		// Trace: the telegraph lasts 0.5 s. At 0.45 s there is no damage yet. By 0.65 s the hit
		// has landed for 2 and the brute's stamina has dropped below 25.
		brute.ForceNextTelegraphTime(0.5f);
		brute.OnAttackPressed();
		Host.Run(0.45f);
		Assert.Equal(health, player.Health);
		Host.Run(0.2f);
		Assert.Equal(health - 2f, player.Health);
		Assert.True(brute.Stamina < 25f);

		// Two seconds let the first attack finish. A block pressed at 0.45 s, just before the 0.5
		// s hit, counts as perfect and takes no health.
		Host.Run(2f);
		brute.ForceNextTelegraphTime(0.5f);
		brute.OnAttackPressed();
		Host.Run(0.45f);
		player.OnBlockPressed();
		Host.Run(0.3f);
		Assert.Equal(health - 2f, player.Health);
	}

	[Fact]
	public void AHitOnTheEnemyShowsAPopupThatGoesBackToItsPool()
	{
		BBruteAgent brute = battle<BBruteAgent, BBruteAI>();
		player.OnAttackPressed();
		player.OnAttackReleased();
		Host.Frames(3);
		// The brute loses 4 health while the popup reads -40.
		Assert.Equal(brute.MaxHealth - 4f, brute.Health);
		BHealthChangePopup popup = Object.FindObjectOfType<BHealthChangePopup>();
		Assert.Equal("-40", popup.GetComponent<TextMeshProUGUI>().text);
		// After 1.1 s the popup is inactive, which is the state the pool leaves a released object
		// in.
		Host.Run(1.1f);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void SpendingStaminaToZeroStuns()
	{
		BBigFlyerAgent flyer = battle<BBigFlyerAgent, BBigFlyerAI>();
		// Three ground pounds 0.6 s apart drain the player's stamina and stun her. While she is
		// stunned an attack press starts nothing, and two more seconds end the stun.
		for (int i = 0; i < 3; i++)
		{
			flyer.StartCoroutine(flyer.DoGroundPound());
			Host.Run(0.6f);
		}
		Assert.True(player.IsStunned);
		player.OnAttackPressed();
		Assert.False(player.IsAttacking);
		Host.Run(2f);
		Assert.False(player.IsStunned);
	}

	[Fact]
	public void TheCoachSapsAShareOfEachHitFromTheEnemysStaminaUnlessPaused()
	{
		BBruteAgent brute = battle<BBruteAgent, BBruteAI>();
		// The coach is added after the scene has loaded. One hit leaves the brute at 29 stamina
		// while the coach works, and at 30 once it is paused.
		BCoachFriendlyMonster coach = Add<BCoachFriendlyMonster>();
		player.OnAttackPressed();
		Host.Frames(2);
		Assert.Equal(29f, brute.Stamina);
		coach.SetPaused(true);
		Host.Run(1f);
		player.OnAttackPressed();
		Host.Frames(2);
		Assert.Equal(30f, brute.Stamina);
	}

	[Fact]
	public void EachBigFlyerPatternHitsOnArrivalAndABlockCutsTheShotShort()
	{
		// Set returns the agent, so the spawn point is assigned on the flyer that battle returned.
		BBigFlyerAgent flyer = battle<BBigFlyerAgent, BBigFlyerAI>().Set("shockwaveSpawnPoint", new GameObject().transform);
		float health = player.Health;
		// Each pattern from 1 to 3 does no damage in its first second and exactly 7 by three
		// seconds. The health -= 7 carries the running total into the next check.
		for (int pattern = 1; pattern <= 3; pattern++)
		{
			flyer.StartCoroutine(flyer.DoBasicAttack(pattern));
			Host.Run(1f);
			Assert.Equal(health, player.Health);
			Host.Run(2f);
			Assert.Equal(health -= 7f, player.Health);
		}
		// Blocked pattern 2: 7 × 0.55 = 3.85 damage, compared to three decimals. No wind clone is
		// left in the scene, and no further damage comes a second later.
		flyer.StartCoroutine(flyer.DoBasicAttack(2));
		player.OnBlockPressed();
		Host.Run(2f);
		Assert.Equal(health - 7f * 0.55f, player.Health, 3);
		Assert.Null(GameObject.Find("wind(Clone)"));
		Host.Run(1f);
		Assert.Equal(health - 7f * 0.55f, player.Health, 3);
	}

	/// <summary>
	/// Adds an agent and its AI outside any scene load, and reports whether SetAIPause reached that
	/// AI's PauseAI flag.
	/// </summary>
	private static bool paused<T, TAI>() where T : BEnemyAgent where TAI : BEnemyAI<T>
	{
		T agent = Add<T>();
		TAI ai = agent.gameObject.AddComponent<TAI>();
		agent.SetAIPause(true);
		return ai.PauseAI;
	}

	[Fact]
	public void SetAIPauseHoldsTheAIOfEachKind()
	{
		// BTutorialAI is paired with the brute agent, as it is in the tutorial scene.
		Assert.True(paused<BBruteAgent, BBruteAI>() && paused<BBigBruteAgent, BBigBruteAI>() && paused<BFlowerAgent, BFlowerAI>()
			&& paused<BBigFlowerAgent, BBigFlowerAI>() && paused<BFlyerAgent, BFlyerAI>() && paused<BBigFlyerAgent, BBigFlyerAI>()
			&& paused<BBruteAgent, BTutorialAI>());
	}

	[Fact]
	public void TheAIPicksByWeightAndNotABlockDuringItsCooldown()
	{
		BBruteAgent brute = battle<BBruteAgent, BBruteAI>();
		BBruteAI ai = brute.GetComponent<BBruteAI>();
		// The fixed seed makes the 1000 picks repeatable: about half are attacks, about a fifth
		// are blocks, and the brute never picks Attack2.
		Random.InitState(3);
		int[] picks = new int[4];
		for (int i = 0; i < 1000; i++)
			picks[(int)ai.PickAction()]++;
		Assert.InRange(picks[(int)AgentActions.Attack], 450, 550);
		Assert.InRange(picks[(int)AgentActions.Block], 160, 240);
		Assert.Equal(0, picks[(int)AgentActions.Attack2]);

		// After a block, one frame with the AI running drops the block, and during the cooldown
		// 100 picks contain no Block.
		brute.OnBlockPressed();
		ai.PauseAI = false;
		Host.Frame();
		Assert.False(brute.IsBlocking);
		for (int i = 0; i < 100; i++)
			Assert.NotEqual(AgentActions.Block, ai.PickAction());
	}
}
