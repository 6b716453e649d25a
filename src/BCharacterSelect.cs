/*
 * Runs the character panel of the upgrade screen and publishes the selected girl through the
 * static CurrentGirl, CurrentBaseStat and CurrentAcquiredStat, which the sibling upgrade buttons
 * read. Awake records each portrait's starting x and picks the index of the active girl.
 * OnTabChanged swaps the shown portrait for the tab, and MoveLeft and MoveRight cycle through
 * unlocked girls while the PPGStats tab is open. phaseOutToNext cross-fades and slides portraits
 * with DOTween, blocking further switches until the incoming slide completes. updateActivePPG
 * saves the choice, updates the statics and broadcasts OnNewGirlActive to updateSection.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BCharacterSelect : BBaseUI
{
	/// <summary>
	/// Shared with the other upgrade components; within this class only updateActivePPG assigns
	/// these three.
	/// </summary>
	public static PPG CurrentGirl { get; private set; }

	public static BaseStats CurrentBaseStat { get; private set; }

	public static AcquiredStats CurrentAcquiredStat { get; private set; }

	private const float tweenTime = 0.5f;

	[SerializeField]
	private BUpgradeScrollRect scroller;

	[SerializeField]
	private Button[] navButtons;

	[SerializeField]
	private GameObject updateSection;

	[SerializeField]
	private TextMeshProUGUI nameTag;

	[SerializeField]
	private Image[] ppgImages;

	[SerializeField]
	private Image[] fmImages;

	[SerializeField]
	private Image saImage;

	private int ppgIndex;

	private int fmIndex;

	private Image current;

	private bool allowedToSwitch;

	/// <summary>
	/// Design x position of each portrait, used as the slide target; filled once in Awake.
	/// </summary>
	private Dictionary<Image, float> originalPositions;

	private UpgradeTab currentTab;

	/// <summary>
	/// Tweens of the running transition, completed and killed when the next transition begins.
	/// </summary>
	private LinkedList<Tweener> activeTweens = new LinkedList<Tweener>();

	protected override void Awake()
	{
		base.Awake();
		// Capacity covers every portrait plus the special-attack image; an fm image already in
		// ppgImages is skipped because Dictionary.Add throws on a duplicate key, while saImage is
		// added unconditionally.
		this.originalPositions = new Dictionary<Image, float>(this.ppgImages.Length + this.fmImages.Length + 1);
		foreach (Image image in this.ppgImages)
		{
			this.originalPositions.Add(image, image.transform.localPosition.x);
		}
		foreach (Image image in this.fmImages)
		{
			if (!this.originalPositions.ContainsKey(image))
			{
				this.originalPositions.Add(image, image.transform.localPosition.x);
			}
		}
		this.originalPositions.Add(this.saImage, this.saImage.transform.localPosition.x);
		this.currentTab = UpgradeTab.None;
		// None maps to index 0 like Blossom; any other girl value throws.
		switch (PlayerManager.GetActiveGirl())
		{
			case PPG.None:
			case PPG.Blossom:
				ppgIndex = 0;
				break;
			case PPG.Bubbles:
				ppgIndex = 1;
				break;
			case PPG.Buttercup:
				ppgIndex = 2;
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		fmIndex = 0;
		setNavButtonsActiveStat(true);
		allowedToSwitch = true;
	}

	public void MoveRight()
	{
		// Switching is ignored while the scroller is moving or while a tab other than PPGStats is
		// open.
		if (!this.scroller.InMotion && this.currentTab == UpgradeTab.PPGStats)
		{
			PlayButtonForwardSound();
			this.updatePPGIndex(1);
		}
	}

	public void MoveLeft()
	{
		if (!this.scroller.InMotion && this.currentTab == UpgradeTab.PPGStats)
		{
			PlayButtonForwardSound();
			this.updatePPGIndex(-1);
		}
	}

	private void OnTabChanged(UpgradeTab _tab)
	{
		// Reselecting the current tab does nothing. The other tabs pass -1, which getGirlFromIndex
		// maps to PPG.None, so the girl changes only if PlayerManager.IsGirlUnlocked accepts None.
		if (this.currentTab != _tab)
		{
			switch (_tab)
			{
				case UpgradeTab.PPGStats:
					this.phaseOutToNext(this.ppgImages[this.ppgIndex], 1);
					this.updateActivePPG(this.ppgIndex);
					setNavButtonsActiveStat(true);
					this.nameTag.gameObject.SetActive(true);
					break;
				case UpgradeTab.FriendlyMonsters:
					this.phaseOutToNext(this.fmImages[this.fmIndex], 1);
					this.updateActivePPG(-1);
					setNavButtonsActiveStat(false);
					this.nameTag.gameObject.SetActive(false);
					break;
				case UpgradeTab.SpecialAttacks:
					this.phaseOutToNext(this.saImage, 1);
					this.updateActivePPG(-1);
					setNavButtonsActiveStat(false);
					this.nameTag.gameObject.SetActive(false);
					break;
			}
			this.currentTab = _tab;
		}
	}

	private void phaseOutToNext(Image _next, int _dir)
	{
		if (this.current == _next)
		{
			return;
		}
		// Kill(true) completes each pending tween first, so an interrupted transition leaves its
		// images at their end values.
		foreach (Tweener tweener in this.activeTweens)
		{
			tweener.Kill(true);
		}
		this.activeTweens.Clear();
		if (this.current != null)
		{
			float currentOriginalX = this.originalPositions[this.current];
			activeTweens.AddLast(this.current.DOFade(0f, tweenTime)).Value.SetEase(Ease.InQuad);
			// Killing a fresh move tween with completion snaps the outgoing image to its original
			// x at once, before it slides out to _dir * 100.
			this.current.transform.DOLocalMoveX(currentOriginalX, tweenTime, false).Kill(true);
			activeTweens.AddLast(this.current.transform.DOLocalMoveX(_dir * 100f, tweenTime, false));
		}
		this.allowedToSwitch = false;
		activeTweens.AddLast(_next.DOFade(1f, tweenTime).SetEase(Ease.OutQuad)).Value.SetDelay(0.2f);
		float nextOriginalX = this.originalPositions[_next];
		// The same snap puts the incoming image at -_dir * 100, e.g. -100 when moving right, from
		// where it slides back to its recorded x after a 0.2 s delay while fading in.
		_next.transform.DOLocalMoveX(-1 * _dir * 100f, tweenTime, false).Kill(true);
		// Only this slide's completion re-enables switching, so new input waits about 0.7 s: a 0.2
		// s delay plus the 0.5 s tween.
		activeTweens.AddLast(_next.transform.DOLocalMoveX(nextOriginalX, tweenTime, false)).Value.SetEase(Ease.OutQuad).SetDelay(0.2f).OnComplete(delegate ()
		{
			this.allowedToSwitch = true;
		});
		this.current = _next;
	}

	private void updatePPGIndex(int _dir)
	{
		if (!this.allowedToSwitch)
		{
			return;
		}
		// Normalizes the step to -1 or 1; Unity's Mathf.Sign returns 1 for 0.
		_dir = (int)Mathf.Sign(_dir);
		this.ppgIndex += _dir;
		// Wraps around: with three portraits, index 2 + 1 becomes 0, and 0 - 1 becomes (-1 + 3) %
		// 3 = 2.
		this.ppgIndex = (this.ppgIndex + this.ppgImages.Length) % this.ppgImages.Length;
		PPG girlFromIndex = getGirlFromIndex(this.ppgIndex);
		// A locked girl is skipped by recursing in the same direction until an unlocked one is
		// reached.
		if (!PlayerManager.IsGirlUnlocked(girlFromIndex))
		{
			this.updatePPGIndex(_dir);
			return;
		}
		// Landing back on the current girl leaves the portrait and stats as they are.
		if (girlFromIndex == BCharacterSelect.CurrentGirl)
		{
			return;
		}
		this.phaseOutToNext(this.ppgImages[this.ppgIndex], _dir);
		this.updateActivePPG(this.ppgIndex);
	}

	private void updateFMIndex(int _dir)
	{
		if (!this.allowedToSwitch)
		{
			return;
		}
		_dir = (int)Mathf.Sign(_dir);
		this.fmIndex += _dir;
		this.fmIndex = (this.fmIndex + this.fmImages.Length) % this.fmImages.Length;
		this.phaseOutToNext(this.fmImages[this.fmIndex], _dir);
	}

	private PPG getGirlFromIndex(int _index)
	{
		switch (_index)
		{
			case 0:
				return PPG.Blossom;
			case 1:
				return PPG.Bubbles;
			case 2:
				return PPG.Buttercup;
			default:
				return PPG.None;
		}
	}

	private void updateActivePPG(int _index)
	{
		PPG girlFromIndex = getGirlFromIndex(_index);
		if (!PlayerManager.IsGirlUnlocked(girlFromIndex))
		{
			return;
		}
		PlayerManager.SetActiveGirl(girlFromIndex);
		// The active girl is saved before the statics change and the broadcast goes out.
		SaveLoadManager.Save();
		CurrentGirl = girlFromIndex;
		switch (_index)
		{
			case 0:
				CurrentBaseStat = DesignValues.Blossom.BaseStats;
				CurrentAcquiredStat = PlayerManager.Instance.BlossomAcquiredStats;
				break;
			case 1:
				CurrentBaseStat = DesignValues.Bubbles.BaseStats;
				CurrentAcquiredStat = PlayerManager.Instance.BubblesAcquiredStats;
				break;
			case 2:
				CurrentBaseStat = DesignValues.Buttercup.BaseStats;
				CurrentAcquiredStat = PlayerManager.Instance.ButtercupAcquiredStats;
				break;
			default:
				CurrentBaseStat = null;
				CurrentAcquiredStat = null;
				break;
		}
		if (CurrentGirl != PPG.None)
		{
			this.nameTag.GetComponent<I2.Loc.Localize>().Term = CurrentGirl.ToString().ToUpper();
			// From() plays these tweens in reverse: the tag starts transparent and 25 units
			// higher, then eases into its current alpha and position.
			this.nameTag.DOFade(0f, tweenTime).SetEase(Ease.OutCirc).From();
			this.nameTag.transform.DOLocalMoveY(this.nameTag.transform.localPosition.y + 25f, tweenTime, false).SetEase(Ease.OutCirc).From();
		}
		// BroadcastMessage calls OnNewGirlActive on the components under updateSection that define
		// it, as BAbilityUpgrade and BAuraUpgrade do.
		updateSection.BroadcastMessage("OnNewGirlActive", CurrentGirl);
	}

	private void setNavButtonsActiveStat(bool _active)
	{
		// The navigation arrows show only when requested and when more than one girl is unlocked.
		_active = (_active && PlayerManager.NumberofGirlUnlocked() > 1);
		for (int i = 0; i < this.navButtons.Length; i++)
		{
			this.navButtons[i].gameObject.SetActive(_active);
		}
	}
}
