using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map: its rooms in order, the room the party stands in, and the move to the next.
/// </summary>
public class BWorldMapDragger : MonoBehaviour
{
	public delegate void EnteredNewRoomHandler(RoomNode _current, bool _firstTime);

	public static event EnteredNewRoomHandler HandleEnteredNewRoom;

	public static BWorldMapDragger Instance { get; private set; }

	[SerializeField]
	private List<RoomNode> rooms = new List<RoomNode>();

	public RoomNode CurrentRoom { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void raiseEnteredNewRoom(RoomNode _room, bool _firstTime)
	{
		if (HandleEnteredNewRoom != null)
			HandleEnteredNewRoom(_room, _firstTime);
	}
}
