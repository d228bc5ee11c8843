/*
 * Drives a three-page tutorial overlay. A tap in a side of the screen's middle band, or a swipe,
 * calls indexchange. That method keeps index within 0 to 2, resets the shared display and starts
 * the single looping coroutine for the new page, which runs while index keeps its value. ks
 * captures the positions the page-2 animation needs. skin slides the overlay out, destroys it and
 * hides zheplane; once skin has run, page changes are ignored.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Yindao : MonoBehaviour
{
    public Sprite[] Image;
    public GameObject[] explain;
    public Image[] dian;
    public GameObject figersys;
    public Transform Ftran;
    public Image[] words;
    public GameObject Game;
    public GameObject cz;
    public Image hint;
    public Text hins;
    public Transform hintM;
    public Transform[] hvalue;
    public Text[] htext;
    public Transform pg;
    private float sposx;
    private float jposx;
    private int index;
    private Vector3 hintmp;
    private Vector3 vp;
    private Vector3 p;
    public GameObject zheplane;
    public Button[] zy;
    private bool isskin;

    // Use this for initialization
    void Start()
    {
        isskin = false;
        PlayerPrefs.SetInt("yingd", 1);//赋值为引导状态
        // The delay runs ks after 0.6 seconds, so the positions it reads are taken then rather
        // than at Start.
        Invoke("ks", 0.6f);
    }

    void ks()
    {
        hintmp = hintM.position;
        vp = hvalue[0].position;
        // p takes hintM's x and z with hvalue[0]'s y, and serves as the fixed middle control point
        // of the curve in stept2tor.
        p = hintmp;
        p.y = vp.y;
        StartCoroutine(stept0tor());
    }

    //闪掉
    public void sydao()
    {
        // The copy carries this component too, so its own Start sets up the tutorial again; From
        // makes it slide in from local x -2000.
        Transform gj = Instantiate(this.transform);
        gj.SetParent(zheplane.transform);
        gj.localScale = Vector3.one;
        gj.DOLocalMoveX(-2000, 0.5f).From();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            sposx = Input.mousePosition.x;
        }
        if (Input.GetMouseButtonUp(0))
        {
            jposx = Input.mousePosition.x;
            // An unchanged x between press and release counts as a tap. Only taps in the middle
            // half of the height act: left of 30% of the width goes back, right of 70% goes
            // forward. For example, on a 1080-wide screen a tap at x 200 goes back.
            if (jposx == sposx)
            {
                float cl = Input.mousePosition.y;
                if (cl < 0.25f * Screen.height || cl > 0.75f * Screen.height) return;
                if (sposx < 0.3 * Screen.width)
                {
                    indexchange(-1);
                }
                else if (sposx > 0.7 * Screen.width)
                {
                    indexchange(1);
                }
                return;
            }
            // Any horizontal movement counts as a swipe: dragging right goes back and dragging
            // left goes forward.
            if (sposx < jposx)
            {
                indexchange(-1);
            }
            else
            {
                indexchange(1);
            }
        }
    }

    public void indexchange(int num)
    {
        if (isskin) return;
        index += num;
        // Out-of-range moves are clamped and return before any redraw, so the current page keeps
        // running.
        if (index < 0)
        {
            index = 0;
            return;
        }
        if (index > 2)
        {
            index = 2;
            return;
        }
        zy[0].interactable = zy[1].interactable = true;
        if (index == 0) zy[0].interactable = false;
        if (index == 2) zy[1].interactable = false;
        for (int i = 0; i < 3; i++)
        {
            dian[i].color = Color.white;
            htext[i].color = new Color(1, 1, 1, 0);
        }
        // Stopping every coroutine first leaves only the new page's loop running.
        StopAllCoroutines();
        pg.gameObject.SetActive(false);
        cz.SetActive(false);
        Game.SetActive(true);
        Ftran.gameObject.SetActive(false);
        explain[1].SetActive(false);
        if (index == 0)
        {
            explain[0].SetActive(true);
            hint.gameObject.SetActive(false);
            figersys.SetActive(true);
            StartCoroutine(stept0tor());
        }
        else if (index == 2)
        {
            explain[0].SetActive(false);
            hint.gameObject.SetActive(true);
            figersys.SetActive(false);
            StartCoroutine(stept2tor());

        }
        else
        {
            explain[1].SetActive(true);
            Game.SetActive(false);
            cz.SetActive(true);
            StartCoroutine(stept1tor());
        }
        // The current page's dot is tinted blue; the loop above has reset the others to white.
        dian[index].color = new Color(25f / 255, 147f / 255, 214f / 255f, 1);

    }

    //第一步教程
    IEnumerator stept0tor()
    {
        for (int i = 2; i >= 0; i--)
        {
            words[i].sprite = Image[0];
        }
        yield return new WaitForSeconds(0.3f);
        // In one cycle the finger moves in two steps while words 0, 1 and 2 switch to Image[1] 0.5
        // seconds apart. Then the finger hides and the words revert from 2 down to 0, about 2.6
        // seconds in all.
        while (index == 0)
        {
            Ftran.gameObject.SetActive(true);
            Ftran.localPosition = new Vector2(-150, 350);
            figersys.SetActive(true);
            words[0].sprite = Image[1];
            Ftran.DOLocalMove(new Vector3(0, 200, 0), 1);
            yield return new WaitForSeconds(0.5f);
            words[1].sprite = Image[1];
            yield return new WaitForSeconds(0.5f);
            Ftran.DOLocalMoveY(50, 1);
            yield return new WaitForSeconds(0.5f);
            words[2].sprite = Image[1];
            yield return new WaitForSeconds(0.5f);
            Ftran.gameObject.SetActive(false);
            for (int i = 2; i >= 0; i--)
            {
                words[i].sprite = Image[0];
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    //第二步教程
    IEnumerator stept1tor()
    {
        cz.transform.localScale = Vector2.one;
        // Pulses cz between 105% and 95% scale, one second per cycle.
        while (index == 1)
        {
            cz.transform.DOScale(new Vector3(1.05f, 1.05f, 1), 0.5f);
            yield return new WaitForSeconds(0.5f);
            cz.transform.DOScale(new Vector3(0.95f, 0.95f, 1), 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    //第三步教程
    IEnumerator stept2tor()
    {
        for (int i = 2; i >= 0; i--)
        {
            words[i].sprite = Image[1];
        }
        hins.text = "x 3";
        yield return new WaitForSeconds(0.3f);
        Ftran.gameObject.SetActive(true);
        hintM.gameObject.SetActive(false);


        // Each cycle presses the hint three times. Every press counts hins down (x 2, x 1, x 0)
        // and flies hintM to hvalue[i]; afterwards the labels clear and the count climbs back to x
        // 3.
        while (index == 2)
        {
            for (int i = 0; i < 3; i++)
            {
                Ftran.localPosition = new Vector2(132, -246);
                Ftran.DOScale(new Vector3(0.9f, 0.9f, 1), 0.2f);
                yield return new WaitForSeconds(0.2f);
                hint.color = new Color(200f / 255, 200f / 255, 200f / 255);
                Ftran.DOScale(Vector3.one, 0.2f);

                yield return new WaitForSeconds(0.2f);
                hint.color = Color.white;

                float time = 0;
                vp = hvalue[i].position;
                hins.text = "x " + (2 - i);
                pg.position = vp;

                while (true)
                {
                    hintM.gameObject.SetActive(true);
                    // Time advances at twice the frame time, so each flight takes about half a
                    // second; the three nested Lerps trace a quadratic Bezier from hintmp through
                    // p to vp.
                    time += Time.deltaTime * 2;
                    // Clamping to exactly 1 keeps the equality check below reachable.
                    if (time > 1) time = 1;
                    Vector3 pos1 = Vector3.Lerp(hintmp, p, time);
                    Vector3 pos2 = Vector3.Lerp(p, vp, time);
                    Vector3 pos = Vector3.Lerp(pos1, pos2, time);
                    hintM.position = pos;
                    yield return null;
                    if (time == 1)
                    {
                        hintM.gameObject.SetActive(false);
                        htext[i].DOFade(1, 0.6f);
                        pg.gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.6f);
                        pg.gameObject.SetActive(false);
                        break;
                    }

                }
            }
            for (int i = 2; i >= 0; i--)
            {
                htext[i].color = new Color(1, 1, 1, 0);
                hins.text = "x " + (3 - i);
                yield return new WaitForSeconds(0.2f);
            }

        }



    }

    public void skin()
    {
        // Setting isskin first stops indexchange from restarting a page during the exit.
        isskin = true;
        PlaySound.Psound.playsound(0);
        StopAllCoroutines();
        pg.gameObject.SetActive(false);
        StartCoroutine(move());
    }

    IEnumerator move()
    {
        transform.DOLocalMoveX(2000, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Destroy takes effect at the end of the frame, so the next line still runs.
        Destroy(gameObject);
        zheplane.SetActive(false);
    }
}
