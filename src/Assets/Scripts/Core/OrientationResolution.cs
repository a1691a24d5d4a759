/// <summary>
/// Three levels ordered Low 0, Standard 1, High 2 for comparisons.
/// </summary>
public enum OrientationResolution
{
	Low,
	Standard,
	High
}
