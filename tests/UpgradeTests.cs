/*
 * Checks the upgrade screen opened from the game scene: switching girls, reopening, buying
 * abilities and auras, and buying or equipping friendly monster skins with shards. prefab builds a
 * BUpgradeOverlay prefab by hand, with the character select, ability, aura, skin and confirm
 * parts. open(PPG) loads the game scene and gives that prefab to BPlayerInput's upgradeScreen
 * field. open() then asks BPlayerInput to open the screen and finds the parts of the instance by
 * object name, so the fields hold current objects only after an open. Purchases go through buy,
 * which clicks an item and then the confirm button.
 */
using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
	/// <summary>
	/// The colour an ability button shows while the girl has no ability.
	/// </summary>
	private static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);
	private Button close, right, confirm, ability;
	private Localize nameTag, message;
	private Button[] auras;
	private GameObject pfx;
	private Transform skins;
	/// <summary>
	/// Read through each time rather than cached.
	/// </summary>
	private PlayerManager p => PlayerManager.Instance;
	private int shards => p.GetBalance(CurrencyType.Shard);

	/// <summary>
	/// Passing false to SetParent keeps local values, and the RectTransform gives each part UI
	/// layout.
	/// </summary>
	private static T ui<T>(Transform _parent, string _name = "ui") where T : Component
	{
		GameObject go = new GameObject(_name, typeof(RectTransform));
		go.transform.SetParent(_parent, false);
		return go.AddComponent<T>();
	}

	private static Localize loc(Transform _parent, string _name = "ui") => ui<TextMeshProUGUI>(_parent, _name).gameObject.AddComponent<Localize>();

	private static Button button(Transform _parent, string _name = "ui")
	{
		// Each button has an Image and a child Image; the aura test reads the sprite of the child.
		Button b = ui<Image>(_parent, _name).gameObject.AddComponent<Button>();
		ui<Image>(b.transform);
		return b;
	}

	// The screen's prefab, its buttons wired as the prefab file holds them.
	private static BUpgradeOverlay prefab()
	{
		var vo = ScriptableObject.CreateInstance<GirlUpgradeVOData>();
		// One sprite per aura and friendly monster entry, named by its Id; the same array serves
		// both panels.
		var art = PlayerEquipsManager.Auras.Values.SelectMany(a => a).Concat(PlayerEquipsManager.FriendlyMonsters.Values.SelectMany(a => a)).Select(a => new Sprite { name = a.Id }).ToArray();
		// It is registered as a prefab, so opening makes an instance, which open() finds with
		// FindObjectOfType.
		Transform o = Host.Prefab(new GameObject("UpgradeScreen", typeof(RectTransform))).transform;
		BUpgradeOverlay screen = o.gameObject.AddComponent<BUpgradeOverlay>();
		button(o, "close").onClick.Listen(screen.Close);
		var scroller = ui<BUpgradeScrollRect>(o).Set("content", ui<RectTransform>(o));
		Transform section = ui<RectTransform>(o);
		Button right = button(o, "right");
		var select = ui<BCharacterSelect>(o).Set("scroller", scroller).Set("navButtons", new[] { right })
			.Set("updateSection", section.gameObject).Set("nameTag", loc(o, "nameTag").GetComponent<TextMeshProUGUI>())
			.Set("ppgImages", new[] { ui<Image>(o), ui<Image>(o), ui<Image>(o) }).Set("fmImages", new[] { ui<Image>(o) }).Set("saImage", ui<Image>(o));
		// right is the only nav button, and it is wired to MoveRight.
		right.onClick.Listen(select.MoveRight);
		Button ability = button(section, "ability");
		ability.onClick.Listen(ability.gameObject.AddComponent<BAbilityUpgrade>().Set("girlVOData", vo)
			.Set("headerLongerCombo", (LocalizedString)"Upgrade/$header_longer_combo").Set("descriptionLongerCombo", (LocalizedString)"Upgrade/$description_longer_combo").UnlockAbility);
		GameObject pfx = ui<RectTransform>(o, "pfx").gameObject;
		// The two aura buttons are indices 0 and 1 in the tests. pfx is the equip marker shared by
		// the aura and skin panels.
		ui<BAuraUpgrade>(section).Set("scroller", scroller).Set("equippedPfx", pfx).Set("selectable", new[] { button(section, "aura"), button(section, "aura") })
			.Set("auraSprites", art).Set("cost", ui<TextMeshProUGUI>(o)).Set("girlVOData", vo).Set("requiresChargeAttack", (LocalizedString)"Upgrade/$requires_charge_attack");
		// Only one button is built for the skins panel here, yet the skin test reaches children 0
		// and 7.
		button(ui<BFriendlyMonsterPurchase>(o, "skins").Set("equippedPfx", pfx).Set("costText", ui<TextMeshProUGUI>(o)).Set("fmSprites", art).transform);
		Transform d = ui<BUpgradeConfirm>(o).transform;
		Button confirm = button(d, "confirm");
		// The confirm dialog's parts; message carries refusals such as not_enough and
		// requires_charge_attack.
		d.GetComponent<BUpgradeConfirm>().Set("itemName", loc(d)).Set("description", loc(d)).Set("image", ui<Image>(d)).Set("price", ui<TextMeshProUGUI>(d))
			.Set("currencyImage", ui<Image>(d)).Set("currencySprites", new Sprite[3]).Set("message", loc(d, "message")).Set("confirm", confirm)
			.Set("confirmLabel", loc(confirm.transform)).Set("close", button(d));
		return screen;
	}

	// Taps the upgrade button, as the game scene wires it, and finds the parts of the screen it made.
	private void open()
	{
		BPlayerInput.Instance.OpenUpgradeScreen();
		// One second passes for the screen to appear. The look-ups pass true, so they include
		// inactive children.
		Host.Run(1f);
		Transform s = Object.FindObjectOfType<BUpgradeOverlay>().transform;
		// Returns the first match by object name; First throws if there is none.
		T named<T>(string _name) where T : Component => s.GetComponentsInChildren<T>(true).First(c => c.name == _name);
		close = named<Button>("close");
		right = named<Button>("right");
		confirm = named<Button>("confirm");
		ability = named<Button>("ability");
		nameTag = named<Localize>("nameTag");
		message = named<Localize>("message");
		// Both aura buttons, in hierarchy order.
		auras = s.GetComponentsInChildren<Button>(true).Where(b => b.name == "aura").ToArray();
		pfx = named<Transform>("pfx").gameObject;
		skins = named<Transform>("skins");
	}

	// The game scene on the map with the girl as the lead, and the screen opened there.
	private void open(PPG _girl)
	{
		PlayerManager.UnlockGirl(_girl);
		PlayerManager.SetActiveGirl(_girl);
		Scene(-1);
		// The prefab is given after the scene loads and before the first open.
		BPlayerInput.Instance.Set("upgradeScreen", prefab());
		open();
	}

	private void buy(Component _item)
	{
		Host.Click(_item.gameObject);
		Host.Click(confirm.gameObject);
	}

	[Fact]
	public void SwitchSkipsLockedGirlAndTellsPanels()
	{
		PlayerManager.UnlockGirl(PPG.Buttercup);
		p.ButtercupAcquiredStats.UnlockAbility(AbiltyType.BiggerCombo);
		open(PPG.Blossom);
		// Blossom owns no ability, so the button is grey. Buttercup owns BiggerCombo, so after the
		// switch it is not.
		Assert.Equal(grey, ability.image.color);

		// Bubbles is locked, so right goes from Blossom straight to Buttercup, and the static
		// current stats follow.
		Host.Click(right.gameObject);
		Assert.Equal(PPG.Buttercup, PlayerManager.GetActiveGirl());
		Assert.Same(p.ButtercupAcquiredStats, BCharacterSelect.CurrentAcquiredStat);
		Assert.Same(DesignValues.Buttercup.BaseStats, BCharacterSelect.CurrentBaseStat);
		Assert.Equal("BUTTERCUP", nameTag.Term);
		Assert.NotEqual(grey, ability.image.color);
	}

	[Fact]
	public void EachOpeningShowsTheLeadOfThatTimeAndKeepsHerAndTheScreenOpensOnlyOnTheMap()
	{
		PlayerManager.UnlockGirl(PPG.Bubbles);
		open(PPG.Blossom);
		// Closing removes the screen within a frame. Reopening after picking Bubbles in the girl
		// select shows her name, so each opening reads the current lead.
		Host.Click(close.gameObject);
		Host.Frame();
		Assert.Null(Object.FindObjectOfType<BUpgradeOverlay>());
		Host.Click(swap.gameObject);
		Host.Run(1f);
		Host.Click(picks[1].gameObject);
		Host.Run(2f);
		open();
		Assert.Equal("BUBBLES", nameTag.Term);
		BUpgradeOverlay screen = Object.FindObjectOfType<BUpgradeOverlay>();
		// Load returns Bubbles, so the lead chosen there was saved.
		screen.SelectTab((int)UpgradeTab.FriendlyMonsters);
		screen.SelectTab((int)UpgradeTab.PPGStats);
		Host.Click(close.gameObject);
		SaveLoadManager.Load();
		Assert.Equal(PPG.Bubbles, PlayerManager.GetActiveGirl());

		// In the Battle state the same call opens nothing.
		BattleManager.CurrentGameState = GameState.Battle;
		BPlayerInput.Instance.OpenUpgradeScreen();
		Host.Frame();
		Assert.Null(Object.FindObjectOfType<BUpgradeOverlay>());
	}

	[Fact]
	public void AbilityRefusedWithoutShardThenBought()
	{
		open(PPG.Bubbles);
		// With no shards the confirm is refused with not_enough. Once one shard is added a second
		// confirm succeeds and leaves 0, so BiggerCombo costs exactly 1.
		buy(ability);
		Assert.False(p.BubblesAcquiredStats[AbiltyType.BiggerCombo]);
		Assert.Equal("Upgrade/$not_enough", message.Term);

		p.AddCurrency(CurrencyType.Shard, 1);
		Host.Click(confirm.gameObject);
		Assert.True(p.BubblesAcquiredStats[AbiltyType.BiggerCombo]);
		Assert.Equal(0, shards);
		Assert.Equal(Color.white, auras[0].image.color);
	}

	[Fact]
	public void AuraLockedThenBoughtThenOwnedOneEquippedFree()
	{
		AcquiredStats stats = p.BlossomAcquiredStats;
		// Aura 0 is owned. Aura 1 needs ChargeAttack, so the confirm is hidden and the message
		// asks for that ability.
		stats.UnlockAura(0);
		p.AddCurrency(CurrencyType.Shard, 150);
		open(PPG.Blossom);
		Host.Click(auras[1].gameObject);
		Assert.Equal("Upgrade/$requires_charge_attack", message.Term);
		Assert.False(confirm.gameObject.activeSelf);

		stats.UnlockAbility(AbiltyType.ChargeAttack);
		// Buying aura 1 spends all 150 shards and shows its Tape sprite. Choosing the owned aura 0
		// equips it at no cost and moves pfx under its button.
		buy(auras[1]);
		Assert.Equal(0, shards);
		Assert.True(stats.UnlockedAuras[1]);
		Assert.Equal("Tape", auras[1].transform.GetChild(0).GetComponent<Image>().sprite.name);

		buy(auras[0]);
		Assert.Equal(0, stats.EquippedAuraIndex);
		Assert.Same(auras[0].transform, pfx.transform.parent);
	}

	[Fact]
	public void SkinBoughtEquippedAndUnequipped()
	{
		// Every skin is unlocked except medic 1, and 250 shards are given. Child 7 is bought for
		// all 250, becomes the equipped Medic at index 1, and reports the all-friendly-monsters
		// achievement at 100.
		foreach (var bits in p.MonsterSkins)
			bits.SetAll(true);
		p.UnlockedMedics[1] = false;
		p.AddCurrency(CurrencyType.Shard, 250);
		open(PPG.Blossom);

		buy(skins.GetChild(7));
		Assert.Equal(0, shards);
		Assert.Equal(FriendlyMonsterType.Medic, p.CurrentFriendlyMonster);
		Assert.Equal(1, p.CurrentFriendlyMonsterSkinIndex);
		Assert.Equal(100, Host.Achievements[GameCenterConstants.ACH_ALL_FMS]);

		// Child 0 is owned and equips a Fighter. Choosing it again unequips it, leaving no monster
		// and hiding pfx.
		buy(skins.GetChild(0));
		Assert.Equal(FriendlyMonsterType.Fighter, p.CurrentFriendlyMonster);

		buy(skins.GetChild(0));
		Assert.Null(p.CurrentFriendlyMonster);
		Assert.False(pfx.activeSelf);
	}
}
