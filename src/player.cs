/*
 * Drives the ball: Start reads the saved level, recolours the shared materials, stacks random
 * platform prefabs downward under the rotator, ends the stack with a finish piece and picks some
 * platforms to spin on their own. Update spins those platforms and starts a dive on a tap. The
 * collision handlers then break, bounce, end the run or finish the level. The flags smash and
 * breaking, the dive counter count and the total score carry state from one collision to the next.
 * Results reach the screen through ui.Instance and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class player : Singleton<player>
{
    /// <summary>
    /// Start only draws indices from 1 upward, up to 11 at the highest band, because integer
    /// Random.Range excludes its upper bound.
    /// </summary>
    public GameObject[] prefab;
    public GameObject finish;
    public GameObject winParticle;
    public GameObject crushes;
    public GameObject playerParticles;

    GameObject temp;
    /// <summary>
    /// Parallel to rotate: rotate[j] is the spin speed of spin[j], so entries are never removed,
    /// only left to go null.
    /// </summary>
    List<GameObject> spin;
    List<int> rotate;

    Rigidbody rb;
    /// <summary>
    /// i is the y position of the next platform while the tower is built; collisionTime is how long
    /// the ball has stayed in contact.
    /// </summary>
    float i,  collisionTime;
    /// <summary>
    /// count is the number of pieces broken in the current dive; score is the running total for
    /// this scene.
    /// </summary>
    int j, spinCount, count, score, level;

    /// <summary>
    /// smash is set by a tap; breaking keeps a dive going after the first break.
    /// </summary>
    bool canFinish = true, smash, breaking;

    public int dropForce = 70;

    public Text l, Score;
    
    public Material enemyMat,planeMat,baseMat,winMat;

    Animator anim;
    AudioSource sound;

    public AudioClip fail, win, bounce, destroy;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        Application.targetFrameRate = 60;

        sound = GetComponent<AudioSource>();
        anim = transform.GetComponentInChildren<Animator>();

        // Random hue, saturation from 0.5 to 1 and full brightness; adding grey below brightens
        // the plane and base shades.
        enemyMat.color = Random.ColorHSV(0.00f, 1.00f, 0.5f, 1.00f, 1.00f, 1.00f);
        winMat.color = Random.ColorHSV(0.00f, 1.00f, 0.5f, 1.00f, 1.00f, 1.00f);
        planeMat.color = enemyMat.color+ Color.grey;
        baseMat.color = winMat.color + Color.grey;

        if (PlayerPrefs.HasKey("level"))
        {
            // A saved 200 wraps to 0, so the level always falls inside one of the tower bands
            // below, which end at 199.
            if (PlayerPrefs.GetInt("level") == 200)
                PlayerPrefs.SetInt("level", 0);

            // A level chosen in the menu is played instead of the saved one; button "n" is level n - 1.
            level = levelSelect.chosen ? int.Parse(levelSelect.level) - 1 : PlayerPrefs.GetInt("level");
            l.text = "LEVEL " + (level + 1);
        }
        else
        {
            // First run: no saved key, so level 0 is stored.
            level = 0;
            PlayerPrefs.SetInt("level", level);
        }
        ui.Instance.UpdateLevelTxt(level + 1);
        spin = new List<GameObject>();

        rb = GetComponent<Rigidbody>();

        // Platforms go every 0.5 units down from y 0 until i reaches -level-4. For level 0 that
        // gives 8 platforms from 0 to -3.5, and the finish goes at -4. The ones at 0 and -3 spin,
        // because -3 % 3 is zero.
        if (level < 20)
        {
            for (i = 0; i > -level - 4; i -= 0.5f)
            {
                var rotation = Random.Range(0f, 360f);
                // Index 1 or 2 only in the first band.
                temp = Instantiate(prefab[Random.Range(1, 3)]);
                temp.transform.position = new Vector3(0, i, 0);
                // The random angle turns each platform so its gaps fall in a different place.
                temp.transform.eulerAngles = new Vector3(90, rotation, 0);
                // Parenting to the rotator makes the whole tower turn with it.
                temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;

                if (i % 3 == 0)
                {
                    spin.Add(temp);
                    spinCount++;
                }
            }

            // i has already stepped past the last platform, so the finish sits half a unit below
            // it.
            temp = Instantiate(finish);
            temp.transform.position = new Vector3(0, i, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);
            temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;
        }

        // Deeper bands add 4 more units of depth each, widen the prefab choice and make spinners
        // more frequent: every 2.5, 2, 1.5 and then 1 unit.
        if (level >= 20&&level<50)
        {
            for (i = 0; i > -level - 8; i -= 0.5f)
            {
                var rotation = Random.Range(0f, 360f);
                temp = Instantiate(prefab[Random.Range(1, 6)]);
                temp.transform.position = new Vector3(0, i, 0);
                temp.transform.eulerAngles = new Vector3(90, rotation, 0);
                temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;

                if (i % 2.5f == 0)
                {
                    spin.Add(temp);
                    spinCount++;
                }
            }

            temp = Instantiate(finish);
            temp.transform.position = new Vector3(0, i, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);
            temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;
        }

        if (level >= 50 && level < 90)
        {
            for (i = 0; i > -level - 12; i -= 0.5f)
            {
                var rotation = Random.Range(0f, 360f);
                temp = Instantiate(prefab[Random.Range(1, 9)]);
                temp.transform.position = new Vector3(0, i, 0);
                temp.transform.eulerAngles = new Vector3(90, rotation, 0);
                temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;

                if (i % 2 == 0)
                {
                    spin.Add(temp);
                    spinCount++;
                }
            }

            temp = Instantiate(finish);
            temp.transform.position = new Vector3(0, i, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);
            temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;
        }

        if (level >= 90 && level < 140)
        {
            for (i = 0; i > -level - 16; i -= 0.5f)
            {
                var rotation = Random.Range(0f, 360f);
                temp = Instantiate(prefab[Random.Range(1, 12)]);
                temp.transform.position = new Vector3(0, i, 0);
                temp.transform.eulerAngles = new Vector3(90, rotation, 0);
                temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;

                if (i % 1.5f == 0)
                {
                    spin.Add(temp);
                    spinCount++;
                }
            }

            temp = Instantiate(finish);
            temp.transform.position = new Vector3(0, i, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);
            temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;
        }

        if (level >= 140 && level < 200)
        {
            for (i = 0; i > -level - 20; i -= 0.5f)
            {
                var rotation = Random.Range(0f, 360f);
                // The last band draws only from indices 7 to 11.
                temp = Instantiate(prefab[Random.Range(7, 12)]);
                temp.transform.position = new Vector3(0, i, 0);
                temp.transform.eulerAngles = new Vector3(90, rotation, 0);
                temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;

                if (i % 1 == 0)
                {
                    spin.Add(temp);
                    spinCount++;
                }
            }

            temp = Instantiate(finish);
            temp.transform.position = new Vector3(0, i, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);
            temp.transform.parent = FindObjectOfType<rotator>().gameObject.transform;
        }

        rotate = new List<int>();
        // One speed is recorded per spinner, in the same order, with the range chosen by the level
        // band.
        for ( j = 0; j < spin.Count; j++)
        {
            if (spin[j] && level < 20)
                RandomRotate(100,150);

            if (spin[j] && level >= 20 && level < 50)
                RandomRotate(150,200);

            if (spin[j] && level >= 50 && level < 90)
                RandomRotate(200,250);

            if (spin[j] && level >= 90 && level < 140)
                RandomRotate(250, 300);

            if (spin[j] && level >= 140 && level < 200)
                RandomRotate(300,350);

        }

    }

    public void NextLevel()
    {
        PlayerPrefs.SetInt("level", level+1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// d is 0 to 3, so one spinner in four takes the first range. For (100,150) that is a value
    /// between about 0 and -50, which turns the other way or barely moves. The rest get about 200
    /// to 249.
    /// </summary>
    void RandomRotate(int rotate1,int rotate2)
    {
        int s = 0;
        int d = Random.Range(0, 4);

        if (d == 0)
            s = Random.Range(100 - rotate1, 100 - rotate2);
        else
            s = Random.Range(100 + rotate1, 100 + rotate2);

        rotate.Add(s);
    }

    // Update is called once per frame
    void Update()
    {
        // A platform destroyed by a break compares equal to null and is skipped, which keeps spin
        // and rotate aligned by index.
        for ( j = 0; j < spin.Count; j++)
        {
            if (spin[j] != null)
                spin[j].gameObject.transform.Rotate(new Vector3(0, 0, rotate[j] * Time.deltaTime));
        }

        // Taps over UI elements do not start a dive.
        if (Input.GetMouseButtonDown(0)&&!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            smash = true;
            anim.Play("player");
            // The speed scales with the frame time: at 60 fps, 70 × (1/60) × 5 gives about 5.8
            // units per second downward.
            rb.velocity = new Vector3(0, -dropForce*Time.deltaTime*5, 0);
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "enemy")
        {
            // smash is cleared after the first break, but breaking stays true. Every platform hit in
            // the same dive keeps breaking until the ball lands on a plane.
            if (smash || breaking)
            {
                // Breaking needs the ball to be smashing or already breaking; a plain drop onto an
                // enemy piece bounces instead.
                temp = Instantiate(crushes);
                temp.transform.position=new Vector3(0, collision.transform.position.y, 0);
                temp.transform.eulerAngles = new Vector3(-90, 0, 0);

                count++;

                // count grows by one per break in a dive, so three breaks in a row add 1 + 2 + 3 =
                // 6.
                score = score + count;
                ui.Instance.UpdateCurrentScoreTxt(score);
                // Destroys the object one level above the hit collider, which removes the whole
                // platform and not just the touched piece.
                Destroy(collision.transform.parent.gameObject);

                sound.clip = fail;
                sound.Play();

                smash = false;
                breaking = true;
                rb.velocity = new Vector3(0, -dropForce * Time.deltaTime * 5, 0);
            }
            else
            {
                anim.Play("player");
                sound.clip = bounce;
                sound.Play();
                // A bounce is 50 × (1/60) × 5, about 4.2 units per second upward at 60 fps.
                rb.velocity = new Vector3(0, 50 * Time.deltaTime * 5, 0);
            }

            // With Time.timeScale at 0, deltaTime is 0 and the velocity set above is zero, so
            // check tries the bounce again one second later.
            if (rb.velocity == Vector3.zero)
            {
                Invoke("check", 1);
            }
        }

        if (collision.gameObject.tag == "plane")
        {
            // Touching a plane ends the dive's combo.
            count = 0;
            anim.Play("player");
            sound.clip = bounce;
            sound.Play();
            rb.velocity = new Vector3(0, 50 * Time.deltaTime*5, 0);

            // smash is still true only if the tap hit a plane before breaking any enemy piece, and
            // that ends the run.
            if (smash)
            {
                temp = Instantiate(playerParticles);
                temp.transform.position = new Vector3(0, collision.transform.position.y, -1.5f);
                temp.transform.eulerAngles = new Vector3(-90, 0, 0);

                sound.clip = destroy;
                sound.Play();

                // Hides the ball and freezes physics until Revive undoes both.
                transform.GetChild(0).gameObject.SetActive(false);
                rb.isKinematic = true;

                SaveScore();
                ui.Instance.UpdateBestScoreTxt();
                // false asks ui to offer a revive or show the lose panel.
                ui.Instance.ShowOver(false);
            }

            else
                breaking = false;

            if (rb.velocity == Vector3.zero)
                rb.velocity = new Vector3(0, 50 * Time.deltaTime*5, 0);
        }

        // canFinish makes the finish act once, even when the ball bounces on it again.
        if (collision.gameObject.tag == "Finish"&&canFinish)
        {
            canFinish = false;
            // Clears the menu choice, so the next load plays the saved level.
            levelSelect.chosen = false;
            anim.Play("player");
            sound.clip = win;
            sound.Play();

            rb.velocity = new Vector3(0, 100 * Time.deltaTime * 5, 0);

            temp = Instantiate(winParticle);
            temp.transform.position = new Vector3(0, collision.transform.position.y+2, 0);
            temp.transform.eulerAngles = new Vector3(-90, 0, 0);

            // Saved at once; NextLevel later writes the same value again before it reloads.
            PlayerPrefs.SetInt("level", level + 1);
            // The half-second delay lets the win bounce and particles play before the panel
            // appears.
            Invoke("SetFinish", 0.5f);
        }
    }

    /// <summary>
    /// If the ball rests on something for 0.3 s in a row, it is pushed upward so it cannot stick.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        collisionTime += Time.deltaTime;
        if (collisionTime >= 0.3f)
        {
            rb.velocity = new Vector3(0, 50 * Time.deltaTime * 5, 0);
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Leaving any contact resets the timer.
        collisionTime = 0;
    }

    /// <summary>
    /// Undoes the failed-landing state: clears smash, restores physics, lifts the ball 2 units
    /// clear of the plane and shows it again.
    /// </summary>
    public void Revive()
    {
        this.smash = false;
        rb.isKinematic = false;
        var current = transform.position;
        current.y = current.y + 2;
        transform.position = current;
        transform.GetChild(0).gameObject.SetActive(true);
        ui.Instance.GetRevive();
    }

    void check()
    {
        // Applies the bounce only if the ball is still motionless.
        if (rb.velocity == Vector3.zero)
            rb.velocity = new Vector3(0, 50*Time.deltaTime*5, 0);
    }

    /// <summary>
    /// Runs through Invoke by name, half a second after the finish hit.
    /// </summary>
    void SetFinish()
    {
        SaveScore();
        ui.Instance.UpdateBestScoreTxt();
        ui.Instance.ShowOver(true);

        AdmobInterface.instance.ShowInterstitialIE();
    }

    void SaveScore()
    {
        // GetInt returns 0 when no best score is saved yet, so any positive score is stored.
        var bestScore = PlayerPrefs.GetInt("BestScore");
        if (score > bestScore)
        {
            PlayerPrefs.SetInt("BestScore", score);
        }
    }
}


/// <summary>
/// Turns the platform tower about its vertical axis at speed degrees per second; at 100, one turn
/// takes 3.6 s.
/// </summary>
public class rotator : MonoBehaviour
{

    public float speed = 100f;
    void Update()
    {
        transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
    }
}
