/*
 * Clicking this object selects its egg index in EggSelector and refreshes the shown egg.
 */
using UnityEngine;

public class EggClicker : MonoBehaviour {

	public int idSelected;

	public EggSelector eggSelectorScript;

	void OnMouseDown(){
		eggSelectorScript.eggIndex = idSelected;
		eggSelectorScript.SetEggInfo();

		Debug.Log(transform.name);
	}
}
