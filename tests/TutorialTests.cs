/*
 * Plays the tutorial lessons and a narrative dialogue in the game scene built by GameTest.Scene,
 * driving input with Host presses, clicks and key events. The checks rest on the tutorial freezing
 * time: frozen runs frames until Time.timeScale is 0 and then checks the lesson's term on the
 * tutorial text, and anyInput expects a key press to set the scale back to 1. Several tests also
 * show that SaveLoadManager.Load brings back the flags that the lessons set.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
	/// <summary>
	/// By default the press lasts 0.04 s, followed by a second for the result.
	/// </summary>
	static void tap(Button _button, float _hold = 0.04f)
	{
		Host.Press(_button.gameObject);
		Host.Run(_hold);
		Host.Release(_button.gameObject);
		Host.Run(1f);
	}

	static void anyInput()
	{
		// The key goes down and up a frame apart. Half a second later the game must be running at
		// normal speed.
		Host.Run(1.1f);
		Host.KeyDown(KeyCode.Space);
		Host.Frame();
		Host.KeyUp(KeyCode.Space);
		Host.Run(0.5f);
		Assert.Equal(1f, Time.timeScale);
	}

	// Runs until the tutorial freezes the game with the lesson's text.
	void frozen(string _term)
	{
		// Runs up to 150 frames and stops as soon as time is frozen; the assert fails if it never
		// is.
		for (int i = 0; i < 150 && Time.timeScale > 0f; i++)
			Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Tutorial/$" + _term, tutorialText.Term);
	}

	[Fact]
	public void AnEncounterShowsItsLinesAndSpeakersAfterTheDelayAndVoiceThenCallsItsAction()
	{
		Girls(PPG.Blossom, PPG.Bubbles);
		Scene(-1);
		bool done = false;
		// Blossom is the lead and Buttercup is named, so the four lines are the
		// blossom-to-buttercup second encounter, spoken by Blossom, Buttercup, Blossom and
		// Blossom. A voice object named vo is found after 1.1 s, and the action does not run
		// before the last tap.
		NarrativeDialogueTree.DoDialogBetweenCurrentAnd(PPG.Buttercup, new AudioClip { name = "vo", length = 1f }, () => done = true);
		Host.Run(1.1f);
		Assert.NotNull(GameObject.Find("vo"));
		string[] speakers = { "BLOSSOM", "BUTTERCUP", "BLOSSOM", "BLOSSOM" };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(speakers[i], speaker.Term);
			Assert.Equal("NarrativeDialogue/$second_encounter_blossom_to_buttercup_" + (i + 1), said.Term);
			Assert.False(done);
			Host.Click(next.gameObject);
			Host.Frame();
		}
		Host.Run(0.4f);
		Assert.True(done);
		// After the last tap and 0.4 s the action has run and the next button is hidden.
		Assert.False(next.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheFirstRunTeachesAttackStaminaBlockAndPerfectBlockOnTheHeldEnemyThenEnds()
	{
		// The enemy is in the third room with the tutorial AI. The girl select opens with its
		// First header, and Bubbles is picked.
		Scene(2, true);
		Assert.Equal("First", selectHeader.Term);
		Host.Click(picks[1].gameObject);
		Host.Run(2.5f);
		TapThrough(3);
		Host.Run(1.2f);
		Swipe();
		Swipe();
		Host.Run(1.6f);
		Assert.Equal("Tutorial/$attack", tutorialText.Term);
		// Two taps, then the stamina lesson freezes the game. After any input, three more taps
		// lead to the block lesson.
		tap(attack);
		tap(attack);
		frozen("attack_stamina");
		anyInput();
		for (int i = 0; i < 3; i++)
			tap(attack);

		// A block let go before the hit costs health, which is given back, and the lesson repeats.
		BPlayerAgent girl = BattleManager.PlayerPartyLead;
		frozen("block");
		tap(block);
		Assert.True(girl.Health < girl.MaxHealth);
		frozen("block");
		Assert.Equal(girl.MaxHealth, girl.Health);
		// The block is held for 0.6 s through the hit: no health is lost and the block-stamina
		// lesson shows.
		Host.Press(block.gameObject);
		Host.Run(0.6f);
		frozen("block_stamina");
		Assert.Equal(girl.MaxHealth, girl.Health);
		// The block stays up while its cost is shown.
		Host.Release(block.gameObject);
		Assert.True(girl.IsBlocking);

		// The perfect block: the game waits just before the hit for block to be pressed.
		Host.Run(3.6f);
		frozen("perfect_block");
		Assert.True(enemy.IsAttacking);
		float stamina = girl.Stamina;
		Host.Press(block.gameObject);
		Host.Run(0.7f);
		Assert.False(enemy.IsAttacking);
		Assert.Equal(girl.MaxHealth, girl.Health);
		Assert.Equal(stamina, girl.Stamina);
		Assert.False(enemy.GetComponent<BTutorialAI>().PauseAI);
		// InTutorial is set back to true before Load, so the false read afterwards comes from the
		// save written when the tutorial ended.
		BTutorialManager.InTutorial = true;
		SaveLoadManager.Load();
		Assert.False(BTutorialManager.InTutorial);
	}

	[Fact]
	public void TheFirstStunEmptiesTheBarAndFreezesTheGameUntilAnyInput()
	{
		Girls(PPG.Blossom);
		Scene(0);
		Battle();
		enemy.SetAIPause(true);
		// 99 stamina damage empties the lead's stamina at once, and her first stun freezes the
		// game.
		BattleManager.AttackOpponent(new StaminaDamagePacket(enemy, 99f, 1f));
		frozen("stun");
		Assert.Equal(0f, BattleManager.PlayerPartyLead.Stamina);
		anyInput();
		// The flag is cleared before Load, so the true read afterwards comes from the save.
		BTutorialManager.ShownStun = false;
		SaveLoadManager.Load();
		Assert.True(BTutorialManager.ShownStun);
	}

	[Fact]
	public void TheChargeAttackLessonHoldsTheEnemyUntilAChargedSwingThenGivesBackBlockAndTheAI()
	{
		Girls(PPG.Blossom);
		PlayerManager.Instance.BlossomAcquiredStats.UnlockAbility(AbiltyType.ChargeAttack);
		// A later scene: the swap and stun lessons are behind her, and the lesson's text is kept.
		BTutorialManager.ShownCharacterSwap = BTutorialManager.ShownStun = true;
		Scene(0);
		Battle();
		// != null uses Unity equality, which is false once the object is destroyed.
		Assert.True(tutorialText != null);
		Assert.Equal("Tutorial/$charge_attack", tutorialText.Term);
		Assert.True(enemy.GetComponent<BBruteAI>().PauseAI && BTutorialManager.Instance.ForceDisableBlock);
		// Holding attack freezes on keep_holding. Holding 2.1 s more and then releasing is the
		// charged swing that hurts the brute and lifts both holds.
		Host.Press(attack.gameObject);
		frozen("keep_holding");
		Host.Run(2.1f);
		Host.Release(attack.gameObject);
		Host.Run(1f);
		Assert.True(enemy.Health < enemy.MaxHealth);
		Assert.False(enemy.GetComponent<BBruteAI>().PauseAI || BTutorialManager.Instance.ForceDisableBlock);
	}

	[Fact]
	public void EnteringTheVolcanoPointsAtTheSwapButtonAfterTheMeetingUntilTheGirlSelectOpens()
	{
		Girls(PPG.Blossom);
		// 119 is one below the first narrative goal of 120, the progress at which the Volcano band
		// begins.
		PlayerManager.Instance.Progress = 119;
		Scene(-1);
		Swipe();
		Host.Run(2f);
		// The game runs at normal speed before the meeting's three lines.
		Assert.Equal(1f, Time.timeScale);
		TapThrough(3);
		frozen("character_select");
		// Clicking swap opens the girl select with its Next header, unfreezes the game and records
		// the swap lesson.
		Host.Click(swap.gameObject);
		Host.Frames(2);
		Assert.Equal("Next", selectHeader.Term);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(BTutorialManager.ShownCharacterSwap);
	}
}
