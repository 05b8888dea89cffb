/*
 * Moves this object toward targetPos while IntroManagerScript's partsToShowIndex is 4, 5 or 6 (by
 * default), and back toward its starting position once the index reaches 7.
 */
using UnityEngine;

public class IntroSnowFxMov : MonoBehaviour
{
    public Vector3 targetPos;
    Vector3 originalPos;

    public float speed = 2f;

    IntroManagerScript introManagerScript;
    public int moveAtIntroPart = 4;
    public int outAtIntroPart = 7;

    private void Awake()
    {
        originalPos = transform.position;

        introManagerScript = FindObjectOfType<IntroManagerScript>();
    }

    void Start()
    {

    }

    void Update()
    {

        // At speed 2 the object covers at most 2 units a second; at any index outside those ranges
        // it stays where it is.
        float step = speed * Time.deltaTime;

        if (introManagerScript.partsToShowIndex >= moveAtIntroPart && introManagerScript.partsToShowIndex < outAtIntroPart)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
        }
        else if (introManagerScript.partsToShowIndex == outAtIntroPart)
        {
            transform.position = Vector3.MoveTowards(transform.position, originalPos, step);
        }
    }
}
