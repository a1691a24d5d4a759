/// <summary>
/// Three marketplace values; DEFAULT is 0, the value of an unset field.
/// </summary>
public enum BBMarketplace
{
	DEFAULT,
	AMAZON,
	GOOGLEPLAY
}
