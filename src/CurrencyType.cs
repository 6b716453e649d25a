/// <summary>
/// The currencies a price can be paid in. Each value's number (Gold 0, Gem 1, Shard 2) picks its
/// icon from BUpgradeConfirm's currencySprites, so reordering the values changes which icon shows.
/// </summary>
public enum CurrencyType
{
	Gold,
	Gem,
	/// <summary>
	/// Reaching a gift objective awards five of these.
	/// </summary>
	Shard
}
