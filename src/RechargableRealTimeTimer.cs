using System;

/// <summary>
/// A recharge measured in real time, so that it goes on while the game is closed.
/// </summary>
public class RechargableRealTimeTimer
{
	public TimeSpan RechargeTime { get; private set; }

	/// <summary>
	/// UTC; MinValue when never used, which leaves the timer charged.
	/// </summary>
	public DateTime LastUsed { get; set; }

	public RechargableRealTimeTimer(TimeSpan _rechargeTime)
	{
		RechargeTime = _rechargeTime;
		LastUsed = DateTime.MinValue;
	}

	/// <summary>
	/// Zero once charged.
	/// </summary>
	public TimeSpan TimeRemaining
	{
		get
		{
			if (LastUsed == DateTime.MinValue)
				return TimeSpan.Zero;
			TimeSpan left = LastUsed + RechargeTime - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	public bool IsCharged
	{
		get { return TimeRemaining == TimeSpan.Zero; }
	}

	/// <summary>
	/// Starts the recharge again from now.
	/// </summary>
	public void Use()
	{
		LastUsed = DateTime.UtcNow;
	}
}
