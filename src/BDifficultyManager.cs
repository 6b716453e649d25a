using UnityEngine;

/// <summary>
/// Scales the enemies: every modifier starts at 1 and rises with each enemy defeated.
/// </summary>
public class BDifficultyManager : MonoBehaviour
{
	public static BDifficultyManager Instance { get; private set; }

	public float DamageModifier { get; private set; } = 1f;
	public float HealthModifier { get; private set; } = 1f;
	public float SpeedModifier { get; private set; } = 1f;
	public float StaminaModifier { get; private set; } = 1f;

	private void Awake()
	{
		Instance = this;
	}

	public void IncrementDifficulty()
	{
		DamageModifier += DesignValues.Combat.DifficultyStep;
		HealthModifier += DesignValues.Combat.DifficultyStep;
		SpeedModifier += DesignValues.Combat.DifficultyStep;
		StaminaModifier += DesignValues.Combat.DifficultyStep;
	}
}
