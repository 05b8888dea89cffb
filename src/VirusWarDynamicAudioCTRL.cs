/*
 * Drives music intensity each frame from a VirusWar piece count. MusicActions picks a step from 0
 * to 3 using the blue or red count on the VirusWarLevelManager, as musicAfectedBy selects; the
 * Time option leaves the step unchanged. Update turns the step into a SoundDefaults level, then
 * into a number for the soundtrack controller found by tag, where any other level gives 0.
 */
using UnityEngine;

public class VirusWarDynamicAudioCTRL : MonoBehaviour{

	public enum MusicAfectedBy{RedPlayer, BluePlayer, Time};
	public MusicAfectedBy musicAfectedBy = MusicAfectedBy.BluePlayer;
	public SoundDefaults intensity;

	private DynamicSoundtrackController dsc;
	private VirusWarLevelManager virusWarLevelManager;

	[Space(10)]
	[Header("STEPS OF THE MUSIC INTENSITY")]
	public int musicStep;


	
	private void Start () {
		dsc = GameObject.FindGameObjectWithTag("DynamicSoundController").GetComponent<DynamicSoundtrackController>();
		virusWarLevelManager = FindObjectOfType<VirusWarLevelManager> ();
	}

	private void Update () {

		MusicActions ();

		// A step outside 0 to 3 leaves intensity unchanged from the previous frame.
		if (musicStep == 1) {
			intensity = SoundDefaults.IntensityLevel1;
		}else if (musicStep == 2) {
			intensity = SoundDefaults.IntensityLevel2;
		}else if (musicStep == 3) {
			intensity = SoundDefaults.IntensityLevel3;
		} else if (musicStep == 0) {
			intensity = SoundDefaults.Silence;
		}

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



	void MusicActions () {
		if (musicAfectedBy == MusicAfectedBy.BluePlayer) {
			// The tests run in order and the first match wins. For blue: under 10 gives 0, 10 to
			// 20 gives 1, 21 to 35 gives 2, and 36 or more gives 3. A count of 20 stays at 1
			// because the earlier test catches it.
			if (virusWarLevelManager.bluePieces < 10) {
				musicStep = 0;	
			}else if (virusWarLevelManager.bluePieces >= 7 && virusWarLevelManager.bluePieces <= 20) {
				musicStep = 1;
			}else if (virusWarLevelManager.bluePieces >= 20 && virusWarLevelManager.bluePieces <= 35) {
				musicStep = 2;
			}else if (virusWarLevelManager.bluePieces >= 35) {
				musicStep = 3;
			}

		} else if (musicAfectedBy == MusicAfectedBy.RedPlayer) {
			// For red: under 4 gives 0, 4 to 12 gives 1, 13 to 26 gives 2, and 27 or more gives 3.
			if (virusWarLevelManager.redPieces < 4) {
				musicStep = 0;	
			}else if (virusWarLevelManager.redPieces >= 4 && virusWarLevelManager.redPieces <= 12) {
				musicStep = 1;
			}else if (virusWarLevelManager.redPieces >= 12 && virusWarLevelManager.redPieces <= 26) {
				musicStep = 2;
			}else if (virusWarLevelManager.redPieces >= 26) {
				musicStep = 3;
			}
	
		} else if (musicAfectedBy == MusicAfectedBy.Time) {
		}

	}

}
