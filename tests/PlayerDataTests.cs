/*
 * Checks the player's saved state: a round trip through SaveLoadManager, a load with no save file,
 * the all-dead check, and the super attack timer. Each test starts from the new game that GameTest
 * loaded from an empty folder, so nothing saved by another test is found.
 */
using System;
using System.IO;
using Xunit;

public class PlayerDataTests : GameTest
{
	[Fact]
	public void ASaveAndALoadBringBackThePlayersStateAndProgress()
	{
		// Sets one value in each saved area: the girls, the active girl, Buttercup's ability and
		// aura, a guard skin, the friendly monster, shards, and the tutorial, revive and bliss
		// flags.
		PlayerManager.UnlockGirl(PPG.Blossom);
		PlayerManager.UnlockGirl(PPG.Buttercup);
		PlayerManager.SetActiveGirl(PPG.Buttercup);
		PlayerManager.Instance.ButtercupAcquiredStats.UnlockAbility(AbiltyType.Counter);
		PlayerManager.Instance.ButtercupAcquiredStats.UnlockAura(4);
		PlayerManager.Instance.ButtercupAcquiredStats.EquippedAuraIndex = 4;
		PlayerManager.Instance.UnlockedGuards.Set(2, true);
		PlayerManager.Instance.CurrentFriendlyMonster = FriendlyMonsterType.Guard;
		PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex = 2;
		PlayerManager.Instance.AddCurrency(CurrencyType.Shard, 7);
		BattleManager.RoundsSinceLastReviveOpportunity = 1;
		BTutorialManager.InTutorial = false;
		BTutorialManager.ShownStun = true;
		BGameCenterManager.HasUsedBlissOnce = true;
		SaveLoadManager.Save();

		// These statics are changed after saving so the load has something to overwrite; the
		// asserts then expect the saved values.
		BTutorialManager.InTutorial = true;
		BTutorialManager.ShownStun = false;
		BattleManager.RoundsSinceLastReviveOpportunity = 3;
		SaveLoadManager.Load();

		PlayerManager player = PlayerManager.Instance;
		Assert.Equal(PPG.Buttercup, PlayerManager.GetActiveGirl());
		// Only the two unlocked girls count, and Bubbles stays locked.
		Assert.Equal(2, PlayerManager.NumberofGirlUnlocked());
		Assert.False(PlayerManager.IsGirlUnlocked(PPG.Bubbles));
		Assert.True(player.ButtercupAcquiredStats[AbiltyType.Counter]);
		Assert.False(player.ButtercupAcquiredStats[AbiltyType.ChargeAttack]);
		Assert.True(player.ButtercupAcquiredStats.UnlockedAuras.Get(4));
		Assert.Equal(4, player.ButtercupAcquiredStats.EquippedAuraIndex);
		// Blossom's stats were never touched, so her aura flag stays false.
		Assert.False(player.BlossomAcquiredStats.AuraUnlocked);
		Assert.True(player.UnlockedGuards.Get(2));
		Assert.Equal(FriendlyMonsterType.Guard, player.CurrentFriendlyMonster);
		Assert.Equal(7, player.GetBalance(CurrencyType.Shard));
		Assert.Equal(1, BattleManager.RoundsSinceLastReviveOpportunity);
		Assert.False(BTutorialManager.InTutorial);
		Assert.True(BTutorialManager.ShownStun);
		Assert.True(BGameCenterManager.HasUsedBlissOnce);
	}

	[Fact]
	public void WithoutASaveFileTheGameStartsNew()
	{
		PlayerManager.UnlockGirl(PPG.Bubbles);
		BTutorialManager.InTutorial = false;
		// No save was made, so the file is absent, and Load turns the unlocked Bubbles and the
		// cleared tutorial flag back into a new game.
		Assert.False(File.Exists(SaveLoadManager.SavePath));
		SaveLoadManager.Load();
		Assert.Equal(0, PlayerManager.NumberofGirlUnlocked());
		Assert.Equal(PPG.None, PlayerManager.GetActiveGirl());
		Assert.True(BTutorialManager.InTutorial);
		// A new game waits RoundsTillFirstReviveOpportunity rounds for a revive and has no
		// friendly monster.
		Assert.Equal(BattleManager.RoundsTillFirstReviveOpportunity, BattleManager.RoundsSinceLastReviveOpportunity);
		Assert.Null(PlayerManager.Instance.CurrentFriendlyMonster);
	}

	[Fact]
	public void AllGirlsAreDeadOnlyWhenNoUnlockedGirlStands()
	{
		PlayerManager.UnlockGirl(PPG.Blossom);
		PlayerManager.UnlockGirl(PPG.Bubbles);
		// Buttercup is at 0 health but locked. While Bubbles stands the girls are not all dead,
		// and at -5 she counts as dead.
		PlayerManager.BlossomHealth = 0f;
		PlayerManager.ButtercupHealth = 0f;
		Assert.False(PlayerManager.AreAllGirlsDead());
		PlayerManager.BubblesHealth = -5f;
		Assert.True(PlayerManager.AreAllGirlsDead());
	}

	[Fact]
	public void ASuperIsLockedThenChargedThenRechargesOnceUsed()
	{
		// With no girl unlocked there is no tornado timer. Unlocking all three creates one that
		// starts charged, with nothing remaining.
		Assert.Null(PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio));
		foreach (PPG girl in new[] { PPG.Blossom, PPG.Bubbles, PPG.Buttercup })
			PlayerManager.UnlockGirl(girl);
		RechargableRealTimeTimer timer = PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio);
		Assert.True(PlayerManager.IsSuperAttackEquipped(SuperAttack.NormalSuper));
		Assert.Equal(TimeSpan.Zero, timer.TimeRemaining);
		timer.Use();
		// Use starts a full recharge; the lower bound leaves a minute of slack below
		// TornadoRechargeTime.
		Assert.InRange(timer.TimeRemaining, DesignValues.Supers.TornadoRechargeTime - TimeSpan.FromMinutes(1), DesignValues.Supers.TornadoRechargeTime);
		PlayerManager.Instance.MeetBliss();
		Assert.True(PlayerManager.IsSuperAttackEquipped(SuperAttack.BlissBlitz));
	}
}
