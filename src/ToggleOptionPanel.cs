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
	/// The flag is cleared as soon as the panel opens, so every call shows the panel and it is
	/// never hidden here.
	/// </summary>
	public void ToggleOptionPanelAction () {
		togglePanel = !togglePanel;

		if (togglePanel) {
			optionPanelGO.SetActive (true);
			togglePanel = false;
		} else {
			optionPanelGO.SetActive (false);
		}
	}
}
