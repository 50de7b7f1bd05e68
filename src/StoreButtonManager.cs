/*
 * Tags a button object with one store item from StoreIDs.
 */
using UnityEngine;

public class StoreButtonManager : MonoBehaviour {

	public enum StoreIDs {
		None,
		Fuel,
		Hull,
		Life,
		Ship2,
		Ship3
	}

	public StoreIDs storeId;

}
