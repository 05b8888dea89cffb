/*
 * Copies the sprite renderer's sorting layer and order onto the particle system's renderer once at
 * start, so the particles draw in the same sorting slot.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(ParticleSystem))]
public class SetParticleRenderLayerScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        var sprite = GetComponent<SpriteRenderer>();
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerID = sprite.sortingLayerID;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sprite.sortingOrder;
    }
}
