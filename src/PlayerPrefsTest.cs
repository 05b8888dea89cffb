/*
 * Copies selected PlayerPrefs keys into an inspector-visible list every frame. While
 * deletectedPrefs is set, it wipes all PlayerPrefs every frame instead. Each PrefsRefElementes
 * entry names a key and the type to read it as, and only the value field of that type is written.
 * A static reference keeps the first instance and destroys later ones.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] public class PrefsRefElementes {
	public string prefRefName;
	public enum PrefType {Int, Float, String};
	[Space(5)]public PrefType prefType;
	public int prefIntValue;
	public float prefFloatValue;
	public string prefStringValue;
}

public class PlayerPrefsTest : MonoBehaviour{

	public static PlayerPrefsTest playerPrefsTestInstance = null;

	public bool deletectedPrefs;

	public List<PrefsRefElementes> prefsRefElementsList = new List<PrefsRefElementes> ();


	/// <summary>
	/// The first instance becomes the static reference and any later one destroys its own object,
	/// so scene reloads do not create duplicates.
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
		
	}

	private void Update () {
		if (deletectedPrefs) {
			DeleteAllPrefs ();
		} else {
			GetAllPrefsReferences ();
		}
	}

	void GetAllPrefsReferences () {
		foreach (var element in prefsRefElementsList) {
			if (element.prefType == PrefsRefElementes.PrefType.Int) {
				// A key that does not exist reads as the type's default, such as 0 for GetInt.
				element.prefIntValue = PlayerPrefs.GetInt(element.prefRefName);
			}else if (element.prefType == PrefsRefElementes.PrefType.Float) {
				element.prefFloatValue = PlayerPrefs.GetFloat(element.prefRefName);
			}else if (element.prefType == PrefsRefElementes.PrefType.String) {
				element.prefStringValue = PlayerPrefs.GetString(element.prefRefName);
			}
		}
	}

	void DeleteAllPrefs () {
		PlayerPrefs.DeleteAll ();
	}


}
