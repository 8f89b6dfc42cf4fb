using UnityEngine;

/// <summary>
/// Spawns normal ghosts on a random timer below the score of 90, then one boss once the field is
/// clear.
/// </summary>
public class GhostManager : MonoBehaviour
{
    private float spawnPointY = 0.1f;

    private int bossCount;
    private bool boss;
    private bool bossIsAlive = true;

    GameObject gamem;
    GameManager gmScript;

    public GameObject bossPrefab;
    public GameObject ghostPrefab;

    private int spawnGap;

    public int cap = 10;

    private float timer;

    public int minSpawn = 3;
    public int maxSpawn = 10;

    // Start is called before the first frame update
    void Start()
    {
        gmScript = gamem.GetComponent<GameManager>();
        spawnGap = Random.Range(minSpawn, maxSpawn);
    }

    /// <summary>
    /// Awake finds the manager before any Start, so Start can read its component.
    /// </summary>
    private void Awake()
    {
        gamem = GameObject.Find("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
        if (gmScript.score >= 90)
        {
            boss = true;
        }
        else
        {
            boss = false;
        }

        // bossCount stops a second boss from spawning after the first.
        if (boss == true && gmScript.enemies.Count == 0 && bossCount <= 0)
        {
            SpawnBoss();
        }

        if (boss == false)
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        // Spawns only when the gap has passed and the live count is below cap.
        if (Time.time - timer > spawnGap && gmScript.count < cap)
        {
            Instantiate(ghostPrefab, new Vector3(0, (-6+spawnPointY), 0), Quaternion.identity);
            // Each ghost appears 0.1 higher than the last, starting at -5.9.
            spawnPointY += 0.1f;
            timer = Time.time;
            // Each gap is rolled once, after a spawn; Random.Range with ints excludes the maximum,
            // so 3 and 10 give gaps from 3 to 9 seconds.
            spawnGap = Random.Range(minSpawn,maxSpawn);
        }
    }

    private void SpawnBoss()
    {
        Instantiate(bossPrefab, Vector3.zero, Quaternion.identity);
        bossCount++;
    }
}
