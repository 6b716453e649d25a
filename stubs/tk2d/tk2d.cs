// Stand-in for the 2D Toolkit plug-in (tk2d): a sprite with a colour and bounds, and the camera
// that knows the game's native resolution. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	private Color _color = Color.white;

	[SerializeField]
	private Vector3 size = new Vector3(100f, 100f, 0f);

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>The sprite's bounds in its own space, centred on its object.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, size);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance { get; private set; }

	public int nativeResolutionWidth = 1920;

	void Awake()
	{
		Instance = this;
	}
}
