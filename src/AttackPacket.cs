/// <summary>
/// A hit from one agent to its opponent.
/// </summary>
public class AttackPacket
{
	public const float CriticalMultiplier = 2f;

	public BAgent Source { get; private set; }

	public float Damage { get; private set; }

	public bool IsCritical { get; private set; }

	/// <summary>
	/// The damage is the attacker's stat times the attack's power, doubled for a critical hit; a
	/// negative stat makes the power the damage itself.
	/// </summary>
	public AttackPacket(BAgent _source, float _attackStat, float _attackPower, bool _critical)
	{
		Source = _source;
		IsCritical = _critical;
		Damage = (_attackStat < 0f ? _attackPower : _attackStat * _attackPower) * (_critical ? CriticalMultiplier : 1f);
	}
}
