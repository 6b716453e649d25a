using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The battle and navigation buttons: attack and block (held), super and character swap. While
/// the tutorial runs it may hold the buttons off or keep block held, and it hears every press.
/// </summary>
public class BPlayerInput : MonoBehaviour
{
	public static BPlayerInput Instance { get; private set; }

	private const float switchTime = 0.25f;

	[SerializeField]
	private Button attackButton;

	[SerializeField]
	private Button blockButton;

	[SerializeField]
	private Button superButton;

	[SerializeField]
	private Button characterSwapButton;

	[SerializeField]
	private Transform staminaBar;

	[SerializeField]
	private BUpgradeOverlay upgradeScreen;

	private static BTutorialManager tutorial { get { return BTutorialManager.Instance; } }

	private void Awake()
	{
		Instance = this;
		hold(attackButton, onAttackPressed, delegate { BattleManager.PlayerPartyLead.OnAttackReleased(); });
		hold(blockButton, onBlockPressed, OnBlockReleased);
		superButton.onClick.AddListener(onSuperPressed);
		characterSwapButton.onClick.AddListener(onCharacterSwapPressed);
		// The game starts on the map; the tutorial switches the buttons itself in its Start.
		SwitchToNavUI(false);
	}

	private static void hold(Button _button, UnityAction _pressed, UnityAction _released)
	{
		EventTrigger trigger = _button.gameObject.AddComponent<EventTrigger>();
		foreach (EventTriggerType type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
		{
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
			UnityAction call = type == EventTriggerType.PointerDown ? _pressed : _released;
			entry.callback.AddListener(delegate { call(); });
			trigger.triggers.Add(entry);
		}
	}

	private void Update()
	{
		if (Input.anyKeyDown)
			pressed();
	}

	// Every press is the input that the tutorial may be waiting for, even one that it holds off.
	private static BTutorialManager pressed()
	{
		if (tutorial != null)
			tutorial.InputPressed = true;
		return tutorial;
	}

	private void onAttackPressed()
	{
		BTutorialManager t = pressed();
		if (attackButton.interactable && (t == null || !t.ForceDisableAttack))
			BattleManager.PlayerPartyLead.OnAttackPressed();
	}

	private void onBlockPressed()
	{
		BTutorialManager t = pressed();
		if (!blockButton.interactable || (t != null && t.ForceDisableBlock))
			return;
		if (t != null)
			t.BlockInputIsDown = true;
		BattleManager.PlayerPartyLead.OnBlockPressed();
	}

	/// <summary>
	/// While the tutorial keeps block held, lifting the finger does nothing; the tutorial calls
	/// this itself when the block is to drop.
	/// </summary>
	public void OnBlockReleased()
	{
		if (tutorial != null)
		{
			if (tutorial.ForceKeepBlockButtonHeldDown)
				return;
			tutorial.BlockInputIsDown = false;
		}
		BattleManager.PlayerPartyLead.OnBlockReleased();
	}

	private void onSuperPressed()
	{
		pressed();
		SuperAttack? super = PlayerManager.Instance.EquippedSuperAttack;
		RechargableRealTimeTimer timer = super.HasValue ? PlayerManager.GetSuperAttackHandle(super.Value) : null;
		if (!BattleManager.InBattle || timer == null || !timer.IsCharged)
			return;
		timer.Use();
		SaveLoadManager.Save();
		BattleManager.PerformSuperAttack(super.Value);
	}

	private void onCharacterSwapPressed()
	{
		pressed();
		if (BattleManager.CurrentGameState == GameState.Navigation)
			BGirlSelectOverlay.SpawnGirlSelect(false, false);
	}

	/// <summary>
	/// The upgrade button's call. The screen is made anew from its prefab each time, so its hero
	/// switcher starts from the lead of this opening; like the swap, it opens only on the map.
	/// </summary>
	public void OpenUpgradeScreen()
	{
		if (BattleManager.CurrentGameState == GameState.Navigation)
			Instantiate(upgradeScreen);
	}

	public void EnableAttackButton()
	{
		attackButton.interactable = true;
	}

	public void DisableAttackButton()
	{
		attackButton.interactable = false;
	}

	public void EnableBlockButton()
	{
		blockButton.interactable = true;
	}

	public void DisableBlockButton()
	{
		blockButton.interactable = false;
	}

	public void SwitchToBattleUI(bool _animate)
	{
		showBattleButtons(true, _animate);
		show(characterSwapButton, false, _animate);
	}

	public void SwitchToNavUI(bool _animate)
	{
		showBattleButtons(false, _animate);
		show(characterSwapButton, true, _animate);
	}

	public void SwitchToSuperUI()
	{
		showBattleButtons(false, true);
	}

	/// <summary>
	/// Brings the battle buttons back only while a fight is on; a super that ended the fight
	/// leaves the map's buttons.
	/// </summary>
	public void SwitchFromSuperUI()
	{
		if (BattleManager.InBattle || BattleManager.CurrentGameState == GameState.PreBattle)
			showBattleButtons(true, true);
	}

	private void showBattleButtons(bool _show, bool _animate)
	{
		show(attackButton, _show, _animate);
		show(blockButton, _show, _animate);
		show(superButton, _show && PlayerManager.Instance.EquippedSuperAttack.HasValue, _animate);
	}

	// Animated, a button scales in or out; otherwise it shows or hides at once.
	private static void show(Button _button, bool _show, bool _animate)
	{
		GameObject go = _button.gameObject;
		go.transform.DOKill();
		if (!_animate)
		{
			go.SetActive(_show);
			go.transform.localScale = Vector3.one;
			return;
		}
		if (!go.activeSelf)
			go.transform.localScale = Vector3.zero;
		go.SetActive(true);
		go.transform.DOScale(_show ? 1f : 0f, switchTime).OnComplete(delegate
		{
			go.SetActive(_show);
		});
	}

	public Vector3 StaminaBarPosition()
	{
		return staminaBar.position;
	}

	public Vector3 CharacterSwapPosition()
	{
		return characterSwapButton.transform.position;
	}
}
