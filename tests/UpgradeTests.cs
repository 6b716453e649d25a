using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
	private static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);
	private Button right, confirm, ability;
	private Localize nameTag, message;
	private Button[] auras;
	private GameObject pfx;
	private Transform skins;
	private PlayerManager p => PlayerManager.Instance;
	private int shards => p.GetBalance(CurrencyType.Shard);

	private static T ui<T>(Transform _parent) where T : Component
	{
		GameObject go = new GameObject("ui", typeof(RectTransform));
		go.transform.SetParent(_parent, false);
		return go.AddComponent<T>();
	}

	private static Localize loc(Transform _parent) => ui<TextMeshProUGUI>(_parent).gameObject.AddComponent<Localize>();

	private static Button button(Transform _parent)
	{
		Button b = ui<Image>(_parent).gameObject.AddComponent<Button>();
		ui<Image>(b.transform);
		return b;
	}

	// The screen as the game scene holds it, opened on the heroes tab.
	private void open(PPG _girl)
	{
		PlayerManager.UnlockGirl(_girl);
		PlayerManager.SetActiveGirl(_girl);
		var vo = ScriptableObject.CreateInstance<GirlUpgradeVOData>();
		var art = PlayerEquipsManager.Auras.Values.SelectMany(a => a).Concat(PlayerEquipsManager.FriendlyMonsters.Values.SelectMany(a => a)).Select(a => new Sprite { name = a.Id }).ToArray();
		GameObject screen = null;
		Load(delegate
		{
			Add<BAudioManager>();
			Add<BCoroutine>();
			screen = Add<BUpgradeOverlay>().gameObject;
			screen.SetActive(false);
			Transform o = screen.transform;
			var scroller = ui<BUpgradeScrollRect>(o).Set("content", ui<RectTransform>(o));
			Transform section = ui<RectTransform>(o);
			right = button(o);
			nameTag = loc(o);
			var select = ui<BCharacterSelect>(o).Set("scroller", scroller).Set("navButtons", new[] { right })
				.Set("updateSection", section.gameObject).Set("nameTag", nameTag.GetComponent<TextMeshProUGUI>())
				.Set("ppgImages", new[] { ui<Image>(o), ui<Image>(o), ui<Image>(o) }).Set("fmImages", new[] { ui<Image>(o) }).Set("saImage", ui<Image>(o));
			right.onClick.AddListener(select.MoveRight);
			ability = button(section);
			ability.onClick.AddListener(ability.gameObject.AddComponent<BAbilityUpgrade>().Set("girlVOData", vo)
				.Set("headerLongerCombo", (LocalizedString)"Upgrade/$header_longer_combo").Set("descriptionLongerCombo", (LocalizedString)"Upgrade/$description_longer_combo").UnlockAbility);
			auras = new[] { button(section), button(section) };
			pfx = new GameObject("pfx");
			ui<BAuraUpgrade>(section).Set("scroller", scroller).Set("equippedPfx", pfx).Set("selectable", auras).Set("auraSprites", art)
				.Set("cost", ui<TextMeshProUGUI>(o)).Set("girlVOData", vo).Set("requiresChargeAttack", (LocalizedString)"Upgrade/$requires_charge_attack");
			skins = ui<BFriendlyMonsterPurchase>(o).Set("equippedPfx", pfx).Set("costText", ui<TextMeshProUGUI>(o)).Set("fmSprites", art).transform;
			button(skins);
			Transform d = ui<BUpgradeConfirm>(o).transform;
			confirm = button(d);
			message = loc(d);
			d.GetComponent<BUpgradeConfirm>().Set("itemName", loc(d)).Set("description", loc(d)).Set("image", ui<Image>(d)).Set("price", ui<TextMeshProUGUI>(d))
				.Set("currencyImage", ui<Image>(d)).Set("currencySprites", new Sprite[3]).Set("message", message).Set("confirm", confirm)
				.Set("confirmLabel", loc(confirm.transform)).Set("close", button(d));
		});
		screen.SetActive(true);
		Host.Run(1f);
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
		Assert.Equal(grey, ability.image.color);

		Host.Click(right.gameObject);
		Assert.Equal(PPG.Buttercup, PlayerManager.GetActiveGirl());
		Assert.Same(p.ButtercupAcquiredStats, BCharacterSelect.CurrentAcquiredStat);
		Assert.Same(DesignValues.Buttercup.BaseStats, BCharacterSelect.CurrentBaseStat);
		Assert.Equal("BUTTERCUP", nameTag.Term);
		Assert.NotEqual(grey, ability.image.color);
	}

	[Fact]
	public void AbilityRefusedWithoutShardThenBought()
	{
		open(PPG.Bubbles);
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
		stats.UnlockAura(0);
		p.AddCurrency(CurrencyType.Shard, 150);
		open(PPG.Blossom);
		Host.Click(auras[1].gameObject);
		Assert.Equal("Upgrade/$requires_charge_attack", message.Term);
		Assert.False(confirm.gameObject.activeSelf);

		stats.UnlockAbility(AbiltyType.ChargeAttack);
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

		buy(skins.GetChild(0));
		Assert.Equal(FriendlyMonsterType.Fighter, p.CurrentFriendlyMonster);

		buy(skins.GetChild(0));
		Assert.Null(p.CurrentFriendlyMonster);
		Assert.False(pfx.activeSelf);
	}
}
