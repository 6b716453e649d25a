using UnityEngine;

/// <summary>
/// The game over screen.
/// </summary>
public class BResultsOverlay : BBaseOverlay
{
	public static BResultsOverlay Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
