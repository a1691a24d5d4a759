/*
 * Serializable bundle of regular, bold and italic fonts under one key.
 */
using UnityEngine;

[System.Serializable]
public class BBFontSet {
	public string fontKey;
	public Font regular;
	public Font bold;
	public Font italic;
}
