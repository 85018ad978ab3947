/*
 * Holds one pack's fields as ParseManager fills them: names, description and image URL.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParseInfo  {
	public string PackName;
	public string PackContainer;
	public string TextureURL;
	public Sprite sprite;
	public string description;

	public Dictionary<string,int> PacksInformation; // Store de information here
}
