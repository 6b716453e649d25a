/*
 * Manages the aura selection row for the current girl. Start writes the fixed 150 price and wires
 * each button to onAuraClicked with its own index. onAuraClicked builds a BUpgradeConfirm dialog
 * from PlayerEquipsManager.Auras, and without the charge attack that dialog also receives the
 * requiresChargeAttack term. The confirm action marks the aura unlocked and equipped and redraws
 * the list. refreshList matches each button to its sprite by ShopItem.Id and sets its owned and
 * equipped look; it runs from OnAuraSelected and, after the scroller reaches the top, on each girl
 * change.
 */
using I2.Loc;
using System;
using TMPro;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BAuraUpgrade : BBaseUI
{
	[SerializeField]
	private BUpgradeScrollRect scroller;

	[SerializeField]
	private GameObject equippedPfx;

	[SerializeField]
	private Button[] selectable;

	[SerializeField]
	private Sprite[] auraSprites;

	[SerializeField]
	private TextMeshProUGUI cost;

	[SerializeField]
	private GirlUpgradeVOData girlVOData;

	[SerializeField]
	private LocalizedString requiresChargeAttack;

	protected override void Start()
	{
		cost.text = 150u.ToString();
		for (int i = 0; i < selectable.Length; i++)
		{
			Button btn = selectable[i];
			// Copies the loop index so each listener keeps its own value instead of sharing the
			// single loop variable i.
			int curInd = i;
			btn.onClick.AddListener(delegate ()
			{
				onAuraClicked(btn, curInd);
			});
		}
	}

	private void onAuraClicked(Button _self, int _selfIndex)
	{
		if (BCharacterSelect.CurrentAcquiredStat == null)
		{
			return;
		}
		PlayButtonForwardSound();

		string lockedDialog = null;
		bool lockedDialogBool = false;
		if (!BCharacterSelect.CurrentAcquiredStat[AbiltyType.ChargeAttack])
		{
			lockedDialog = requiresChargeAttack.mTerm;
			lockedDialogBool = true;
		}

		bool hasBefore = BCharacterSelect.CurrentAcquiredStat.UnlockedAuras.Get(_selfIndex);
		// Example: an aura not yet owned is offered for 150 shards, while reselecting an owned one
		// costs 0 gems, so equipping is free.
		CurrencyType currencyType = (!hasBefore) ? CurrencyType.Shard : CurrencyType.Gem;
		uint cost = (uint)((!hasBefore) ? 150 : 0);

		// The locked case is folded into the same flag as the already-equipped case.
		bool alreadySelected = lockedDialogBool || BCharacterSelect.CurrentAcquiredStat.EquippedAuraIndex == _selfIndex;

		ShopItem[] currAuraInfos = PlayerEquipsManager.Auras[BCharacterSelect.CurrentGirl];
		ShopItem currAuraInfo = currAuraInfos[_selfIndex];

		// Single throws unless exactly one sprite in auraSprites is named after the item Id.
		Sprite currSprite = auraSprites.Single((arg) => currAuraInfo.Id == arg.name);

		BUpgradeConfirm.InitBuyOrEquipCanvas(
			currAuraInfo.Name,
			currAuraInfo.Description,
			currSprite,
			currencyType,
			cost,
			delegate ()
			{
				// The unlocked bit and equipped index are set before the aura check and the redraw
				// read them.
				BCharacterSelect.CurrentAcquiredStat.UnlockedAuras.Set(_selfIndex, true);
				BCharacterSelect.CurrentAcquiredStat.EquippedAuraIndex = _selfIndex;
				BGameCenterManager.CheckAllAuras();
				if (BCharacterSelect.CurrentAcquiredStat.EquippedAuraIndex != -1)
				{
					refreshList();
				}
				if (UnityEngine.Random.value <= 0.66f)
				{
					BAudioManager.Instance.CreateAndPlayAudio(girlVOData.GetRandomClipForGirl(BCharacterSelect.CurrentGirl), false, 1f, 1f, false, null, AudioType.Sfx, 0.0);
				}
			},
			alreadySelected,
			false,
			lockedDialog
		);
	}

	public void OnAuraSelected()
	{
		refreshList();
		this.scroller.SetToBottom(null);
	}

	private void refreshList()
	{
		if (BCharacterSelect.CurrentAcquiredStat == null)
		{
			return;
		}
		ShopItem[] currAuraInfos = PlayerEquipsManager.Auras[BCharacterSelect.CurrentGirl];
		for (int i = 0; i < this.selectable.Length; i++)
		{
			bool isUnlocked = BCharacterSelect.CurrentAcquiredStat.UnlockedAuras.Get(i);
			// The true argument includes inactive children, and the result also contains the
			// button's own Image, which the loop below skips so only child icons get the aura
			// sprite.
			Image[] images = this.selectable[i].GetComponentsInChildren<Image>(true);
			Image buttonImage = this.selectable[i].GetComponent<Image>();
			ShopItem currAuraInfo = currAuraInfos[i];
			Sprite currSprite = this.auraSprites.Single((Sprite arg) => currAuraInfo.Id == arg.name);
			for (int j = 0; j < images.Length; j++)
			{
				Image image = images[j];
				if (image != buttonImage)
				{
					image.sprite = currSprite;
				}
			}
			BUpgradeOverlay.UpdateButtonAppearance(isUnlocked, i == BCharacterSelect.CurrentAcquiredStat.EquippedAuraIndex, this.selectable[i].gameObject, this.equippedPfx, false);
		}
	}

	private void enableScrollIfAuraUnlocked()
	{
		if (BCharacterSelect.CurrentAcquiredStat != null)
		{
			// Scrolling stays off until the girl's AcquiredStats report an aura unlocked.
			this.scroller.enabled = BCharacterSelect.CurrentAcquiredStat.AuraUnlocked;
		}
	}

	private void OnNewGirlActive(PPG _currentGirl)
	{
		// The list is refreshed only once the scroller reaches the top, and scrolling is then
		// turned back on if the girl's auras are unlocked.
		this.scroller.SetToTop(delegate ()
		{
			this.refreshList();
			this.enableScrollIfAuraUnlocked();
		});
	}
}
