/*
 * Orbits this camera around the world origin and, outside boss mode, aims it at fireLog and moves
 * flameBright toward checkpoints depending on how score compares with fire damage. Score and
 * fireHp come from the GameManager found in Start. In boss mode the camera aims at the front enemy
 * instead. ZoomIn slides the camera to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class CamManager : MonoBehaviour
{
    public GameObject fireLog;
    private GameManager gm;

    Vector3 lerpStart;
    Vector3 lerpEnd;
    private int pubScore;
    public GameObject GayMen;

    private bool shouldGoUp = true;

    public GameObject flameBright;

    public List<GameObject> checkPoints = new List<GameObject>();

    private int checkPointIndex;

    private int pubDamage;

    // Start is called before the first frame update
    void Start()
    {
        gm = GayMen.GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 20 degrees per second every frame; outside boss mode a second turn adds 10, so 30
        // in total.
        transform.RotateAround(Vector3.zero, Vector3.down, 20 * Time.deltaTime);
        if (gm.boss == false)
        {
            pubScore = gm.score;
            // Damage counts down from 100, so fireHp 80 gives 20.
            pubDamage = 100 - gm.fireHp;
            transform.RotateAround(Vector3.zero, Vector3.down, 10 * Time.deltaTime);
            transform.LookAt(fireLog.transform.position);
            CamTrans();
        }
        else
        {
            // First throws on an empty list, so this needs at least one enemy in boss mode.
            transform.LookAt(gm.enemies.First().transform);
        }
        
    }

    public void ZoomIn()
    {
        StartCoroutine(Zoom());
    }

    IEnumerator Zoom()
    {
        // MoveTowards lands exactly on the target, so the loop ends after about one second per
        // unit of distance.
        while (transform.position != Vector3.zero)
        {
            transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, 1f * Time.deltaTime);
            yield return null;
        }
    }

    private void CamTrans()
    {
        // Score 45 with damage 20 moves flameBright toward checkPoints[1] at 2 units per second.
        // Equal values, scores under 30 and scores of 90 and above leave it in place.
        if (pubScore >= 30 && pubScore < 60)
        {
            if (pubScore > pubDamage)
            {
                flameBright.transform.position = Vector3.MoveTowards(flameBright.transform.position, checkPoints[1].transform.position, 2f * Time.deltaTime);
            }
            else if(pubDamage > pubScore)
            {
                flameBright.transform.position = Vector3.MoveTowards(flameBright.transform.position, checkPoints[0].transform.position, 2f * Time.deltaTime);
            }
        }
        if (pubScore >= 60 && pubScore < 90)
        {
            if (pubScore > pubDamage)
            {
                flameBright.transform.position = Vector3.MoveTowards(flameBright.transform.position, checkPoints[2].transform.position, 2f * Time.deltaTime);
            }
            else if(pubDamage > pubScore)
            {
                flameBright.transform.position = Vector3.MoveTowards(flameBright.transform.position, checkPoints[1].transform.position, 2f * Time.deltaTime);
            }
        }
    }

}
