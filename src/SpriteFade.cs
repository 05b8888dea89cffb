using UnityEngine;

/// <summary>
/// Ping-pongs the sprite alpha between minimum and maximum, forcing the RGB to white.
/// </summary>
public class SpriteFade : MonoBehaviour
{
    public bool faded;
    public float minimum;
    public float maximum = 1f;
    public float speed = 5f;
    /// <summary>
    /// Lerp approaches the target without reaching it, so the direction flips once the alpha is
    /// this close to it.
    /// </summary>
    public float threshold = 0.01f;
    public SpriteRenderer sprite;
    void Update()
    {
        float step = speed * Time.deltaTime;
        if (faded)
        {
            sprite.color = new Color(1, 1, 1, Mathf.Lerp(sprite.color.a, maximum, step));
            if (Mathf.Abs(maximum - sprite.color.a) <= threshold)
            {
                faded = false;
            }
        }
        else
        {
            sprite.color = new Color(1, 1, 1, Mathf.Lerp(sprite.color.a, minimum, step));
            if (Mathf.Abs(sprite.color.a - minimum) <= threshold)
            {
                faded = true;
            }
        }

    }
}
