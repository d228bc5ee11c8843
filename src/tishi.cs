using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class tishi : MonoBehaviour
{
    private string[] str = new string[] { "Wrong Word Length" , "Bonus word", "Duplicate bonus words" };
    Text tex;

    CanvasGroup Cangroup;
    Tween fade;
  public void oncomplete()
  {
      if (gameObject.activeSelf)
      {
          // This completes every running DOTween tween in the game, not just this message's fade.
          DOTween.CompleteAll();
      }
  }

  public static tishi single;
  void Awake()
  {
      single = this;
    tex = transform.Find("Text").GetComponent<Text>();
    Cangroup = transform.GetComponent<CanvasGroup>();
    // Awake hides the object, so setText must be reached through the static single instance.
    gameObject.SetActive(false);
  }

  public void setText(int type)
  {
    gameObject.SetActive(true);
    tex.text = LanguageService.Instance.GetStringByKey(str[type]);
    // The text stays for 1 second, fades over 0.5 seconds, then alpha is reset to 1 for the next
    // message. A new message ends the earlier fade and shows at full alpha.
    if (fade != null)
    {
      fade.Kill();
    }
    Cangroup.alpha = 1;
    fade = DOTween.To(() => Cangroup.alpha, x => Cangroup.alpha = x, 0f, 0.5f).OnComplete(() =>
    {
      gameObject.SetActive(false);
      Cangroup.alpha = 1;
    }).SetDelay(1);
  }
}
