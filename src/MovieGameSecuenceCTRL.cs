using UnityEngine;

/// <summary>
/// Shows the intro first; once the game object becomes active, the intro is hidden.
/// </summary>
public class MovieGameSecuenceCTRL : MonoBehaviour
{
    public GameObject introMovieRoundsGO;
    public GameObject movieSentenceGameGO;

    // Start is called before the first frame update
    void Start()
    {
        introMovieRoundsGO.SetActive(true);
        movieSentenceGameGO.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (movieSentenceGameGO.activeInHierarchy)
        {
            introMovieRoundsGO.SetActive(false);
        }
    }
}
