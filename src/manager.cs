/*
 * Runs a matching round for two transforms. Awake freezes time, picks a random target from -1 to 1
 * for each one and starts a looping sprite animation, and Space unfreezes time and starts ClearS.
 * ClearS polls the z components of the adS and udS rotations every 0.1 seconds. By how close each
 * is to its target, it picks a sprite for noisObj and splits volume between noisSouce and
 * aniSouce. Once clearS counts ten polls with both within 0.07 of their targets, with no reset
 * between them, time freezes again and the title renderers return. gameState also goes back to 0,
 * so Space can start another round with the same targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class manager : MonoBehaviour
{
    /// <summary>
    /// The renderers of titleObj, titwoObj, spacebObj and titfor are hidden when a round starts and
    /// shown again when it is cleared.
    /// </summary>
    public GameObject titleObj;
    public GameObject titwoObj;
    public GameObject aniObj;
    public GameObject noisObj;
    public GameObject spacebObj;
    public GameObject titfor;
    /// <summary>
    /// Only the z component of each rotation quaternion is read, not an angle in degrees: adS is
    /// compared with aclearT and udS with uclearT.
    /// </summary>
    public Transform adS;
    public Transform udS;
    SpriteRenderer spriteRen;
    SpriteRenderer noisRen;
    /// <summary>
    /// Shown in order on aniObj's renderer by AniDolppu, one every aniTime seconds.
    /// </summary>
    public Sprite AniOne;
    public Sprite AniTwo;
    public Sprite AniThr;
    public Sprite AniFor;
    public Sprite AniFiv;
    public Sprite AniSix;
    public Sprite AniSev;
    public Sprite AniEig;
    /// <summary>
    /// ClearS shows one of these on noisObj on each poll: basicspr when both transforms are outside
    /// their 0.09 bands, and Glaspr on a poll where both are inside their 0.07 bands.
    /// </summary>
    public Sprite basicspr;
    public Sprite onespr;
    public Sprite twospr;
    public Sprite thrspr;
    public Sprite Glaspr;
    /// <summary>
    /// Count of hit polls. ClearS leaves its loop once this reaches 10, and most misses set it back
    /// to 0.
    /// </summary>
    private int clearS;
    /// <summary>
    /// 0 while waiting on the title and 1 during a round. Input.GetKey reports Space on every frame
    /// it is held, so this gate keeps ClearS from starting twice.
    /// </summary>
    private int gameState;
    /// <summary>
    /// Targets for the z components, drawn once in Awake and never drawn again, so every later
    /// round reuses them.
    /// </summary>
    private float aclearT;
    private float uclearT;
    /// <summary>
    /// Seconds between animation frames. At 0.2, the eight frames take 1.6 seconds per cycle.
    /// </summary>
    private float aniTime;
    public AudioSource noisSouce;
    public AudioSource aniSouce;

    /// <summary>
    /// A Time.timeScale of 0 makes Time.deltaTime 0 and halts scaled WaitForSeconds, so AniDolppu
    /// holds its first frame until Space sets time back to 1. Update still runs while time is
    /// frozen, so keys are still read.
    /// </summary>
    private void Awake()
    {
        //　時間の停止
        Time.timeScale = 0f;
        aclearT = Random.Range(-1f, 1f);
        uclearT = Random.Range(-1f, 1f);

        //　初期化
        //　コンポーネントの取得
        spriteRen = aniObj.GetComponent<SpriteRenderer>();
        noisRen = noisObj.GetComponent<SpriteRenderer>();
        // Set before AniDolppu starts, because every wait in that loop reads it.
        aniTime = 0.2f;

        //　コルーチンの開始
        StartCoroutine("AniDolppu");
        clearS = 0;
        gameState = 0;
        // On the title, noise is muted and the animation's source plays at full volume; Space
        // swaps the two.
        noisSouce.volume = 0f;
        aniSouce.volume = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
        }

        //　インゲーム開始
        if (Input.GetKey(KeyCode.Space) && gameState == 0)
        {
            // Set before ClearS starts, so later frames with Space still held do not start a
            // second copy.
            gameState= 1;
            StartCoroutine("ClearS");
            //　時間の再開
            Time.timeScale = 1f;
            titleObj.GetComponent<Renderer>().enabled = false;
            titwoObj.GetComponent<Renderer>().enabled = false;
            noisSouce.volume = 1f;
            aniSouce.volume = 0f;
            spacebObj.GetComponent<Renderer>().enabled = false;
            titfor.GetComponent<Renderer>().enabled = false;
        }

    }
    /// <summary>
    /// Each poll nests band tests: a transform is in its inner band when within 0.07 of its target,
    /// and in its outer band when within 0.09. For example, with aclearT at 0.5, a z of 0.55 is
    /// inner, 0.58 is only in the outer band, and 0.6 is outside both.
    /// </summary>
    IEnumerator ClearS()
    {
        //　コルーチンの終了
        while (clearS <= 9)
        {
            // adS is inside its outer band; the tests below grade how near udS is.
            if (adS.transform.rotation.z <= (aclearT + 0.09f) && adS.transform.rotation.z >= (aclearT - 0.09f))
            {
                if (adS.transform.rotation.z <= (aclearT + 0.07f) && adS.transform.rotation.z >= (aclearT - 0.07f))
                {
                    if (udS.transform.rotation.z <= (uclearT + 0.09f) && udS.transform.rotation.z >= (uclearT - 0.09f))
                    {
                        if (udS.transform.rotation.z <= (uclearT + 0.07f) && udS.transform.rotation.z >= (uclearT - 0.07f))
                        {
                            // Both transforms are inside their inner bands: the poll counts as a
                            // hit, noise is muted and the animation's source plays at full volume.
                            clearS++;
                            noisRen.sprite = Glaspr;
                            noisSouce.volume = 0f;
                            aniSouce.volume = 1f;
                        }
                        else
                        {
                            // adS is inner but udS is only in its outer band, so the streak
                            // restarts with an even volume split.
                            clearS = 0;
                            noisRen.sprite = thrspr;
                            noisSouce.volume = 0.5f;
                            aniSouce.volume = 0.5f;
                        }
                    }
                    else
                    {
                        // adS is inner but udS is outside both bands.
                        clearS = 0;
                        noisRen.sprite = twospr;
                        noisSouce.volume = 1f;
                        aniSouce.volume = 0f;
                    }
                }
                else
                {
                    // adS is only in its outer band.
                    if (udS.transform.rotation.z <= (uclearT + 0.09f) && udS.transform.rotation.z >= (uclearT - 0.09f))
                    {
                        if (udS.transform.rotation.z <= (uclearT + 0.07f) && udS.transform.rotation.z >= (uclearT - 0.07f))
                        {
                            // udS is inner while adS is only in its outer band. This near-miss
                            // keeps clearS as it is instead of resetting it.
                            noisRen.sprite = thrspr;
                            noisSouce.volume = 0.3f;
                            aniSouce.volume = 0.7f;
                        }
                        else
                        {
                            clearS = 0;
                            noisRen.sprite = twospr;
                            noisSouce.volume = 0.5f;
                            aniSouce.volume = 0.5f;
                        }
                    }
                    else
                    {
                        // adS is only in its outer band and udS is outside both bands.
                        clearS = 0;
                        noisRen.sprite = onespr;
                        noisSouce.volume = 1f;
                        aniSouce.volume = 0f;
                    }
                }
            }
            else
            {
                // adS is outside its outer band, so the grade here depends on how near udS is.
                if (udS.transform.rotation.z <= (uclearT + 0.09f) && udS.transform.rotation.z >= (uclearT - 0.09f))
                {
                    if (udS.transform.rotation.z <= (uclearT + 0.07f) && udS.transform.rotation.z >= (uclearT - 0.07f))
                    {
                        if (adS.transform.rotation.z <= (aclearT + 0.09f) && adS.transform.rotation.z >= (aclearT - 0.09f))
                        {
                            if (adS.transform.rotation.z <= (aclearT + 0.07f) && adS.transform.rotation.z >= (aclearT - 0.07f))
                            {
                                clearS++;
                                noisRen.sprite = Glaspr;
                                noisSouce.volume = 0f;
                                aniSouce.volume = 1f;
                            }
                            else
                            {
                                clearS = 0;
                                noisRen.sprite = thrspr;
                                noisSouce.volume = 0.3f;
                                aniSouce.volume = 0.7f;
                            }
                        }
                        else
                        {
                            // udS is inside its inner band while adS is outside its outer band.
                            clearS = 0;
                            noisRen.sprite = twospr;
                            noisSouce.volume = 0.3f;
                            aniSouce.volume = 0.7f;
                        }
                    }
                    else
                    {
                        if (adS.transform.rotation.z <= (aclearT + 0.09f) && adS.transform.rotation.z >= (aclearT - 0.09f))
                        {
                            if (adS.transform.rotation.z <= (aclearT + 0.07f) && adS.transform.rotation.z >= (aclearT - 0.07f))
                            {
                                noisRen.sprite = thrspr;
                                noisSouce.volume = 0.5f;
                                aniSouce.volume = 0.5f;
                            }
                            else
                            {
                                clearS = 0;
                                noisRen.sprite = twospr;
                                noisSouce.volume = 0.5f;
                                aniSouce.volume = 0.5f;
                            }
                        }
                        else
                        {
                            // udS is only in its outer band and adS is outside its outer band.
                            clearS = 0;
                            noisRen.sprite = onespr;
                            noisSouce.volume = 0.5f;
                            aniSouce.volume = 0.5f;
                        }
                    }
                }
                else
                {
                    // Both transforms are outside their outer bands.
                    clearS = 0;
                    noisRen.sprite = basicspr;
                    noisSouce.volume = 1f;
                    aniSouce.volume = 0f;
                }
            }
            // The wait is scaled, and Time.timeScale is 1 during a round, so ten hits in a row
            // take about one second.
            yield return new WaitForSeconds(0.1f);
        }

        //もっかい一致だったら
        //　時間の終了
        Time.timeScale = 0f;
        // Time was frozen just above, which stops deltaTime-driven motion and the animation's
        // waits; clearS returns to 0 so the next round counts from scratch.
        clearS = 0;
        noisRen.sprite = Glaspr;
        noisSouce.volume = 0f;
        aniSouce.volume = 1f;
        titleObj.GetComponent<Renderer>().enabled = true;
        titwoObj.GetComponent<Renderer>().enabled = true;
        spacebObj.GetComponent<Renderer>().enabled = true;
        titfor.GetComponent<Renderer>().enabled = true;
        // This is assigned after Glaspr within the same frame, so thrspr is what stays shown on
        // noisObj.
        noisRen.sprite = thrspr;
        // Lets Space start another round; the targets and the transform rotations carry over
        // unchanged.
        gameState= 0;
        yield return 0;
    }

    /// <summary>
    /// Loops forever over eight sprites using scaled waits. It holds AniOne from Awake until time
    /// resumes, and stops advancing each time a round ends.
    /// </summary>
    IEnumerator AniDolppu()
    {
        while (true)
        {
            spriteRen.sprite = AniOne;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniTwo;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniThr;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniFor;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniFiv;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniSix;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniSev;
            yield return new WaitForSeconds(aniTime);

            spriteRen.sprite = AniEig;
            yield return new WaitForSeconds(aniTime);
        }
    }
}
