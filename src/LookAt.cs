using UnityEngine;
using System.Linq;

/// <summary>
/// Needs a GameManager on the assigned object.
/// </summary>
public class LookAt : MonoBehaviour
{
    public GameObject gm;
    GameManager gmScript;

    // Start is called before the first frame update
    void Start()
    {
        gmScript = gm.GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Faces the front enemy, or the origin when none remain.
        if (gmScript.enemies.Count > 0)
        {
            transform.LookAt(gmScript.enemies.First().transform.position);
        }
        else
        {
            transform.LookAt(Vector3.zero);
        }
    }
}
