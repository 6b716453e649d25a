/*
 * Saves and restores the game in one JSON file. Save gathers state from PlayerManager,
 * GiftSpawner, BTutorialManager, BattleManager and BGameCenterManager into a SaveData and writes
 * it with DataContractJsonSerializer. Load builds a fresh PlayerManager, then either sets new-game
 * defaults or replays the saved values through PlayerManager's own unlock and setter calls. Save
 * needs PlayerManager.Instance and GiftSpawner.Instance, which Load creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using UnityEngine;

/// <summary>
/// Keeps the player's state, the tutorial's progress, the revive countdown and the Bliss
/// achievement in one file under the persistent data path.
/// </summary>
public static class SaveLoadManager
{
	public const string FileName = "save.json";

	/// <summary>
	/// Most arrays here are parallel to PlayerManager.Girls or to an enum's values, so an entry's
	/// index, not a key, says which girl, currency or monster type it belongs to; reordering those
	/// breaks older files.
	/// </summary>
	[Serializable]
	private class SaveData
	{
		public PPG ActiveGirl;
		public PPG[] UnlockedGirls;
		public float[] Health;
		/// <summary>
		/// Per girl, one flag per AbiltyType value in ascending value order; Load turns index a
		/// back into (AbiltyType)a, which matches only while the enum's values run 0, 1, 2 and so
		/// on.
		/// </summary>
		public bool[][] Abilities;
		public bool[][] Auras;
		public int[] EquippedAuras;
		public bool[][] MonsterSkins;
		public int CurrentMonster;
		public int CurrentMonsterSkin;
		public int[] Balances;
		public bool BlissMet;
		public SuperAttack[] UnlockedSupers;
		/// <summary>
		/// DateTime ticks, parallel to UnlockedSupers; a never-used timer stores MinValue, whose
		/// ticks are 0.
		/// </summary>
		public long[] SuperLastUsed;
		public uint Progress;
		public ObjectiveManager Objectives;
		public int GiftWaitTier;
		public long LastFreeGift;
		public bool InTutorial;
		public bool ShownCharacterSwap;
		public bool ShownStun;
		public int BattlesSinceStarted;
		public bool ShownPerfectBlock;
		public bool ShownChargeAttackTutorial;
		public bool ShownCounterAttackTutorial;
		public int RoundsSinceLastReviveOpportunity;
		public bool HasUsedBlissOnce;
	}

	public static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	private static DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(SaveData));

	/// <summary>
	/// Copies each bit in index order, so a six-bit skin array becomes six bools.
	/// </summary>
	private static bool[] bits(System.Collections.BitArray _array)
	{
		return _array.Cast<bool>().ToArray();
	}

	public static void Save()
	{
		PlayerManager player = PlayerManager.Instance;
		SaveData data = new SaveData
		{
			ActiveGirl = PlayerManager.GetActiveGirl(),
			UnlockedGirls = PlayerManager.Girls.Where(PlayerManager.IsGirlUnlocked).ToArray(),
			Health = PlayerManager.Girls.Select(PlayerManager.GetGirlHealth).ToArray(),
			Abilities = PlayerManager.Girls.Select(g => Enum.GetValues(typeof(AbiltyType)).Cast<AbiltyType>().Select(a => player.GetAcquiredStatForGirl(g)[a]).ToArray()).ToArray(),
			Auras = PlayerManager.Girls.Select(g => bits(player.GetAcquiredStatForGirl(g).UnlockedAuras)).ToArray(),
			EquippedAuras = PlayerManager.Girls.Select(g => player.GetAcquiredStatForGirl(g).EquippedAuraIndex).ToArray(),
			MonsterSkins = player.MonsterSkins.Select(bits).ToArray(),
			CurrentMonster = player.CurrentFriendlyMonster.HasValue ? (int)player.CurrentFriendlyMonster.Value : -1,
			CurrentMonsterSkin = player.CurrentFriendlyMonsterSkinIndex,
			Balances = Enum.GetValues(typeof(CurrencyType)).Cast<CurrencyType>().Select(player.GetBalance).ToArray(),
			BlissMet = player.BlissMet,
			UnlockedSupers = new[] { SuperAttack.TornadoTrio, SuperAttack.BlissBlitz }.Where(PlayerManager.IsSuperAttackUnlocked).ToArray(),
			Progress = player.Progress,
			Objectives = player.Objectives,
			GiftWaitTier = GiftSpawner.Instance.FreeGiftWaitTier,
			LastFreeGift = GiftSpawner.Instance.TimeSinceLastFreeGift.Ticks,
			InTutorial = BTutorialManager.InTutorial,
			ShownCharacterSwap = BTutorialManager.ShownCharacterSwap,
			ShownStun = BTutorialManager.ShownStun,
			BattlesSinceStarted = BTutorialManager.BattlesSinceStarted,
			ShownPerfectBlock = BTutorialManager.ShownPerfectBlock,
			ShownChargeAttackTutorial = BTutorialManager.ShownChargeAttackTutorial,
			ShownCounterAttackTutorial = BTutorialManager.ShownCounterAttackTutorial,
			RoundsSinceLastReviveOpportunity = BattleManager.RoundsSinceLastReviveOpportunity,
			HasUsedBlissOnce = BGameCenterManager.HasUsedBlissOnce
		};
		// Filled after the initializer because it walks the UnlockedSupers just built; each of
		// those has a handle, since only unlocked supers were kept.
		data.SuperLastUsed = data.UnlockedSupers.Select(s => PlayerManager.GetSuperAttackHandle(s).LastUsed.Ticks).ToArray();
		// CreateDirectory does nothing when the folder exists, and File.Create then overwrites any
		// earlier save.
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream = File.Create(SavePath))
			serializer.WriteObject(stream, data);
	}

	/// <summary>
	/// Reads the save back, or starts a new game when there is none.
	/// </summary>
	public static void Load()
	{
		// Replaces PlayerManager.Instance before either branch: full health, zero balances and
		// nothing unlocked, which the saved values are then laid over.
		PlayerManager player = new PlayerManager();
		if (!File.Exists(SavePath))
		{
			new GiftSpawner(0, DateTime.UtcNow);
			BTutorialManager.InTutorial = true;
			BTutorialManager.ShownCharacterSwap = BTutorialManager.ShownStun = BTutorialManager.ShownPerfectBlock = false;
			BTutorialManager.ShownChargeAttackTutorial = BTutorialManager.ShownCounterAttackTutorial = false;
			BTutorialManager.BattlesSinceStarted = 0;
			BattleManager.RoundsSinceLastReviveOpportunity = BattleManager.RoundsTillFirstReviveOpportunity;
			BGameCenterManager.HasUsedBlissOnce = false;
			return;
		}
		SaveData data;
		using (FileStream stream = File.OpenRead(SavePath))
			data = (SaveData)serializer.ReadObject(stream);

		// Going through UnlockGirl keeps its side effect: the third girl unlocks and equips
		// TornadoTrio, and duplicates or None are skipped.
		foreach (PPG girl in data.UnlockedGirls)
			PlayerManager.UnlockGirl(girl);
		PlayerManager.SetActiveGirl(data.ActiveGirl);
		for (int i = 0; i < PlayerManager.Girls.Length; i++)
		{
			// SetGirlHealth clamps to 0 through the girl's max, so a saved value above it is cut
			// down.
			PlayerManager.SetGirlHealth(PlayerManager.Girls[i], data.Health[i]);
			AcquiredStats stats = player.GetAcquiredStatForGirl(PlayerManager.Girls[i]);
			for (int a = 0; a < data.Abilities[i].Length; a++)
			{
				if (data.Abilities[i][a])
					stats.UnlockAbility((AbiltyType)a);
			}
			// Each saved aura bit must fit inside UnlockedAuras, or BitArray.Set throws.
			for (int a = 0; a < data.Auras[i].Length; a++)
				stats.UnlockedAuras.Set(a, data.Auras[i][a]);
			stats.EquippedAuraIndex = data.EquippedAuras[i];
		}
		// MonsterSkins builds a new array around the player's own BitArrays, so setting bits here
		// changes the player's state.
		System.Collections.BitArray[] skins = player.MonsterSkins;
		for (int m = 0; m < skins.Length; m++)
		{
			for (int s = 0; s < skins[m].Length; s++)
				skins[m].Set(s, data.MonsterSkins[m][s]);
		}
		player.CurrentFriendlyMonster = data.CurrentMonster < 0 ? (FriendlyMonsterType?)null : (FriendlyMonsterType)data.CurrentMonster;
		player.CurrentFriendlyMonsterSkinIndex = data.CurrentMonsterSkin;
		// Adding onto the constructor's zero balances leaves each balance at the saved amount.
		for (int c = 0; c < data.Balances.Length; c++)
			player.AddCurrency((CurrencyType)c, data.Balances[c]);
		// The super unlocked last is the one equipped, so unlocking in the game's order equips it.
		if (data.BlissMet)
			player.MeetBliss();
		// Runs after MeetBliss so that BlissBlitz has its timer; TornadoTrio's came from
		// UnlockGirl above.
		for (int s = 0; s < data.UnlockedSupers.Length; s++)
		{
			RechargableRealTimeTimer timer = PlayerManager.GetSuperAttackHandle(data.UnlockedSupers[s]);
			if (timer != null)
				timer.LastUsed = new DateTime(data.SuperLastUsed[s], DateTimeKind.Utc);
		}
		player.Progress = data.Progress;
		player.Objectives = data.Objectives;
		new GiftSpawner(data.GiftWaitTier, new DateTime(data.LastFreeGift, DateTimeKind.Utc));
		BTutorialManager.InTutorial = data.InTutorial;
		BTutorialManager.ShownCharacterSwap = data.ShownCharacterSwap;
		BTutorialManager.ShownStun = data.ShownStun;
		BTutorialManager.BattlesSinceStarted = data.BattlesSinceStarted;
		BTutorialManager.ShownPerfectBlock = data.ShownPerfectBlock;
		BTutorialManager.ShownChargeAttackTutorial = data.ShownChargeAttackTutorial;
		BTutorialManager.ShownCounterAttackTutorial = data.ShownCounterAttackTutorial;
		BattleManager.RoundsSinceLastReviveOpportunity = data.RoundsSinceLastReviveOpportunity;
		BGameCenterManager.HasUsedBlissOnce = data.HasUsedBlissOnce;
	}
}
