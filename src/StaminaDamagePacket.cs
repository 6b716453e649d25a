/// <summary>
/// A hit that drains the opponent's stamina instead of its health.
/// </summary>
public class StaminaDamagePacket : AttackPacket
{
	public StaminaDamagePacket(BAgent _source, float _attackStat, float _attackPower)
		: base(_source, _attackStat, _attackPower, false)
	{
	}
}
