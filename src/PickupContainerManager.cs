using UnityEngine;

/// <summary>
/// Holds the add-on groups of every level, each a child named "levelpack_level".
/// </summary>
public class PickupContainerManager : MonoBehaviour {

	/// <summary>
	/// Shows only the level's group, with every add-on in it, so those taken in the last run come
	/// back.
	/// </summary>
	public void LoadAddOns(int levelpack, int level)
	{
		string groupName = levelpack + "_" + level;
		foreach (Transform group in transform)
		{
			group.gameObject.SetActive(group.name == groupName);
			foreach (Transform addOn in group)
				addOn.gameObject.SetActive(true);
		}
	}
}
