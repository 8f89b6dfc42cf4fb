using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ghost; normal ghosts get a random colour and hp from the score at spawn, bosses get 10 hp.
/// </summary>
public class Ghost : MonoBehaviour
{
    GameObject gameMan;
    GameManager gm;

    public float heightMin;
    public float heightMax;
    public float heightJump;

    private bool isUp;

    public Animator anim;

    Material ghostMat;
    int materialRandomizer;

    public bool isBoss;

    private float damageSeconds = 5f;
    private float damageRepeat = 5f;

    public List<Material> materials = new List<Material>(4);

    public float jumpSpeed = 0.01f;

    public int hp = 1;

    // Start is called before the first frame update
    void Start()
    {
        gameMan = GameObject.Find("GameManager");
        gm = gameMan.GetComponent<GameManager>();
        if (isBoss)
        {
            hp = 10;
        }
        if (!isBoss)
        {
            transform.Rotate(transform.position.x, -90, transform.rotation.z);

            heightMin = -3;
            heightMax = 3;

            // After five seconds, and every five after that, a living ghost takes one fire point.
            InvokeRepeating("DealDamage", damageSeconds, damageRepeat);

            GetComponent<Renderer>().material = materials[Random.Range(0, materials.Count)];

            // Checks run in rising order so the highest met threshold wins: score 75 gives hp 3.
            if (gm.score >= 30)
            {
                hp = 2;
            }
            if (gm.score >= 60)
            {
                hp = 3;
            }
            if (gm.score >= 90)
            {
                hp = 4;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A fresh pick each frame is what ChangeColor uses as the next colour.
        materialRandomizer = Random.Range(0, materials.Count);
    }

    private void DealDamage()
    {
        gm.fireHp--;
    }

    /// <summary>
    /// Keeps the enemies list from holding a destroyed ghost, boss or not.
    /// </summary>
    private void OnDestroy()
    {
        gm.enemies.Remove(this.gameObject);
    }

    public void ChangeColor()
    {
        ghostMat = GetComponent<Renderer>().material;
        // While the pick equals the current material, a fresh pick is made and tried again.
        if (materials[materialRandomizer] == ghostMat)
        {
            print("1");
            materialRandomizer = Random.Range(0, materials.Count);
            ChangeColor();
        }
        else
        {
            GetComponent<Renderer>().material = materials[materialRandomizer];
        }
    }

    private void BossActions()
    {

    }

}
