/*
 * Publishes the most recently awakened instance statically; GetMainPlayer returns the ItemLoader's
 * current item.
 */
using UnityEngine;



public class MainPlayer : MonoBehaviour 

{

	public static MainPlayer instance;



	ItemLoader m_ItemLoader;



	private void Awake() 

	{

		m_ItemLoader = GetComponent<ItemLoader>();



		instance = this;

	}



	public GameObject GetMainPlayer()

	{

		return m_ItemLoader.GetCurrentItem();

	}

}
