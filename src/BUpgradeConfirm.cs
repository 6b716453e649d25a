using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buy-or-equip dialog of the upgrade screen: it shows an item and, once confirmed, takes its
/// price and calls the item's action.
/// </summary>
public class BUpgradeConfirm : BBaseUI
{
	private const string buyTerm = "Upgrade/$buy";
	private const string equipTerm = "Upgrade/$equip";
	private const string unequipTerm = "Upgrade/$unequip";
	private const string notEnoughTerm = "Upgrade/$not_enough";

	public static BUpgradeConfirm Instance { get; private set; }

	[SerializeField]
	private Localize itemName;
	[SerializeField]
	private Localize description;
	[SerializeField]
	private Image image;
	[SerializeField]
	private TextMeshProUGUI price;
	// The currency's icon, under the price so that both make way for the message.
	[SerializeField]
	private Image currencyImage;
	// One for each CurrencyType, in its order.
	[SerializeField]
	private Sprite[] currencySprites;
	// Shown in the price's place: a locked item's requirement, or a balance short of the price.
	[SerializeField]
	private Localize message;
	[SerializeField]
	private Button confirm;
	[SerializeField]
	private Localize confirmLabel;
	[SerializeField]
	private Button close;

	private CurrencyType currency;
	private int cost;
	private Action onSuccess;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		confirm.onClick.AddListener(onConfirm);
		close.onClick.AddListener(delegate
		{
			gameObject.SetActive(false);
		});
		// Hidden until an item opens it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// With _alreadyOwned there is nothing to confirm; _unequip makes the action an unequip; a
	/// locked term shows in the price's place.
	/// </summary>
	public static void InitBuyOrEquipCanvas(string _nameTerm, string _descriptionTerm, Sprite _sprite, CurrencyType _currency, uint _price, Action _onSuccess, bool _alreadyOwned, bool _unequip, string _lockedTerm)
	{
		BUpgradeConfirm d = Instance;
		d.gameObject.SetActive(true);
		d.currency = _currency;
		d.cost = (int)_price;
		d.onSuccess = _onSuccess;
		d.itemName.Term = _nameTerm;
		d.description.Term = _descriptionTerm;
		d.image.sprite = _sprite;
		d.price.text = _price.ToString();
		d.currencyImage.sprite = d.currencySprites[(int)_currency];
		d.showMessage(_lockedTerm);
		d.confirm.gameObject.SetActive(!_alreadyOwned);
		d.confirmLabel.Term = _unequip ? unequipTerm : _price == 0 ? equipTerm : buyTerm;
	}

	private void showMessage(string _term)
	{
		price.gameObject.SetActive(_term == null);
		message.gameObject.SetActive(_term != null);
		message.Term = _term;
	}

	private void onConfirm()
	{
		if (!PlayerManager.Instance.TrySpend(currency, cost))
		{
			showMessage(notEnoughTerm);
			return;
		}
		gameObject.SetActive(false);
		onSuccess();
		// Saved after the action, so the save holds the item with what it cost.
		SaveLoadManager.Save();
	}
}
