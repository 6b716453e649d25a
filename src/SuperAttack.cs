/// <summary>
/// The normal super is the tornado that the notifications call TornadoTrio.
/// </summary>
public enum SuperAttack
{
	NormalSuper,
	TornadoTrio = NormalSuper,
	BlissBlitz
}
