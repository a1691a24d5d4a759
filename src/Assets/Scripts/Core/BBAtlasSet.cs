/// <summary>
/// Serializable lets Unity save these three UIAtlas references inside a component.
/// </summary>
[System.Serializable]
public class BBAtlasSet
{
	public UIAtlas referenceAtlas;
	public UIAtlas mediumRezAtlas;
	public UIAtlas highRezAtlas;
}
