using UnityEngine;

/// <summary>
/// The battle and navigation buttons: attack, block, super and character swap.
/// </summary>
public class BPlayerInput : MonoBehaviour
{
	public static BPlayerInput Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void EnableAttackButton()
	{
	}

	public void DisableAttackButton()
	{
	}

	public void EnableBlockButton()
	{
	}

	public void DisableBlockButton()
	{
	}

	public void OnBlockReleased()
	{
	}

	public void SwitchToBattleUI(bool _animate)
	{
	}

	public void SwitchToNavUI(bool _animate)
	{
	}

	public void SwitchToSuperUI()
	{
	}

	public void SwitchFromSuperUI()
	{
	}

	public Vector3 StaminaBarPosition()
	{
		return Vector3.zero;
	}

	public Vector3 CharacterSwapPosition()
	{
		return Vector3.zero;
	}
}
