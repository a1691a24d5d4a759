/// <summary>
/// With values 0, 1 and 2 and no Flags attribute, styles don't combine.
/// </summary>
public enum BBTextStyle
{
	NORMAL,
	BOLD,
	ITALIC
}
