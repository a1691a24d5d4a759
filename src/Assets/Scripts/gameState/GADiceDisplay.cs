/*
 * Draws one die as a sprite named from its value and a suffix, scaled for small or big size;
 * right-side dice are mirrored in x.
 */
using UnityEngine;

public class GADiceDisplay : MonoBehaviour {
	public bool isRightSide;
	public bool isSmall;
	
	private UISprite thisSprite;
	public string spriteKeySuffix = "dice@2x";
	public string rightSpriteKeySuffix = "diceRight@2x";

	public float bigScaleFactor = 1;
	public float smallScaleFactor = 0.75f;

	private int currentValue = 1;

	void Start () {
		thisSprite = GetComponent<UISprite> ();
		setValue(6); 	
	}

	/// <summary>
	/// Reapplies the current value so that a changed isSmall takes effect.
	/// </summary>
	public void redraw () {
		setValue (currentValue);
	}
	
	public void setValue ( int diceValue) {
		currentValue = diceValue;
		
		string suffix = spriteKeySuffix;
		
		if (isRightSide) {
			// On the right side, values 2 and 3 use their own sprites.
			if (diceValue == 2 || diceValue == 3) {
				suffix = rightSpriteKeySuffix;
			}
		}
		thisSprite.spriteName = string.Empty +diceValue+suffix;
		thisSprite.MakePixelPerfect();

		float scalar = bigScaleFactor;
		if (isSmall) {
			scalar = smallScaleFactor;
		}

		if (isRightSide) {
			Vector3 scaling = transform.localScale * scalar;
			scaling.x *= -1;
			transform.localScale = scaling;
		} else {
			transform.localScale = transform.localScale * scalar;		
		}

	}

}
