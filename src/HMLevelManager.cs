using UnityEngine;

public class HMLevelManager : MonoBehaviour {

	public GameObject levelPrefab;
	GameObject levelPrefabClone;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InstatiateLevel()
	{
		// Clears any panel spawned by an earlier call first, so only one clone exists at a time.
		// The first call passes a null reference to Destroy.
		DestroyLevelPanel();
		levelPrefabClone = Instantiate(levelPrefab, transform.position,Quaternion.identity);
	}
	
	public void DestroyLevelPanel()
	{
		Destroy(levelPrefabClone);
	}
}
