/*
 * Draws a count as tally marks, using the child objects as a fixed pool. Start hides every child
 * and renders the item count stored under the configured ID. setMarkValue breaks the count into
 * marks worth 500, 50 and 5 plus a final remainder, and places each in the next free child,
 * stopping silently when the children run out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBTallyMarkController : MonoBehaviour
{
	int markIndex = 0;

	public float maxWidth = 100.0f;
	public float verticalSpacing = 30.0f;
	public float horizontalSpacing = 50.0f;

	List<GameObject> tallyMarks = new List<GameObject>();

	void Start()
	{
		foreach(Transform mark in transform)
		{
			tallyMarks.Add(mark.gameObject);
			mark.gameObject.SetActive(false);
		}

		// load count and set value
		int count = BBAchievementController.instance.itemCount(BBConfigManager.instance.stringForKey("BBBotzBodyCountGameID"));
		setMarkValue(count);
	}

	public void placeNextMarkAtPosition(int markValue, int x, int y)
	{
		if(markIndex >= tallyMarks.Count)
		{
			return;
		}

		GameObject mark = tallyMarks[markIndex];
		markIndex++;
		Vector3 position = Vector3.zero;
		// Grid x steps right by horizontalSpacing and grid y steps down by verticalSpacing.
		position.x = x * horizontalSpacing;
		position.y = y * -verticalSpacing;
		mark.transform.localPosition = position;
		mark.SetActive(true);
		mark.SendMessage("setMarkValue", markValue, SendMessageOptions.DontRequireReceiver);
	}

	public void setMarkValue(int count)
	{
		int itemIndex = 0; // x position
		int itemLevel = 0; // y position
		int forceColumn = 0; // count column break on top row for more regular shape
		// Take 1234: two 500 marks leave 234, two 50 marks leave 134, twenty-six 5 marks leave 4,
		// and one mark of 4 ends it.
		if(count >= 1000)
		{
			while(count > 500)
			{
				placeNextMarkAtPosition(500, itemIndex, itemLevel);
				count -= 500;
				
				// adjust item column and row
				itemIndex++;
				itemLevel--;
				if(itemLevel < 0) 
				{
					forceColumn++;
					itemLevel = forceColumn;
					itemIndex = 0;
				}
				
				if((itemIndex * horizontalSpacing) > maxWidth)
				{
					forceColumn++;
					itemLevel = forceColumn;
					itemIndex = 0;
				}
			}
		}
		
		// Each large-mark loop starts only at its threshold and runs while the rest exceeds 500 or
		// 150, so 600 uses no 500 marks and 180 uses no 50 marks.
		if(count >= 200)
		{
			while(count > 150)
			{
				placeNextMarkAtPosition(50, itemIndex, itemLevel);
				count -= 50;
				
				// adjust item column and row
				itemIndex++;
				itemLevel--;
				if(itemLevel < 0) 
				{
					forceColumn++;
					itemLevel = forceColumn;
					itemIndex = 0;
				}
				
				if((itemIndex * horizontalSpacing) > maxWidth)
				{
					forceColumn++;
					itemLevel = forceColumn;
					itemIndex = 0;
				}
			}
		}
		
		int fives = count / 5;
		for(int i = 0; i < fives; i++)
		{
			count -= 5;
			placeNextMarkAtPosition(5, itemIndex, itemLevel);
			itemIndex++;
			itemLevel--;
			if(itemLevel < 0) 
			{
				forceColumn++;
				itemLevel = forceColumn;
				itemIndex = 0;
			}
			
			if((itemIndex * horizontalSpacing) > maxWidth)
			{
				forceColumn++;
				itemLevel = forceColumn;
				itemIndex = 0;
			}
		}
		
		int remainder = count % 5;
		if(remainder > 0)
		{
			placeNextMarkAtPosition(remainder, itemIndex, itemLevel);
		}
	}
}
