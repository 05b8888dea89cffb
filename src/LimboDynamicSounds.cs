/*
 * Each frame maps the inspector-set intensity to a number and passes it to the soundtrack
 * controller found by tag in Start. Levels 1 to 3 give 1 to 3, and any other value gives 0.
 */
using UnityEngine;

public class LimboDynamicSounds : MonoBehaviour{

	public SoundDefaults intensity;
	private DynamicSoundtrackController dsc;

	[Space(10)]
	[Header("STEPS OF THE MUSIC INTENSITY")]
	public int Step1 = 80;
	public int Step2 = 50;
	public int Step3 = 25;
	public int Step4 = 5;

	void Start () {
		// Looked up once by tag; Update calls into this reference every frame.
		dsc = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController>();
	}

	void Update () {
		

		if (intensity == SoundDefaults.IntensityLevel1) {
			dsc.SetIntensity (1);
		}else if (intensity == SoundDefaults.IntensityLevel2) {
			dsc.SetIntensity (2);
		}else if (intensity == SoundDefaults.IntensityLevel3) {
			dsc.SetIntensity (3);
		}else{
			dsc.SetIntensity (0);
		}

	}
}
