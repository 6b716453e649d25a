using UnityEngine;

/// <summary>
/// The first scene's flow, kept across scenes.
/// </summary>
public class BBootupFlowManager : MonoBehaviour
{
	public void OnCnVidEnded()
	{
	}
}
