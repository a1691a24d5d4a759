/// <summary>
/// Three language values, numbered ENGLISH 0 to SPANISH 2 in declaration order.
/// </summary>
public enum BBLanguage
{
	ENGLISH,
	FRENCH,
	SPANISH
}
