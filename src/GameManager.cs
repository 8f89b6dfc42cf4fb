/*
 * Keeps fire health, score and the enemy list, and turns key presses into hits on the front enemy.
 * Each frame it places the marker, gathers Enemy-tagged objects, handles input, updates count,
 * steps difficulty and loads the lose scene once fireHp falls to 0. A key whose letter matches the
 * front enemy's material lowers that Ghost's hp and recolours it. A kill adds fire and score and
 * lights the next rune. A wrong key costs fire and cashes the combo. Ghosts take themselves out of
 * enemies when destroyed, and GhostManager reads count, cap and the spawn range written here.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Rises by 1 per kill and by the combo bonus, and falls by 1 per wrong key.
    /// </summary>
    public int fireHp = 100;
    /// <summary>
    /// Index 0 is the target for keys, the marker and the boss check.
    /// </summary>
    public List<GameObject> enemies = new List<GameObject>();
    /// <summary>
    /// Filled once in Start; runeIndex moves one entry per kill, so the list needs an entry for
    /// every kill.
    /// </summary>
    public List<GameObject> runes = new List<GameObject>();
    /// <summary>
    /// Steps 0, 2, 4 and 6 so that each difficulty stage fires once and in order.
    /// </summary>
    int times = 0;
    public ParticleSystem boom;
    public bool boss;
    Renderer tempM;
    Color tempColor = new Color();
    Material temp;
    public GameObject marker;
    /// <summary>
    /// Entries 0 to 3 play on R, G, B and Y kills, 4 on a wrong key and 5 on a difficulty step, so
    /// at least six are needed.
    /// </summary>
    public GameObject[] sounds;

    GameObject ghostMan;
    GhostManager ghostScript;
    public int score = 0;
    /// <summary>
    /// Copy of enemies.Count that GhostManager compares with cap.
    /// </summary>
    public int count;

    private int comboBonusHP;
    /// <summary>
    /// Kills since the last wrong key.
    /// </summary>
    private int combo;

    string tempMat;
    int tempHp;

    public Material runeMat;
    int runeIndex;

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Rune"))
        {
            runes.Add(g);
        }

        // Looked up by object name; Difficulty writes spawn settings into this script.
        ghostMan = GameObject.Find("GhostManager");
        ghostScript = ghostMan.GetComponent<GhostManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (enemies.Count != 0)
        {
            // With no enemies the marker is parked far out of view instead.
            marker.transform.position = enemies[0].transform.position;
        }
        else
        {
            marker.transform.position = new Vector3(-100,-200);
        }

        // All tagged enemies are added again each frame; Distinct keeps first occurrences, so
        // existing order holds and new ghosts join at the back.
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemies.Add(g);
        }

        enemies = enemies.Distinct().ToList();

        // Destroy takes effect after this frame's updates, so a ghost killed here is still counted
        // in count.
        DealDamage();
        count = enemies.Count;
        // Runs after DealDamage so that a kill reaching a threshold steps difficulty in the same
        // frame.
        Difficulty();

        if (fireHp <= 0)
        {
            GameOver();
        }

        // Boss mode starts once the boss is the front enemy.
        if (enemies.Count != 0 && enemies.First().GetComponent<Ghost>().isBoss == true)
        {
            boss = true;
        }

    }

    private void DealDamage()
    {
        // Input is ignored in boss mode and with no enemies.
        if (enemies.Count > 0 && boss == false)
        {
            // Q or joystick button 1 hits red. The W, E and R blocks below repeat this for G, B
            // and Y with sounds 1 to 3.
            if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Joystick1Button1))
            {
                if (enemies.First().gameObject == null)
                {
                    throw new System.InvalidOperationException();
                }
                // Reading renderer.material gives a per-object copy named with " (Instance)", so
                // both forms of the name are accepted.
                tempMat = enemies.First().GetComponent<Renderer>().material.name;
                
                if (tempMat.Equals("R") || tempMat.Equals("R (Instance)"))
                {
                    enemies.First().GetComponent<Ghost>().hp -= 1;
                    // ChangeColor sets a material from the Ghost's list that differs from the
                    // current one, so each further hit needs a new key.
                    enemies.First().GetComponent<Ghost>().ChangeColor();
                    // Regular ghosts start with 1 to 4 hp depending on score, so a ghost with 3 hp
                    // needs three correct presses.
                    if (enemies.First().GetComponent<Ghost>().hp == 0)
                    {
                        Destroy(enemies.First());
                        // A kill gives back 1 fire and adds 1 score.
                        fireHp++;
                        score += 1;
                        runes[runeIndex].GetComponent<Renderer>().material = runeMat;
                        // Moves on to the next rune, which gets runeMat on the next kill.
                        runeIndex++;
                        combo++;
                        Instantiate(sounds[0], Vector3.zero, Quaternion.identity);
                    }
                }
                else
                {
                    // Wrong key: 1 fire is lost before ComboBreaker adds the bonus, so a combo of
                    // 5 gives a net gain of 1.
                    fireHp -= 1;
                    ComboBreaker();
                    Instantiate(sounds[4], Vector3.zero, Quaternion.identity);
                }
            }
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                if (enemies.First().gameObject == null)
                {
                    throw new System.InvalidOperationException();
                }
                tempMat = enemies.First().GetComponent<Renderer>().material.name;
                if (tempMat.Equals("G") || tempMat.Equals("G (Instance)"))
                {
                    enemies.First().GetComponent<Ghost>().hp -= 1;
                    enemies.First().GetComponent<Ghost>().ChangeColor();
                    if (enemies.First().GetComponent<Ghost>().hp == 0)
                    {
                        Destroy(enemies.First());
                        fireHp++;
                        score += 1;
                        runes[runeIndex].GetComponent<Renderer>().material = runeMat;
                        runeIndex++;
                        combo++;
                        Instantiate(sounds[1], Vector3.zero, Quaternion.identity);
                    }
                }
                else
                {
                    fireHp -= 1;
                    ComboBreaker();
                    Instantiate(sounds[4], Vector3.zero, Quaternion.identity);
                }
            }
            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Joystick1Button2))
            {
                if (enemies.First().gameObject == null)
                {
                    throw new System.InvalidOperationException();
                }
                tempMat = enemies.First().GetComponent<Renderer>().material.name;
                if (tempMat.Equals("B") || tempMat.Equals("B (Instance)"))
                {
                    enemies.First().GetComponent<Ghost>().hp -= 1;
                    enemies.First().GetComponent<Ghost>().ChangeColor();
                    if (enemies.First().GetComponent<Ghost>().hp == 0)
                    {
                        Destroy(enemies.First());
                        fireHp++;
                        score += 1;
                        runes[runeIndex].GetComponent<Renderer>().material = runeMat;
                        runeIndex++;
                        combo++;
                        Instantiate(sounds[2], Vector3.zero, Quaternion.identity);
                    }
                }
                else
                {
                    fireHp -= 1;
                    ComboBreaker();
                    Instantiate(sounds[4], Vector3.zero, Quaternion.identity);
                }
            }
            if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                if (enemies.First().gameObject == null)
                {
                    throw new System.InvalidOperationException();
                }
                tempMat = enemies.First().GetComponent<Renderer>().material.name;
                if (tempMat.Equals("Y") || tempMat.Equals("Y (Instance)"))
                {
                    enemies.First().GetComponent<Ghost>().hp -= 1;
                    enemies.First().GetComponent<Ghost>().ChangeColor();
                    if (enemies.First().GetComponent<Ghost>().hp == 0)
                    {
                        Destroy(enemies.First());
                        fireHp++;
                        score += 1;
                        runes[runeIndex].GetComponent<Renderer>().material = runeMat;
                        runeIndex++;
                        combo++;
                        Instantiate(sounds[3], Vector3.zero, Quaternion.identity);
                    }
                }
                else
                {
                    fireHp -= 1;
                    ComboBreaker();
                    Instantiate(sounds[4], Vector3.zero, Quaternion.identity);
                }
            }
        }
    }

    private string isTheMaterial(GameObject GO)
    {
        if (GO.GetComponent<Renderer>())
        {
            if (GO.GetComponent<Renderer>().material.name == "R" || GO.GetComponent<Renderer>().material.name == "R (Instance)")
            {
                return "R";
            }
            else if (GO.GetComponent<Renderer>().material.name == "G" || GO.GetComponent<Renderer>().material.name == "G (Instance)")
            {
                return "G";
            }
            else if (GO.GetComponent<Renderer>().material.name == "B" || GO.GetComponent<Renderer>().material.name == "B (Instance)")
            {
                return "B";
            }
            else if (GO.GetComponent<Renderer>().material.name == "Y" || GO.GetComponent<Renderer>().material.name == "Y (Instance)")
            {
                return "Y";
            }
            return "none";
        }
        else
        {
            return "0";
        }    
    }
    private void Difficulty()
    {
        // Score must equal the threshold exactly while times has the matching value. At 15, cap
        // becomes 10 and, since integer Random.Range excludes the maximum, new gaps fall between 3
        // and 5 seconds.
        if (score == 15 && times == 0)
        {
            ghostScript.cap = 10;
            ghostScript.maxSpawn = 6;
            ghostScript.minSpawn = 3;
            Instantiate(boom, new Vector3(0,-7,0), Quaternion.identity);
            Instantiate(sounds[5], Vector3.zero, Quaternion.identity);
            times += 2;
            
        }
        // At 60 the cap is 15 and gaps fall between 3 and 4 seconds.
        if (score == 60 && times == 2)
        {
            ghostScript.cap = 15;
            ghostScript.maxSpawn = 5;
            ghostScript.minSpawn = 3;
            Instantiate(boom, new Vector3(0, -7, 0), Quaternion.identity);
            Instantiate(sounds[5], Vector3.zero, Quaternion.identity);
            times += 2;
        }
        // At 90 the cap is 20 and gaps fall between 2 and 3 seconds.
        if (score == 90 && times == 4)
        {
            ghostScript.cap = 20;
            ghostScript.maxSpawn = 4;
            ghostScript.minSpawn = 2;
            Instantiate(boom, new Vector3(0, -7, 0), Quaternion.identity);
            Instantiate(sounds[5], Vector3.zero, Quaternion.identity);
            times += 2;
        }
    }

    private void ComboBreaker()
    {
        // Integer division: combos of 3 and 2 both give 1, and 1 gives 0.
        comboBonusHP = combo / 2;
        fireHp += comboBonusHP;
        combo = 0;
    }

    private void GameOver()
    {
        // Scene is loaded by name, so "LoseLevel" must be in the build settings.
        SceneManager.LoadScene("LoseLevel");
    }

    private void Shiny()
    {
        if (enemies.Count != 0)
        {            
            print(tempColor);
            tempM = enemies.First().GetComponent<Renderer>();
            if (tempM.Equals("R") || tempMat.Equals("R (Instance)")) { tempColor = Color.red; }
            if (tempM.Equals("G") || tempMat.Equals("G (Instance)")) { tempColor = Color.green; }
            if (tempM.Equals("B") || tempMat.Equals("B (Instance)")) { tempColor = Color.blue; }
            if (tempM.Equals("Y") || tempMat.Equals("Y (Instance)")) { tempColor = Color.blue; }
            temp = enemies.First().GetComponent<Material>();
            temp.SetColor("_EmissionColor", tempColor);
        }
        else
        {
            marker.transform.position = new Vector3(-100, -100, -100);
        }
    }
}
