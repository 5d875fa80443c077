/*
 * Runs one matching round for two transforms, then moves to another scene. Awake freezes time and
 * starts the sprite animation, and Space unfreezes time and starts ClearS. ClearS draws fresh
 * random targets from -1 to 1. Every 0.1 seconds it grades the z components of the adS and udS
 * rotations against them, picking a sprite on noisObj and a volume split between the two audio
 * sources. When clearS has counted ten polls with both within 0.07 of their targets, it shows two
 * title renderers, waits one second of running time and loads the scene named gameH.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class managerE : MonoBehaviour
{
    /// <summary>
    /// titleObj and titwoObj are hidden on Space and shown again on clearing; spacebObj is only
    /// ever hidden.
    /// </summary>
    public GameObject titleObj;
    public GameObject titwoObj;
    public GameObject aniObj;
    public GameObject noisObj;
    public GameObject spacebObj;
    /// <summary>
    /// Read only through the z component of each rotation quaternion: adS against aclearT and udS
    /// against uclearT.
    /// </summary>
    public Transform adS;
    public Transform udS;
    SpriteRenderer spriteRen;
    SpriteRenderer noisRen;
    public Sprite AniOne;
    public Sprite AniTwo;
    public Sprite AniThr;
    public Sprite AniFor;
    public Sprite AniFiv;
    public Sprite AniSix;
    public Sprite AniSev;
    public Sprite AniEig;
    /// <summary>
    /// Picked on each poll by nearness: basicspr when both transforms are outside their 0.09 bands,
    /// and Glaspr on a poll where both are inside their 0.07 bands.
    /// </summary>
    public Sprite basicspr;
    public Sprite onespr;
    public Sprite twospr;
    public Sprite thrspr;
    public Sprite Glaspr;
    /// <summary>
    /// Count of hit polls. The loop ends when it reaches 10, and most misses reset it to 0.
    /// </summary>
    private int clearS;
    /// <summary>
    /// Set to 1 on Space and never set back, so ClearS runs at most once for this component.
    /// </summary>
    private int gameState;
    /// <summary>
    /// Drawn in Awake and drawn again when ClearS starts; only the second pair is ever compared.
    /// </summary>
    private float aclearT;
    private float uclearT;
    private float aniTime;
    public AudioSource noisSouce;
    public AudioSource aniSouce;

    /// <summary>
    /// A Time.timeScale of 0 makes Time.deltaTime 0 and halts scaled WaitForSeconds, so AniDolppu
    /// holds its first frame until Space. Update still runs, so keys are still read.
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
        aniTime = 0.2f;

        //　コルーチンの開始
        StartCoroutine("AniDolppu");
        clearS = 0;
        gameState = 0;
        // Only the noise source is set here; aniSouce keeps its starting volume until Space mutes
        // it.
        noisSouce.volume = 1f;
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
            // Set first, so that holding Space, which GetKey reports on every frame, does not
            // start ClearS twice.
            gameState = 1;
            StartCoroutine("ClearS");
            //　時間の再開
            Time.timeScale = 1f;
            titleObj.GetComponent<Renderer>().enabled = false;
            titwoObj.GetComponent<Renderer>().enabled = false;
            noisSouce.volume = 1f;
            aniSouce.volume = 0f;
            spacebObj.GetComponent<Renderer>().enabled = false;
        }

    }
    /// <summary>
    /// A transform is in its inner band when within 0.07 of its target, and in its outer band when
    /// within 0.09. For example, with uclearT at -0.2, a z of -0.15 is inner, -0.28 is only in the
    /// outer band, and -0.3 is outside both.
    /// </summary>
    IEnumerator ClearS()
    {
        // These replace the values from Awake, so the targets are random as of the moment the
        // round starts.
        aclearT = Random.Range(-1f, 1f);
        uclearT = Random.Range(-1f, 1f);

        //　コルーチンの終了
        while (clearS <= 9)
        {
            // adS is inside its outer band; the nested tests grade udS.
            if (adS.transform.rotation.z <= (aclearT + 0.09f) && adS.transform.rotation.z >= (aclearT - 0.09f))
            {
                if (adS.transform.rotation.z <= (aclearT + 0.07f) && adS.transform.rotation.z >= (aclearT - 0.07f))
                {
                    if (udS.transform.rotation.z <= (uclearT + 0.09f) && udS.transform.rotation.z >= (uclearT - 0.09f))
                    {
                        if (udS.transform.rotation.z <= (uclearT + 0.07f) && udS.transform.rotation.z >= (uclearT - 0.07f))
                        {
                            // Both transforms are inside their inner bands: a hit, with noise
                            // muted and the animation's source at full volume.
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
                            // udS is inner while adS is only in its outer band; clearS is neither
                            // raised nor reset.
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
                // adS is outside its outer band, so the grade depends on how near udS is.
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
            // Waits 0.1 seconds of scaled time, so ten hits in a row take about one second.
            yield return new WaitForSeconds(0.1f);
        }

        //もっかい一致だったら
        clearS = 0;
        // Time is left running here, so the transforms can still turn and the wait below still
        // counts down.
        noisRen.sprite = Glaspr;
        noisSouce.volume = 0f;
        aniSouce.volume = 1f;
        titleObj.GetComponent<Renderer>().enabled = true;
        titwoObj.GetComponent<Renderer>().enabled = true;
        // Time.timeScale is still 1, so this scaled wait lasts one second before the scene
        // changes.
        yield return new WaitForSeconds(1f);
        // By default LoadScene replaces the current scene with gameH.
        SceneManager.LoadScene("gameH");
        yield return 0;
    }

    /// <summary>
    /// Cycles eight sprites forever at 0.2 seconds each, 1.6 seconds per cycle, using scaled waits
    /// that stall while time is frozen.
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
