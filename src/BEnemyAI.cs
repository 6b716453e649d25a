using UnityEngine;

/// <summary>
/// The enemy's decisions in battle, made from its agent's weights.
/// </summary>
public class BEnemyAI<T> : MonoBehaviour where T : BEnemyAgent
{
	public bool PauseAI { get; set; }

	protected T agent;

	protected virtual void Awake()
	{
		agent = GetComponent<T>();
	}
}
