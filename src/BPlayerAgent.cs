using System;
using UnityEngine;

/// <summary>
/// The girl in battle; her health is kept in PlayerManager.
/// </summary>
public class BPlayerAgent : BAgent
{
	/// <summary>
	/// The equipped friendly monster beside the girl in battle, or null.
	/// </summary>
	public static GameObject FmInstance;

	/// <summary>
	/// Raised when a hit of hers lands.
	/// </summary>
	public event Action HandleSuccessfulAttack;

	[SerializeField]
	private PPG girl;

	public PPG Girl { get { return girl; } }

	public bool IsAttacking { get; private set; }

	public bool IsCurrentlyCharging { get; private set; }

	public void OnAttackReleased()
	{
	}

	public void FakeZeroOutStamina()
	{
	}

	public void OnBattleStart()
	{
	}

	public void OnBattleWon()
	{
	}

	public void Revive()
	{
	}

	public void PrepareForSuper()
	{
	}
}
