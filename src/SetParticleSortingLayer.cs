/*
 * Assigns the inspector-given sorting layer name to the particle system's renderer once, when the
 * component starts.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour
{

    
    #region -- Variables --------------------------

    public string sortingLayerName;

    #endregion

    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
    }
    

}
