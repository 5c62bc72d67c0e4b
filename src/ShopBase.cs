/*
 * Looks up the scene object named ShopManager at start and keeps its ShopManager component, so
 * subclasses can reach it through GetManager after checking IsManager.
 */
using UnityEngine;

public class ShopBase : MonoBehaviour
{
	private ShopManager shopManager;

	// Use this for initialization
	public virtual void Start()
	{
		// Clears any earlier manager first, so the reference stays null when no ShopManager object
		// exists.
		SetManager(null);
		EntryShopManager();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void EntryShopManager()
	{
		GameObject managerObject = GameObject.Find("ShopManager");

		if (managerObject)
		{
			SetManager(managerObject.GetComponent<ShopManager>());
		}
	}

	public bool IsManager()
	{
		return shopManager == null ? false : true;
	}

	public ShopManager GetManager()
	{
		return shopManager;
	}

	public void SetManager(ShopManager manager)
	{
		shopManager = manager;
	}
}
