using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's whole state. SaveLoadManager creates it (a new game or a loaded one); the static
/// calls work on Instance.
/// </summary>
public class PlayerManager
{
	public const int SkinsPerMonster = 6;

	public static PlayerManager Instance { get; private set; }

	public static readonly PPG[] Girls = { PPG.Blossom, PPG.Bubbles, PPG.Buttercup };

	private readonly List<PPG> unlockedGirls = new List<PPG>();
	private PPG activeGirl = PPG.None;
	private readonly Dictionary<PPG, float> health = new Dictionary<PPG, float>();
	private readonly Dictionary<PPG, AcquiredStats> acquiredStats = new Dictionary<PPG, AcquiredStats>();
	private readonly Dictionary<CurrencyType, int> balances = new Dictionary<CurrencyType, int>();
	// Holds a timer only for the supers that are unlocked.
	private readonly Dictionary<SuperAttack, RechargableRealTimeTimer> superAttacks = new Dictionary<SuperAttack, RechargableRealTimeTimer>();

	public BitArray UnlockedFighters { get; private set; }
	public BitArray UnlockedMedics { get; private set; }
	public BitArray UnlockedCoaches { get; private set; }
	public BitArray UnlockedGuards { get; private set; }
	public BitArray UnlockedPatrons { get; private set; }

	/// <summary>
	/// The skin bits of every monster type, in FriendlyMonsterType's order.
	/// </summary>
	public BitArray[] MonsterSkins
	{
		get { return new[] { UnlockedFighters, UnlockedMedics, UnlockedCoaches, UnlockedGuards, UnlockedPatrons }; }
	}

	/// <summary>
	/// Null, with the skin index -1, while no friendly monster is equipped.
	/// </summary>
	public FriendlyMonsterType? CurrentFriendlyMonster { get; set; }
	public int CurrentFriendlyMonsterSkinIndex { get; set; }

	public SuperAttack? EquippedSuperAttack { get; private set; }
	public bool BlissMet { get; private set; }

	/// <summary>
	/// How far the party has travelled; ObjectiveManager.ProgressPerRoom a room.
	/// </summary>
	public uint Progress { get; set; }
	public ObjectiveManager Objectives { get; set; }

	static PlayerManager()
	{
		// A defeated enemy pays its gold yield.
		BattleManager.HandleDefeatEnemy += delegate (BEnemyAgent _enemy)
		{
			Instance.AddCurrency(CurrencyType.Gold, _enemy.GetGoldYield());
		};
	}

	public PlayerManager()
	{
		Instance = this;
		foreach (PPG girl in Girls)
		{
			health[girl] = GetMaxHealth(girl);
			acquiredStats[girl] = new AcquiredStats();
		}
		foreach (CurrencyType currency in Enum.GetValues(typeof(CurrencyType)))
			balances[currency] = 0;
		UnlockedFighters = new BitArray(SkinsPerMonster);
		UnlockedMedics = new BitArray(SkinsPerMonster);
		UnlockedCoaches = new BitArray(SkinsPerMonster);
		UnlockedGuards = new BitArray(SkinsPerMonster);
		UnlockedPatrons = new BitArray(SkinsPerMonster);
		CurrentFriendlyMonster = null;
		CurrentFriendlyMonsterSkinIndex = -1;
		Objectives = new ObjectiveManager();
	}

	public AcquiredStats BlossomAcquiredStats { get { return acquiredStats[PPG.Blossom]; } }
	public AcquiredStats BubblesAcquiredStats { get { return acquiredStats[PPG.Bubbles]; } }
	public AcquiredStats ButtercupAcquiredStats { get { return acquiredStats[PPG.Buttercup]; } }

	public AcquiredStats GetAcquiredStatForGirl(PPG _girl)
	{
		return acquiredStats[_girl];
	}

	public static BaseStats GetBaseStats(PPG _girl)
	{
		switch (_girl)
		{
			case PPG.Blossom:
				return DesignValues.Blossom.BaseStats;
			case PPG.Bubbles:
				return DesignValues.Bubbles.BaseStats;
			case PPG.Buttercup:
				return DesignValues.Buttercup.BaseStats;
			default:
				throw new ArgumentOutOfRangeException("_girl");
		}
	}

	public static float GetMaxHealth(PPG _girl)
	{
		return BattleManager.CalculateHealth(GetBaseStats(_girl).Health, 0f);
	}

	public static float BlossomHealth
	{
		get { return GetGirlHealth(PPG.Blossom); }
		set { SetGirlHealth(PPG.Blossom, value); }
	}

	public static float BubblesHealth
	{
		get { return GetGirlHealth(PPG.Bubbles); }
		set { SetGirlHealth(PPG.Bubbles, value); }
	}

	public static float ButtercupHealth
	{
		get { return GetGirlHealth(PPG.Buttercup); }
		set { SetGirlHealth(PPG.Buttercup, value); }
	}

	public static float GetGirlHealth(PPG _girl)
	{
		return Instance.health[_girl];
	}

	public static void SetGirlHealth(PPG _girl, float _health)
	{
		Instance.health[_girl] = Math.Max(0f, Math.Min(_health, GetMaxHealth(_girl)));
	}

	public static void HealAllGirls()
	{
		foreach (PPG girl in Girls)
			SetGirlHealth(girl, GetMaxHealth(girl));
	}

	/// <summary>
	/// True when every unlocked girl is at 0 health.
	/// </summary>
	public static bool AreAllGirlsDead()
	{
		return Instance.unlockedGirls.TrueForAll(g => GetGirlHealth(g) <= 0f);
	}

	public static PPG GetActiveGirl()
	{
		return Instance.activeGirl;
	}

	public static void SetActiveGirl(PPG _girl)
	{
		Instance.activeGirl = _girl;
	}

	public static bool IsGirlUnlocked(PPG _girl)
	{
		return Instance.unlockedGirls.Contains(_girl);
	}

	public static int NumberofGirlUnlocked()
	{
		return Instance.unlockedGirls.Count;
	}

	public static void UnlockGirl(PPG _girl)
	{
		if (_girl == PPG.None || IsGirlUnlocked(_girl))
			return;
		Instance.unlockedGirls.Add(_girl);
		if (Instance.unlockedGirls.Count == Girls.Length)
			Instance.unlockSuperAttack(SuperAttack.TornadoTrio);
	}

	public void MeetBliss()
	{
		BlissMet = true;
		unlockSuperAttack(SuperAttack.BlissBlitz);
	}

	private void unlockSuperAttack(SuperAttack _attack)
	{
		if (!superAttacks.ContainsKey(_attack))
			superAttacks[_attack] = new RechargableRealTimeTimer(_attack == SuperAttack.BlissBlitz ? DesignValues.Supers.BlissRechargeTime : DesignValues.Supers.TornadoRechargeTime);
		EquippedSuperAttack = _attack;
	}

	public static bool IsSuperAttackUnlocked(SuperAttack _attack)
	{
		return Instance.superAttacks.ContainsKey(_attack);
	}

	public static bool IsSuperAttackEquipped(SuperAttack _attack)
	{
		return Instance.EquippedSuperAttack == _attack;
	}

	/// <summary>
	/// Null while the super is locked.
	/// </summary>
	public static RechargableRealTimeTimer GetSuperAttackHandle(SuperAttack _attack)
	{
		RechargableRealTimeTimer timer;
		return Instance.superAttacks.TryGetValue(_attack, out timer) ? timer : null;
	}

	public int GetBalance(CurrencyType _currency)
	{
		return balances[_currency];
	}

	public void AddCurrency(CurrencyType _currency, int _amount)
	{
		balances[_currency] += _amount;
	}

	/// <summary>
	/// Takes the price when the balance covers it; a short balance buys nothing.
	/// </summary>
	public bool TrySpend(CurrencyType _currency, int _price)
	{
		if (balances[_currency] < _price)
			return false;
		balances[_currency] -= _price;
		return true;
	}

	/// <summary>
	/// Called when the lead girl falls and another still stands: the girl left when there is one,
	/// else the girl select overlay, opened without its close button, whose Selected the caller
	/// polls; the caller sets the active girl itself.
	/// </summary>
	public static object SwitchToNextPPGInBattle()
	{
		List<PPG> standing = Instance.unlockedGirls.FindAll(g => g != Instance.activeGirl && GetGirlHealth(g) > 0f);
		if (standing.Count == 1)
			return standing[0];
		BGirlSelectOverlay.Instance.CallerWillCallSetActiveGirl = true;
		BGirlSelectOverlay.SpawnGirlSelect(false, true);
		return BGirlSelectOverlay.Instance;
	}
}
