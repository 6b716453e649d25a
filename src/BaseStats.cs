using System;

/// <summary>
/// A girl's design stats; BattleManager.CalculateHealth turns Health into hit points.
/// </summary>
[Serializable]
public class BaseStats
{
	public float Health;
	public float Stamina;
	public float Attack;
	public float Shield;

	public BaseStats(float _health, float _stamina, float _attack, float _shield)
	{
		Health = _health;
		Stamina = _stamina;
		Attack = _attack;
		Shield = _shield;
	}
}
