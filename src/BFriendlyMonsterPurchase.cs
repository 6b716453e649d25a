/*
 * Builds and runs the friendly-monster skin grid. Start uses the first child as a template and
 * lays out 5 rows of monster types by 6 columns of skins, cloning the template for every other
 * cell. Cells beyond a type's unlocked-skins BitArray length are hidden. Visible cells get their
 * sprite from fmSprites by FMShopItem.Id, and their owned or equipped look is applied through
 * BCoroutine.WaitAndPerform with zero delay. Clicking a cell opens BUpgradeConfirm; confirming
 * buys the skin if needed and equips it, or unequips it when it is already equipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BFriendlyMonsterPurchase : BBaseUI
{
	[SerializeField]
	private Sprite[] fmSprites;

	[SerializeField]
	private GameObject equippedPfx;

	[SerializeField]
	private TextMeshProUGUI costText;

	/// <summary>
	/// Maps a row index to the PlayerManager BitArray for that monster type; any index outside 0 to
	/// 4 returns null.
	/// </summary>
	private static BitArray getUnlockedSkins(int _type)
	{
		BitArray result = null;
		switch (_type)
		{
			case 0:
				result = PlayerManager.Instance.UnlockedFighters;
				break;
			case 1:
				result = PlayerManager.Instance.UnlockedMedics;
				break;
			case 2:
				result = PlayerManager.Instance.UnlockedCoaches;
				break;
			case 3:
				result = PlayerManager.Instance.UnlockedGuards;
				break;
			case 4:
				result = PlayerManager.Instance.UnlockedPatrons;
				break;
		}
		return result;
	}

	private static void unlockSkin(int _type, int _skin, Image image, GameObject _equippedPfx)
	{
		BitArray unlockedSkins = getUnlockedSkins(_type);
		// Sets the owned bit, shows the button as owned and equipped, then calls
		// BGameCenterManager.CheckAllFMs.
		unlockedSkins.Set(_skin, true);
		BUpgradeOverlay.UpdateButtonAppearance(true, true, image.gameObject, _equippedPfx, false);
		BGameCenterManager.CheckAllFMs();
	}

	protected override void Start()
	{
		costText.text = 250u.ToString();
		// the first child is the template for every skin button
		Transform templateTransform = this.transform.GetChild(0);
		RectTransform templateRect = templateTransform.GetComponent<RectTransform>();
		// Cells are spaced at 110% of the template's scaled size, leaving a 10% gap.
		float horizontalDisplacement = 1.1f * templateRect.rect.width * templateTransform.localScale.x; // width
		float verticalDisplacement = 1.1f * templateRect.rect.height * templateTransform.localScale.y; // height
		float startingX = templateRect.anchoredPosition.x;
		float startingY = templateRect.anchoredPosition.y;
		List<Image> images = new List<Image>();
		for (int r = 0; r < 5; r++)
		{
			for (int c = 0; c < 6; c++)
			{
				RectTransform buttonRect;
				if (c == 0 && r == 0)
				{
					buttonRect = templateRect;
				}
				else
				{
					GameObject clone = UnityEngine.Object.Instantiate(templateTransform.gameObject, transform, false);
					buttonRect = clone.GetComponent<RectTransform>();
				}
				// Example: cell r=1, c=2 sits at startingX + 2 × verticalDisplacement and
				// startingY − 1 × horizontalDisplacement, with startingX already shifted once by
				// the end of row 0.
				buttonRect.anchoredPosition = new Vector2(startingX + (c * verticalDisplacement), startingY - (r * horizontalDisplacement));
				Button button = buttonRect.GetComponent<Button>();
				Image selfImage = buttonRect.GetComponent<Image>();
				// images is filled row by row, six per row, so the click handler finds a cell
				// again at index r * 6 + c.
				images.Add(selfImage);
				// Copies of r and c give each listener its own row and column.
				int type = r;
				int skin = c;
				Sprite fmSprite = null;
				FMShopItem currFMInfo = null;
				// Columns past the number of skins for this type are hidden, but they still
				// receive a listener below.
				if (c < getUnlockedSkins(r).Length)
				{
					Image[] childImages = button.GetComponentsInChildren<Image>(true);
					FMShopItem[] fmInfo = PlayerEquipsManager.FriendlyMonsters[Utilities.GetEnum<FriendlyMonsterType>(r)];
					currFMInfo = fmInfo[c];
					fmSprite = this.fmSprites.Single((arg) => currFMInfo.Id == arg.name);
					foreach (Image image in childImages)
					{
						if (image != selfImage)
						{
							image.sprite = fmSprite;
						}
					}
					FriendlyMonsterType? currentFriendlyMonster = PlayerManager.Instance.CurrentFriendlyMonster;
					// True only for the equipped monster type together with its equipped skin
					// index.
					bool isCurrentSelected = (currentFriendlyMonster != null && Utilities.GetIndex(currentFriendlyMonster.Value) == r) && c == PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex;
					BCoroutine.WaitAndPerform(delegate ()
					{
						if (isCurrentSelected)
						{
							BUpgradeOverlay.UpdateButtonAppearance(true, true, selfImage.gameObject, this.equippedPfx, false);
							return;
						}
						BUpgradeOverlay.UpdateButtonAppearance(getUnlockedSkins(type).Get(skin), false, selfImage.gameObject, this.equippedPfx, false);
					}, 0f);
				}
				else
				{
					buttonRect.gameObject.SetActive(false);
				}
				button.onClick.AddListener(delegate ()
				{
					this.PlayButtonForwardSound();
					FriendlyMonsterType fmToSelect = Utilities.GetEnum<FriendlyMonsterType>(type);
					bool unlockedAlready = getUnlockedSkins(type).Get(skin);
					CurrencyType currencyType = (!unlockedAlready) ? CurrencyType.Shard : CurrencyType.Gem;
					uint cost = (uint)((!unlockedAlready) ? 250 : 0);
					// The equipped check compares both the monster type and the skin index.
					bool selectedCurrentlyEquipped = PlayerManager.Instance.CurrentFriendlyMonster == fmToSelect && PlayerManager.Instance.CurrentFriendlyMonster != null && PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex == skin;
					Action onBuySuccessOrEquip = delegate ()
					{
						if (!unlockedAlready)
						{
							unlockSkin(type, skin, selfImage, this.equippedPfx);
						}
						FriendlyMonsterType? currentFriendlyMonster = PlayerManager.Instance.CurrentFriendlyMonster;
						if (currentFriendlyMonster != null)
						{
							int typeIndex = Utilities.GetIndex(currentFriendlyMonster.Value);
							// Example: an equipped type at index 2 with skin 3 gives images[2 * 6
							// + 3] = images[15], which is reset to owned but not equipped before
							// the new choice is marked.
							int index = typeIndex * 6 + PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex;
							BUpgradeOverlay.UpdateButtonAppearance(true, false, images[index].gameObject, this.equippedPfx, false);
						}
						// Clicking the equipped skin unequips it: the type is cleared, the index
						// becomes -1, and the equipped effect is hidden.
						if (selectedCurrentlyEquipped)
						{
							PlayerManager.Instance.CurrentFriendlyMonster = null;
							PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex = -1;
							BUpgradeOverlay.UpdateButtonAppearance(true, false, selfImage.gameObject, this.equippedPfx, false);
							this.equippedPfx.SetActive(false);
							return;
						}
						PlayerManager.Instance.CurrentFriendlyMonster = fmToSelect;
						PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex = skin;
						BUpgradeOverlay.UpdateButtonAppearance(true, true, selfImage.gameObject, this.equippedPfx, false);
					};
					BUpgradeConfirm.InitBuyOrEquipCanvas(currFMInfo.Name, currFMInfo.Description, fmSprite, currencyType, cost, onBuySuccessOrEquip, false, selectedCurrentlyEquipped, null);
				});
			}
			// Each row starts 0.48 horizontal displacements further left than the row above it.
			startingX -= 0.48f * horizontalDisplacement;
		}
	}
}
