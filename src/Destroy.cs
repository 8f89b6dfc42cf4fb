using UnityEngine;

/// <summary>
/// Self-removing helper, used on spawned one-shot objects such as sound prefabs.
/// </summary>
public class Destroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scheduled every frame, so the object is removed three seconds after it appears.
        Destroy(gameObject, 3f);
    }
}
