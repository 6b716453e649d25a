/// <summary>
/// The charge attack of a girl with an aura equipped.
/// </summary>
public class AuraAttackPacket : AttackPacket
{
	public int AuraIndex { get; private set; }

	public AuraAttackPacket(BAgent _source, float _attackStat, float _attackPower, int _auraIndex)
		: base(_source, _attackStat, _attackPower, false)
	{
		AuraIndex = _auraIndex;
	}
}
