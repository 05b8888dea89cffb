/*
 * Works like the single-list prefs viewer, but its entries are grouped into named categories.
 * Every frame, each entry of each category is refreshed from PlayerPrefs according to its declared
 * type. While deletectedPrefs is set, all PlayerPrefs are deleted every frame instead of being
 * read. Only the first instance is kept, through the static reference set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of entries, shown as one foldout in the inspector list.
/// </summary>
[System.Serializable] public class PrefRafCategoriesV2 {
	public string categoryName;
	public List<PrefsRefElementesV2> prefsRefElementsV2List;
}

[System.Serializable] public class PrefsRefElementesV2 {
	public string prefRefName;
	public enum PrefType {Int, Float, String};
	[Space(5)]public PrefType prefType;
	public int prefIntValue;
	public float prefFloatValue;
	public string prefStringValue;
}

public class PlayerPrefsTestV2 : MonoBehaviour{

	public static PlayerPrefsTestV2 playerPrefsTestInstance = null;

	public bool deletectedPrefs;

	List<PrefsRefElementesV2> prefsRefElementsList = new List<PrefsRefElementesV2> ();
	public List<PrefRafCategoriesV2> prefRafCategoriesV2List = new List<PrefRafCategoriesV2> ();


	/// <summary>
	/// The first instance claims the static reference; any later instance destroys its own object.
	/// </summary>
	void Awake(){
		if (playerPrefsTestInstance == null) {
			playerPrefsTestInstance = this;
		}else if (playerPrefsTestInstance != null) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}


	private void Start () {
		
		foreach (var category in prefRafCategoriesV2List) {
			
		}

	}

	private void Update () {
		// While the flag stays set, values are not refreshed, so the entries keep their last read
		// values.
		if (deletectedPrefs) {
			DeleteAllPrefs ();
		} else {
			GetAllPrefsReferences ();
		}
	}

	void GetAllPrefsReferences () {
		foreach (var category in prefRafCategoriesV2List) {
			// Walks categories in list order, then each category's entries; a key listed twice is
			// simply read twice.
			foreach (var element in category.prefsRefElementsV2List) {
				if (element.prefType == PrefsRefElementesV2.PrefType.Int) {
					element.prefIntValue = PlayerPrefs.GetInt(element.prefRefName);
				}else if (element.prefType == PrefsRefElementesV2.PrefType.Float) {
					element.prefFloatValue = PlayerPrefs.GetFloat(element.prefRefName);
				}else if (element.prefType == PrefsRefElementesV2.PrefType.String) {
					element.prefStringValue = PlayerPrefs.GetString(element.prefRefName);
				}				
			}
		}
	}

	void DeleteAllPrefs () {
		PlayerPrefs.DeleteAll ();
	}

}
