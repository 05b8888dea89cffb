using UnityEngine;

public class ToggleOptionPanel : MonoBehaviour{

	public GameObject optionPanelGO;

	private bool togglePanel;

	private void Start () {
		togglePanel = false;
	}

	private void Update () {
		
	}
		
	/// <summary>
	/// Each call flips the flag: the first shows the panel, the next hides it.
	/// </summary>
	public void ToggleOptionPanelAction () {
		togglePanel = !togglePanel;

		if (togglePanel) {
			optionPanelGO.SetActive (true);
		} else {
			optionPanelGO.SetActive (false);
		}
	}
}
