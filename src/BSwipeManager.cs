using UnityEngine;

/// <summary>
/// Turns the pointer's drags into swipes: started where it goes down, ended where it comes up;
/// nothing is reported while it is disabled.
/// </summary>
public class BSwipeManager : MonoBehaviour
{
	public delegate void SwipeHandler(Vector2 _position);

	public static event SwipeHandler HandleSwipeStarted;

	public static event SwipeHandler HandleSwipeEnded;

	public static BSwipeManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
			started(Input.mousePosition);
		else if (Input.GetMouseButtonUp(0))
			ended(Input.mousePosition);
	}

	private void raise(SwipeHandler _handler, Vector2 _position)
	{
		if (_handler != null)
			_handler(_position);
	}

	private void started(Vector2 _position)
	{
		raise(HandleSwipeStarted, _position);
	}

	private void ended(Vector2 _position)
	{
		raise(HandleSwipeEnded, _position);
	}
}
