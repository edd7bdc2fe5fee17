using UnityEngine;

/// <summary>
/// Holds the character models that the player can show and which one is current.
/// </summary>
public class ItemLoader : MonoBehaviour
{
	public GameObject[] items;
	public int currentItem;

	public GameObject GetCurrentItem()
	{
		return items[currentItem];
	}
}
