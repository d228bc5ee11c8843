/*
 * Fills a level-select tile. The tile's state comes from comparing its level with
 * GameDataManager's latest level. Solved and current tiles become visible and interactive and lay
 * out the level's letters. Only the current tile gets the highlight frame and a looping shine
 * sweep. guanbtn stores the level in ShareClass and loads the game scene.
 */
using System.Collections;
using DG.Tweening;
using Language;
using Model;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class Guanlevel : MonoBehaviour
{
    public Text levelT;

    public Text levelS;

    public Text yuanG;

    public Transform saog;

    public Mask saoguangMask;

    public Image suo;

    public Sprite[] suos;

    public Image kuang;

    public Sprite k;

    public Text[] T;

    public Image yuan;
    private int level;

    /// <summary>
    /// Static and shared by every tile, so InitPosition is recomputed on each set call before its
    /// positions are read.
    /// </summary>
    private static LetterPosition kpos = new LetterPosition();

    public Color latestLevelSmallTextColor = new Color(0f, 212f/255, 1f, 1f);
    public Color gouColor = Color.white;
    public Color arrowColor = Color.white;
    public Color lockColor = Color.white;



    public void set(int level, int num)
    {
        // num%10 + 1 picks one of ten sprites, so num 23 loads g4.
        yuan.sprite = Resources.Load<Sprite>("wordScape/yuan/g" + ((num%10) + 1));
        levelT.text = string.Format("{0} {1}", LanguageService.Instance.GetStringByKey("Level", string.Empty).ToUpper(), level);
        yuanG.text = num.ToString();
        this.level = level;
        bool LevelShow = false;
        int latestLevel = Singleton<GameDataManager>.getInstance().GetLatestLevel();
        if (this.level < latestLevel)
        {
            LevelShow = true;
            suo.sprite = suos[1];
            suo.color = gouColor;
            levelS.text = LanguageService.Instance.GetStringByKey("Solved", string.Empty);
        }
        else if (this.level == latestLevel)
        {
            LevelShow = true;
            suo.sprite = suos[0];
            suo.color = arrowColor;
            levelS.text = LanguageService.Instance.GetStringByKey("Not Solved", string.Empty);
            levelS.color = latestLevelSmallTextColor;
            StartCoroutine(saogtor());
            kuang.sprite = k;
        }
        else
        {
            suo.color = lockColor;
            levelS.text = LanguageService.Instance.GetStringByKey("Locked", string.Empty);
        }
        if (LevelShow)
        {
            CanvasGroup canvasGroup = transform.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            LevelItem item = LevelManager.Instance.ReadLevel(this.level);
            char[] array = item.words.ToCharArray();
            kpos.InitPosition(array.Length, 55);
            // T must have at least as many entries as the words string has characters.
            for (int i = 0; i < array.Length; i++)
            {
                T[i].gameObject.SetActive(true);
                T[i].GetComponent<RectTransform>().anchoredPosition = kpos.position[i];
                T[i].text = array[i].ToString();
            }
        }
    }

    private IEnumerator saogtor()
    {
        saog.gameObject.SetActive(true);
        if (saoguangMask != null)
        {
            saoguangMask.enabled = true;
        }
        // Runs for the life of the coroutine: every 3 s the sweep tweens from local x -548 back to
        // its current x over 2 s.
        while (true)
        {
            saog.DOLocalMoveX(-548, 2f).From();
            yield return new WaitForSeconds(3f);
        }
    }

    public void guanbtn()
    {
        SoundManager.Instance.playsound(0);
        ShareClass.level = this.level;
        ThemeManager.LoadGameScene();
    }
}
