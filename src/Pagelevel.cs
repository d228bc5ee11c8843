/*
 * Fills a pack tile from a PackLevel. Its state comes from comparing the pack index with
 * ShareClass.Pack. The current pack gets the highlight frame, a looping shine sweep and a progress
 * label, and earlier packs get a tick sprite; both become visible and interactive. selectPage
 * stores the pack index and loads the level scene.
 */
using System.Collections;
using DG.Tweening;
using Language;
using Model;
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class Pagelevel : MonoBehaviour
{
    public Text title;

    public Image imtitle;

    public Text guige;

    public Image kuang;

    public Image finishim;

    public Text Tf;

    public Transform saog;

    public Mask saogMask;

    public Sprite gou;

    public Sprite k;
    private PackLevel _packLevel;

    public Color latestLevelTextColor = Color.white;
    public string latestLevelProgressTextColor = "#ffd500";
    private IEnumerator guanAtor()
    {
        saog.gameObject.SetActive(true);
        if (saogMask != null)
        {
            saogMask.enabled = true;
        }
        while (true)
        {
            // Every 3 s the shine tweens from local x -513 back to its current x over 2 s.
            saog.DOLocalMoveX(-513, 2f).From();
            yield return new WaitForSeconds(3f);
        }
    }
    public void selectPage()
    {
        SoundManager.Instance.playsound(0);
        ShareClass.Pack = this._packLevel.index;
        ThemeManager.LoadLevelScene();
    }
    public void Set(PackLevel  packItemPackLevel)
    {
         _packLevel = packItemPackLevel;
        title.text = _packLevel.name;
        guige.text = string.Empty;
        // The index is shifted by one, so index 0 loads gqtp1.
        imtitle.sprite = Resources.Load<Sprite>("wordScape/Slect/gqtp" + (_packLevel.index + 1));
        bool unlocked = false;
        if (_packLevel.index == ShareClass.Pack)
        {
            kuang.sprite = k;
            guige.color = new Color(0f, 0.83137256f, 1f, 1f);
            StartCoroutine(guanAtor());
            finishim.gameObject.SetActive(false);
            Tf.gameObject.SetActive(true);
            int latestLevel = Singleton<GameDataManager>.getInstance().GetLatestLevel();
            unlocked = true;
            // Shows the latest level minus startOrder over levelCount. For example, latest 47 with
            // startOrder 40 in a 20-level pack reads 7/20. The first colour string is used as
            // written, while the second gets # prepended to its RGB hex.
            Tf.text = string.Format("<color={0}>{1}</color><color=#{2}>/{3}</color>", latestLevelProgressTextColor, latestLevel - _packLevel.startOrder, ColorUtility.ToHtmlStringRGB(latestLevelTextColor), _packLevel.levelCount);
            transform.GetComponent<CanvasGroup>().alpha = 1;
            title.color = latestLevelTextColor;
        }
        // Packs after the current one keep their editor settings.
        if (_packLevel.index < ShareClass.Pack)
        {
            finishim.sprite = gou;
            unlocked = true;
        }
        if (unlocked)
        {
            CanvasGroup canvasGroup = transform.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
        }
    }
}
