using UnityEngine;

/// <summary>
/// The party on the map: spawns the active girl's agent and walks her back after a battle.
/// </summary>
public class BPlayerNavParty : MonoBehaviour
{
	public static BPlayerNavParty Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void MoveGirlToCenter()
	{
		BattleManager.StartNavigation();
	}

	public void PlayBattleMusic()
	{
	}
}
