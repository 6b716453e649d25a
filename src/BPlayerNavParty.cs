using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The party on the map: spawns the active girl's agent, replaces it when the active girl
/// changes, walks her back after a battle and plays the music of the state the game is in.
/// </summary>
public class BPlayerNavParty : MonoBehaviour
{
	public static BPlayerNavParty Instance { get; private set; }

	private const float moveToCenterTime = 0.5f;

	// One agent prefab a girl.
	[SerializeField]
	private BPlayerAgent[] girlPrefabs;

	[SerializeField]
	private AudioClip navigationMusic;

	[SerializeField]
	private AudioClip battleMusic;

	private BPlayerAgent girl;

	private void Awake()
	{
		Instance = this;
		BattleManager.HandleStateSwitch += onStateSwitch;
	}

	private void OnDestroy()
	{
		BattleManager.HandleStateSwitch -= onStateSwitch;
	}

	private void Start()
	{
		if (PlayerManager.GetActiveGirl() == PPG.None)
			BGirlSelectOverlay.SpawnGirlSelect(true, true);
	}

	private void Update()
	{
		PPG active = PlayerManager.GetActiveGirl();
		// The old agent goes one frame before the new one comes, as BattleManager's swap waits
		// first for no agent and then for the new one.
		if (girl != null && girl.Girl != active)
		{
			Destroy(girl.gameObject);
		}
		else if (girl == null && active != PPG.None)
		{
			girl = Instantiate(Array.Find(girlPrefabs, g => g.Girl == active), transform);
			// In a battle's swap BattleManager starts the fight again itself.
			if (BattleManager.CurrentGameState != GameState.Limbo)
				BattleManager.StartNavigation();
		}
	}

	public void MoveGirlToCenter()
	{
		girl.transform.DOLocalMoveX(0f, moveToCenterTime).OnComplete(BattleManager.StartNavigation);
	}

	public void PlayBattleMusic()
	{
		BAudioManager.Instance.PlayMusic(battleMusic);
	}

	private void onStateSwitch(GameState _state)
	{
		if (_state == GameState.PreBattle)
			PlayBattleMusic();
		else if (_state == GameState.Navigation)
			BAudioManager.Instance.PlayMusic(navigationMusic);
	}
}
