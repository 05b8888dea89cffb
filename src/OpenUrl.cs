using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Called from a UI event with the address as its argument.
    /// </summary>
    public void OpenUrlWeb(string urlName)
    {
        Application.OpenURL(urlName);
    }
}
