/// <summary>
/// The charge attack of a girl with an aura equipped.
/// </summary>
public class AuraAttackPacket : AttackPacket
{
	public AuraAttackPacket(BAgent _source, float _attackStat, float _attackPower)
		: base(_source, _attackStat, _attackPower, false)
	{
	}
}
