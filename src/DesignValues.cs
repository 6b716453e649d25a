using System;
using System.Collections.Generic;

/// <summary>
/// The game's design numbers in one place. Health is BattleManager.CalculateHealth of a Health
/// stat (20 + 5 x stat); the enemies' numbers are scaled further by BDifficultyManager.
/// </summary>
public static class DesignValues
{
	public class AgentStats
	{
		public float Health;
		public float Stamina;
		public float Attack;
		public float Shield;
	}

	public class EnemyHiddenStats
	{
		public float AttackCooldownTime;
		public float BlockCooldownTime;
		public float StaminaForAttack;
		public RandomRangedValue TelegraphTime;
	}

	public static class Blossom
	{
		public static BaseStats BaseStats = new BaseStats(4f, 4f, 4f, 3f);
	}

	public static class Bubbles
	{
		public static BaseStats BaseStats = new BaseStats(3f, 5f, 3f, 4f);
	}

	public static class Buttercup
	{
		public static BaseStats BaseStats = new BaseStats(5f, 3f, 5f, 2f);
	}

	public static class Brute
	{
		public static AgentStats Stats = new AgentStats { Health = 2f, Stamina = 3f, Attack = 2f, Shield = 1f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 1f, BlockCooldownTime = 2f, StaminaForAttack = 8f, TelegraphTime = new RandomRangedValue(0.8f, 1.2f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.5f }, { AgentActions.Block, 0.2f }, { AgentActions.DoNothing, 0.3f } };
	}

	public static class BigBrute
	{
		public static AgentStats Stats = new AgentStats { Health = 5f, Stamina = 4f, Attack = 3f, Shield = 2f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 1.5f, BlockCooldownTime = 2f, StaminaForAttack = 10f, TelegraphTime = new RandomRangedValue(1f, 1.5f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.5f }, { AgentActions.Block, 0.3f }, { AgentActions.DoNothing, 0.2f } };
	}

	public static class Flower
	{
		public static AgentStats Stats = new AgentStats { Health = 1f, Stamina = 4f, Attack = 2f, Shield = 1f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 0.8f, BlockCooldownTime = 3f, StaminaForAttack = 6f, TelegraphTime = new RandomRangedValue(0.6f, 1f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.6f }, { AgentActions.Block, 0.1f }, { AgentActions.DoNothing, 0.3f } };
	}

	public static class BigFlower
	{
		public static AgentStats Stats = new AgentStats { Health = 4f, Stamina = 5f, Attack = 3f, Shield = 1f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 1.2f, BlockCooldownTime = 3f, StaminaForAttack = 8f, TelegraphTime = new RandomRangedValue(0.8f, 1.2f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.6f }, { AgentActions.Block, 0.2f }, { AgentActions.DoNothing, 0.2f } };
	}

	public static class Flyer
	{
		public static AgentStats Stats = new AgentStats { Health = 2f, Stamina = 3f, Attack = 2f, Shield = 0f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 1f, BlockCooldownTime = 2f, StaminaForAttack = 8f, TelegraphTime = new RandomRangedValue(0.8f, 1.2f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.5f }, { AgentActions.Block, 0.1f }, { AgentActions.DoNothing, 0.4f } };
	}

	public static class BigFlyer
	{
		public static AgentStats Stats = new AgentStats { Health = 5f, Stamina = 5f, Attack = 2f, Shield = 1f };
		public static EnemyHiddenStats HiddenStats = new EnemyHiddenStats { AttackCooldownTime = 1.5f, BlockCooldownTime = 2f, StaminaForAttack = 10f, TelegraphTime = new RandomRangedValue(0.8f, 1.2f) };
		public static Dictionary<AgentActions, float> Weights = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.5f }, { AgentActions.Attack2, 0.2f }, { AgentActions.DoNothing, 0.3f } };
		// A stunned player is pressed harder: attacks only, no pauses.
		public static Dictionary<AgentActions, float> WeightsWhenPlayerStunned = new Dictionary<AgentActions, float> { { AgentActions.Attack, 0.7f }, { AgentActions.Attack2, 0.3f }, { AgentActions.DoNothing, 0f } };
		public static RandomRangedValue Pattern1TravelTime = new RandomRangedValue(1f, 1.5f);
		// 2 s gives each of pattern 2's four legs 0.5 s.
		public static RandomRangedValue Pattern2TravelTime = new RandomRangedValue(2f, 2f);
		public static RandomRangedValue Pattern3TravelTime = new RandomRangedValue(2f, 2.5f);
	}

	public static class Combat
	{
		// A block raised this close before the hit is a perfect block and takes nothing.
		public const float PerfectBlockWindow = 0.2f;
		// Each shield point cuts a blocked hit by this share; a blocked hit also costs stamina.
		public const float ShieldCutPerPoint = 0.15f;
		public const float BlockStaminaCost = 5f;
		// Stamina comes back at this share of the maximum a second; at 0 the agent is stunned.
		public const float StaminaRefillRate = 0.2f;
		public const float StunTime = 2f;
		// The girl's swing: its cost and length; swings within ComboWindow of the last one make a
		// combo, and a full combo rests for ComboCooldownTime.
		public const float StaminaForSwing = 4f;
		public const float SwingTime = 0.3f;
		public const float ComboWindow = 0.8f;
		public const int ComboLength = 3;
		public const int BiggerComboLength = 5;
		public const float ComboCooldownTime = 0.8f;
		// Held this long, the attack becomes a charge (it must show within the tutorial's 0.2 s).
		public const float ChargeStartTime = 0.1f;
		public const float ChargePower = 3f;
		public const float CounterPower = 2f;
		public const float CoachSapShare = 0.25f;
		public const float FighterDamage = 2f;
		public const float FighterAttackInterval = 3f;
		public const float HitEffectTime = 0.5f;
		// Every modifier of the enemies rises by this with each enemy defeated.
		public const float DifficultyStep = 0.05f;
	}

	public static class Supers
	{
		// The tornado unlocks once all three girls are, Bliss once she has been met; the super
		// unlocked last is the one equipped.
		public static TimeSpan TornadoRechargeTime = TimeSpan.FromHours(4);
		public static TimeSpan BlissRechargeTime = TimeSpan.FromHours(12);
	}

	public static class Rewards
	{
		public const int GiftObjectiveShards = 5;
	}

	public static class World
	{
		// The chance that a room past the scene's own holds an enemy.
		public const float EnemyRoomChance = 0.6f;
		// A swipe walks on when it goes left by this share of the screen's width.
		public const float MinSwipe = 0.1f;
	}
}
