using System;

/// <summary>
/// The free gift's timer, kept with the save; the wait grows with each tier.
/// </summary>
public class GiftSpawner
{
	public static GiftSpawner Instance { get; private set; }

	public static TimeSpan[] HoursTillFreeGift = new TimeSpan[]
	{
		TimeSpan.FromHours(6),
		TimeSpan.FromHours(12),
		TimeSpan.FromHours(24)
	};

	public int FreeGiftWaitTier { get; set; }

	/// <summary>
	/// UTC time of the last free gift; the next one is ready HoursTillFreeGift[tier] after it.
	/// </summary>
	public DateTime TimeSinceLastFreeGift { get; set; }

	public GiftSpawner(int _tier, DateTime _lastFreeGift)
	{
		Instance = this;
		FreeGiftWaitTier = _tier;
		TimeSinceLastFreeGift = _lastFreeGift;
	}
}
