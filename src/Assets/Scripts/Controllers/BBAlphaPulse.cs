using UnityEngine;

public class BBAlphaPulse : MonoBehaviour {

	private Color color;
	private UISprite sprite;
	
	public float startAlpha = 0.5f;
	public float endAlpha = 1.0f;
	public float speed = 2f;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		// The starting color is kept so Update only changes its alpha.
		color = sprite.color;
	}
	
	// Update is called once per frame
	void Update () {
		// Sin runs from -1 to 1, so adding 1 and halving gives 0 to 1, and alpha swings between
		// startAlpha and endAlpha.
		float sineTime = (Mathf.Sin( Time.timeSinceLevelLoad * speed ) + 1f) / 2f;
		color.a = Mathf.Lerp( startAlpha, endAlpha, sineTime );
		sprite.color = color;
	}
}
