using UnityEngine;

/// <summary>
/// Placeholder component with empty lifecycle methods.
/// </summary>
public class Action_M4_Shooting : MonoBehaviour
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
