using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One room of the world map: where the party stands in it, and its enemies.
/// </summary>
public class RoomNode : MonoBehaviour
{
	[SerializeField]
	private Transform handle;

	[SerializeField]
	private List<BEnemyAgent> enemies = new List<BEnemyAgent>();

	public Transform Handle { get { return handle; } }

	public List<BEnemyAgent> Enemies { get { return enemies; } }

	/// <summary>
	/// The room's enemies are active only while it is the current room, so the battle finds only
	/// the enemy that the party faces.
	/// </summary>
	public void SetCurrent(bool _current)
	{
		foreach (BEnemyAgent enemy in enemies)
			enemy.gameObject.SetActive(_current);
	}
}
