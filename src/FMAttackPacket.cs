/// <summary>
/// A friendly monster's hit, made on behalf of the girl it fights beside.
/// </summary>
public class FMAttackPacket : AttackPacket
{
	public FMAttackPacket(BAgent _source, float _attackStat, float _attackPower)
		: base(_source, _attackStat, _attackPower, false)
	{
	}
}
