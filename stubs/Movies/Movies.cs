// Stand-in for the two movie player plug-ins (MediaPlayerCtrl and MobileMoviePlayer): a movie has
// no picture here; it starts when its object starts, plays for its set length (Length, in seconds
// of real time) with the frames, and then ends.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoReady();

	public delegate void VideoEnd();

	public VideoReady OnReady;

	public VideoEnd OnEnd;

	public float Length = 10f;

	float startedAt = -1f;

	void Start()
	{
		startedAt = Time.unscaledTime;
		OnReady?.Invoke();
	}

	void Update()
	{
		if (startedAt >= 0f && Time.unscaledTime - startedAt >= Length)
		{
			startedAt = -1f;
			OnEnd?.Invoke();
		}
	}
}

public class MobileMoviePlayer : MonoBehaviour
{
	public float Length = 5f;

	float startedAt = -1f;

	void Start()
	{
		startedAt = Time.unscaledTime;
	}

	void Update()
	{
		if (startedAt >= 0f && Time.unscaledTime - startedAt >= Length)
		{
			startedAt = -1f;
			onMovieEnded();
		}
	}

	protected virtual void onMovieEnded()
	{
	}
}
