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
}
