using System.Collections;

// an ordered set: items keep the order they were first added in, without duplicates
public class BBMutableSet
{
	private ArrayList items = new ArrayList();

	public void Add(object item)
	{
		if (!items.Contains(item)) {
			items.Add(item);
		}
	}

	public void Remove(object item)
	{
		items.Remove(item);
	}

	public void AddItemsFromArrayList(ArrayList array)
	{
		foreach (object item in array) {
			Add(item);
		}
	}

	public ArrayList AllItems()
	{
		return new ArrayList(items);
	}
}
