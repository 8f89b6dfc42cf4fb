using UnityEngine;

/// <summary>
/// One of several layered music tracks; the object's name picks the score at which it unmutes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource audi;
    public GameObject[] trans;
    public bool spawner;

    private bool trans1 = true;
    private bool trans2 = true;
    private bool trans3 = true;

    public GameObject gameMan;
    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        audi = GetComponent<AudioSource>();
        gm = gameMan.GetComponent<GameManager>();
        // Playback starts at once so the layers stay in time while muted.
        audi.Play();
    }

    // Update is called once per frame
    void Update()
    {
        PlayManager();
    }

    private void PlayManager()
    {
        // Names must match exactly, such as "SoundManager 1" for the score-30 layer.
        if (gameObject.name == "SoundManager 1" && gm.score >= 30)
        {
            audi.mute = false;
            // With spawner set, each layer makes its transition object once, when its threshold is
            // first met.
            if (spawner == true && trans1)
            {
                Instantiate(trans[0], Vector3.zero, Quaternion.identity);
                trans1 = false;
            }
        }
        if (gameObject.name == "SoundManager 2" && gm.score >= 60)
        {
            audi.mute = false;
            if (spawner == true && trans2)
            {
                Instantiate(trans[0], Vector3.zero, Quaternion.identity);
                trans2 = false;
            }
        }
        if (gameObject.name == "SoundManager 3" && gm.score >= 90)
        {
            audi.mute = false;
            if (spawner == true && trans3)
            {
                Instantiate(trans[1], Vector3.zero, Quaternion.identity);
                trans3 = false;
            }
        }
    }
}
