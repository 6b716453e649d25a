/*
 * Drives one ability-unlock button for the girl selected in BCharacterSelect. UnlockAbility picks
 * the localized header and description terms for the serialized ability. It then plays the forward
 * sound and opens BUpgradeConfirm with a price of 1 shard. The confirm action unlocks the ability
 * on the current AcquiredStats and recolors the button; for BiggerCombo it also unlocks aura 0 and
 * refreshes BAuraUpgrade. OnNewGirlActive, broadcast by BCharacterSelect on each girl change,
 * re-reads the unlock state.
 */
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BAbilityUpgrade : BBaseUI
{
	[SerializeField]
	private AbiltyType ability;

	[SerializeField]
	private Sprite unlockedButtonSprite;

	[SerializeField]
	private GirlUpgradeVOData girlVOData;

	[SerializeField]
	private LocalizedString headerLongerCombo;
	[SerializeField]
	private LocalizedString descriptionLongerCombo;
	[SerializeField]
	private LocalizedString headerChargeAttack;
	[SerializeField]
	private LocalizedString descriptionChargeAttack;
	[SerializeField]
	private LocalizedString headerCounterattack;
	[SerializeField]
	private LocalizedString descriptionCounterattack;

	private void updateImageForUnlocked()
	{
		// Skips the lookup when no girl is selected; updateActivePPG leaves CurrentAcquiredStat
		// null in that case.
		if (BCharacterSelect.CurrentGirl == PPG.None)
		{
			return;
		}

		if (BCharacterSelect.CurrentAcquiredStat[ability])
		{
			BUpgradeOverlay.UpdateButtonAppearance(true, true, gameObject, null, false, new Color(0.9607843f, 0.2901961f, 0.49411765f));
		}
		else
		{
			BUpgradeOverlay.UpdateButtonAppearance(false, false, gameObject, null, false);
		}
	}

	public void UnlockAbility()
	{
		if (BCharacterSelect.CurrentAcquiredStat != null)
		{
			string name = string.Empty;
			string description = string.Empty;

			// An ability value outside these three cases leaves both terms empty.
			switch (ability)
			{
				case AbiltyType.BiggerCombo:
					name = headerLongerCombo.mTerm;
					description = descriptionLongerCombo.mTerm;
					break;
				case AbiltyType.ChargeAttack:
					name = headerChargeAttack.mTerm;
					description = descriptionChargeAttack.mTerm;
					break;
				case AbiltyType.Counter:
					name = headerCounterattack.mTerm;
					description = descriptionCounterattack.mTerm;
					break;
			}

			PlayButtonForwardSound();

			// The delegate is the confirm action handed to BUpgradeConfirm; the flag after it is
			// this ability's current unlock state.
			BUpgradeConfirm.InitBuyOrEquipCanvas(
				name,
				description,
				null,
				CurrencyType.Shard,
				1u,
				delegate ()
				{
					BCharacterSelect.CurrentAcquiredStat.UnlockAbility(ability);
					updateImageForUnlocked();
					// Unlocking BiggerCombo also grants the first aura, and FindObjectOfType
					// redraws the aura list and scrolls it down, so a BAuraUpgrade must exist in
					// the scene.
					if (ability == AbiltyType.BiggerCombo)
					{
						BCharacterSelect.CurrentAcquiredStat.UnlockAura(0);
						FindObjectOfType<BAuraUpgrade>().OnAuraSelected();
					}
					// The girl's voice line plays on roughly two out of three confirmations, when
					// Random.value is at or below 0.66.
					if (UnityEngine.Random.value <= 0.66f)
					{
						BAudioManager.Instance.CreateAndPlayAudio(girlVOData.GetRandomClipForGirl(BCharacterSelect.CurrentGirl), false, 1f, 1f, false, null, AudioType.Sfx, 0.0);
					}
				},
				BCharacterSelect.CurrentAcquiredStat[ability],
				false,
				null
			);

		}
	}

	private void OnNewGirlActive(PPG _currentGirl)
	{
		updateImageForUnlocked();
	}
}
