using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The world map: its rooms in order, the room the party stands in, and the move to the next.
/// The map slides under the party; past the scene's last room the rooms come round again, each
/// placed one room further on, so the map goes on as far as the progress runs.
/// </summary>
public class BWorldMapDragger : MonoBehaviour
{
	public delegate void EnteredNewRoomHandler(RoomNode _current, bool _firstTime);

	public static event EnteredNewRoomHandler HandleEnteredNewRoom;

	public static BWorldMapDragger Instance { get; private set; }

	private const float moveTime = 0.75f;

	[SerializeField]
	private List<RoomNode> rooms = new List<RoomNode>();

	// The enemies that a room coming round again may hold.
	[SerializeField]
	private List<BEnemyAgent> enemyPrefabs = new List<BEnemyAgent>();

	[SerializeField]
	private AudioClip meetGirlVO;

	[SerializeField]
	private AudioClip meetBlissVO;

	private Vector3 roomSpacing;
	private int roomsEntered = 1;
	private Vector2 swipeStart;
	private bool moving;

	public RoomNode CurrentRoom { get; private set; }

	private void Awake()
	{
		Instance = this;
		roomSpacing = rooms[1].transform.position - rooms[0].transform.position;
		CurrentRoom = rooms[0];
		foreach (RoomNode room in rooms)
			room.SetCurrent(room == CurrentRoom);
		EnvironmentManager.SetEnvironmentBasedOnProgress(PlayerManager.Instance.Progress);
		BSwipeManager.HandleSwipeStarted += onSwipeStarted;
		BSwipeManager.HandleSwipeEnded += onSwipeEnded;
	}

	private void OnDestroy()
	{
		BSwipeManager.HandleSwipeStarted -= onSwipeStarted;
		BSwipeManager.HandleSwipeEnded -= onSwipeEnded;
	}

	private void onSwipeStarted(Vector2 _position)
	{
		swipeStart = _position;
	}

	private void onSwipeEnded(Vector2 _position)
	{
		// Only a swipe to the left walks on, and only in navigation.
		if (!moving && BattleManager.CurrentGameState == GameState.Navigation && swipeStart.x - _position.x > Screen.width * DesignValues.World.MinSwipe)
			moveToNextRoom();
	}

	private void moveToNextRoom()
	{
		RoomNode next = rooms[(rooms.IndexOf(CurrentRoom) + 1) % rooms.Count];
		bool firstTime = roomsEntered++ < rooms.Count;
		if (!firstTime)
			bringRoundAgain(next);
		moving = true;
		float shift = next.Handle.position.x - CurrentRoom.Handle.position.x;
		transform.DOMoveX(transform.position.x - shift, moveTime).OnComplete(delegate
		{
			enter(next, firstTime);
		});
	}

	/// <summary>
	/// A room coming round again is placed past the current one, with or without a new enemy; a
	/// room where a girl is to be met holds none.
	/// </summary>
	private void bringRoundAgain(RoomNode _room)
	{
		PlayerManager player = PlayerManager.Instance;
		_room.transform.position = CurrentRoom.transform.position + roomSpacing;
		if (Random.value < DesignValues.World.EnemyRoomChance && !player.Objectives.CheckIfReachedNarrativeObjective(player.Progress + ObjectiveManager.ProgressPerRoom))
		{
			_room.Enemies.Add(Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Count)], _room.Handle));
			_room.SetCurrent(false);
		}
	}

	private void enter(RoomNode _room, bool _firstTime)
	{
		moving = false;
		CurrentRoom.SetCurrent(false);
		CurrentRoom = _room;
		_room.SetCurrent(true);
		PlayerManager player = PlayerManager.Instance;
		player.Progress += ObjectiveManager.ProgressPerRoom;
		EnvironmentManager.EnvironmentType was = EnvironmentManager.CurrentEnvironment;
		EnvironmentManager.SetEnvironmentBasedOnProgress(player.Progress);
		checkObjectives(player);
		// The character swap lesson comes on the first entry into the volcano.
		if (was != EnvironmentManager.EnvironmentType.Volcano && EnvironmentManager.CurrentEnvironment == EnvironmentManager.EnvironmentType.Volcano && !BTutorialManager.ShownCharacterSwap)
			BTutorialManager.PauseForCharacterSwap();
		SaveLoadManager.Save();
		raiseEnteredNewRoom(_room, _firstTime);
		if (_room.Enemies.Count > 0)
			BattleManager.StartBattle();
	}

	private void checkObjectives(PlayerManager _player)
	{
		ObjectiveManager objectives = _player.Objectives;
		if (objectives.CheckIfReachedNarrativeObjective(_player.Progress))
		{
			objectives.UpdateNextNarrativeObject();
			// The girl met next is the first one not yet unlocked in the cycle that the first
			// encounters' table follows (Blossom, Bubbles, Buttercup); with all three, it is Bliss.
			PPG girl = PlayerManager.GetActiveGirl();
			for (int i = 0; i < 2 && PlayerManager.IsGirlUnlocked(girl); i++)
				girl = girl == PPG.Buttercup ? PPG.Blossom : girl + 1;
			if (!PlayerManager.IsGirlUnlocked(girl))
			{
				NarrativeDialogueTree.DoDialogBetweenCurrentAnd(girl, meetGirlVO, delegate
				{
					PlayerManager.UnlockGirl(girl);
					SaveLoadManager.Save();
				});
			}
			else
			{
				NarrativeDialogueTree.DoDialogWithBliss(meetBlissVO, delegate
				{
					_player.MeetBliss();
					SaveLoadManager.Save();
				});
			}
		}
		if (objectives.CheckIfReachedGiftObjective(_player.Progress))
		{
			objectives.UpdateNextGiftObjective();
			_player.AddCurrency(CurrencyType.Shard, DesignValues.Rewards.GiftObjectiveShards);
		}
	}

	private void raiseEnteredNewRoom(RoomNode _room, bool _firstTime)
	{
		if (HandleEnteredNewRoom != null)
			HandleEnteredNewRoom(_room, _firstTime);
	}
}
