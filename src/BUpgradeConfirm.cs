using System;
using UnityEngine;

/// <summary>
/// The buy-or-equip dialog of the upgrade screen.
/// </summary>
public class BUpgradeConfirm : BBaseUI
{
	public static BUpgradeConfirm Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public static void InitBuyOrEquipCanvas(string _nameTerm, string _descriptionTerm, Sprite _sprite, CurrencyType _currency, uint _price, Action _onSuccess, bool _alreadyOwned, bool _unequip, string _lockedTerm)
	{
	}
}
