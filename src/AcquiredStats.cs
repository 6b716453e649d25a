using System.Collections;

/// <summary>
/// What one girl has gained: her abilities, and one aura bit for each of
/// PlayerEquipsManager.Auras' ten items.
/// </summary>
public class AcquiredStats
{
	public const int AuraCount = 10;

	private readonly BitArray abilities = new BitArray(System.Enum.GetValues(typeof(AbiltyType)).Length);

	public BitArray UnlockedAuras { get; private set; }

	/// <summary>
	/// -1 while no aura is equipped.
	/// </summary>
	public int EquippedAuraIndex { get; set; }

	public AcquiredStats()
	{
		UnlockedAuras = new BitArray(AuraCount);
		EquippedAuraIndex = -1;
	}

	public bool this[AbiltyType _ability]
	{
		get { return abilities.Get((int)_ability); }
	}

	/// <summary>
	/// Auras power the charge attack, so they are of use once the girl has the Charge Attack.
	/// </summary>
	public bool AuraUnlocked
	{
		get { return this[AbiltyType.ChargeAttack]; }
	}

	public void UnlockAbility(AbiltyType _ability)
	{
		abilities.Set((int)_ability, true);
	}

	public void UnlockAura(int _index)
	{
		UnlockedAuras.Set(_index, true);
	}
}
