/// <summary>
/// Two page sides: LEFT_PAGE is 0 and RIGHT_PAGE is 1.
/// </summary>
public enum BBPageColumn
{
	LEFT_PAGE,
	RIGHT_PAGE
}
