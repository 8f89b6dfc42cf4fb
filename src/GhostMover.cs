using UnityEngine;

public class GhostMover : MonoBehaviour
{
    public float heightMin;
    public float heightMax;
    public float heightJump;
    public GameObject ghost;
    private float damageSeconds = 5f;
    private float damageRepeat = 5f;

    public float jumpSpeed = 0.01f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the vertical axis through (0,1,0) at a speed re-rolled each frame between 30 and
        // 70 degrees a second.
        transform.RotateAround(Vector3.up, Vector3.up, Random.Range(30f, 70f) * Time.deltaTime);
        // Moves forward only while within 10 units of the origin.
        if (Vector3.Distance(Vector3.zero, gameObject.transform.position) <= 10)
        {
            gameObject.transform.Translate(Vector3.forward * 1.5f * Time.deltaTime);
        }
        // Rescheduled every frame, so the 40-second countdown restarts each frame.
        Destroy(gameObject, 40);
    }
}
