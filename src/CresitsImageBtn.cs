using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component; it has no Start or Update behaviour.
/// </summary>
public class CresitsImageBtn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
