using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lowers the destroyed effect each frame and loads the configured scene once it reaches 0.
/// </summary>
public class LokiLevelLoose : MonoBehaviour
{
    public _2dxFX_DestroyedFX destroyedFX;
    public float speed = 0.1f;
    public string scenetoLoad = "Coma_FinalsSceneBase";

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        FinalLooseFX();
    }

    public void FinalLooseFX()
    {
        // At 0.1 per second, a start value of 1 takes about 10 seconds.
        destroyedFX.Destroyed -= speed * Time.deltaTime;
        if (destroyedFX.Destroyed <= 0f)
        {
            // LoadScene is called on every frame the value stays at or below 0 until the scene
            // changes.
            SceneManager.LoadScene(scenetoLoad);
        }
    }

}
