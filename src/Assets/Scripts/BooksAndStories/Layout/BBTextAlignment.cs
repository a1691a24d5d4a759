/// <summary>
/// Three alignment values: LEFT 0, CENTER 1, JUSTIFY 2.
/// </summary>
public enum BBTextAlignment
{
	LEFT,
	CENTER,
	JUSTIFY
}
