/*
 * A rating dialog reached through the static Instance set in Awake. Show(mode) sets the layout and
 * text: stars and the second message for BONUS, and the app logo and first message for the other
 * two modes. It then scales the dialog in. ratebtn calls ShareClass.rate, credits 200 coins only
 * in BONUS mode, and closes. guanbtn plays sound 0 and scales out, and reports the dismissal to
 * ShareClass only after the tween finishes.
 */
using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class rate : MonoBehaviour
{
  public Text contenttext;
  /// <summary>
  /// These entries are localization keys passed to LanguageService, not the displayed text itself.
  /// </summary>
  private string[] contentKeys = new string[2] { "Your rate helps us to improve our game", "Give us a five star" };
  private int n = 0;
  public GameObject Stars;
  public GameObject AppLogo;
  [HideInInspector]
  public bool IsShowing = false;

  public static rate Instance;

  void Awake()
  {
    Instance = this;
  }
  private RateMode _mode;

  public void Show(RateMode mode)
  {
    _mode = mode;
    switch (_mode)
    {
          case RateMode.COMMON:
              Stars.SetActive(false);
              AppLogo.SetActive(true);
              contenttext.text = LanguageService.Instance.GetStringByKey(contentKeys[0]);
              break;
          case RateMode.BONUS:
            Stars.SetActive(true);
            AppLogo.SetActive(false);
            contenttext.text = LanguageService.Instance.GetStringByKey(contentKeys[1]);
            break;
          case RateMode.COMMON_NO_FIVE_STAR:
              Stars.SetActive(false);
              AppLogo.SetActive(true);
              contenttext.text = LanguageService.Instance.GetStringByKey(contentKeys[0]);
              break;
    }
    
        Show();
  }

  public void Show()
  {
    IsShowing = true;
    ShareClass.OnDialogShow();
    gameObject.SetActive(true);
    transform.DOScale(1, 0.3f);
  }

  public void ratebtn()
  {
      ShareClass.rate();
      if (_mode == RateMode.BONUS)
      {
          CoinRecorder.single.addcoin(200, true);
      }
    guanbtn();
  }

  public void guanbtn()
  {
    IsShowing = false;
    SoundManager.Instance.playsound(0);
    transform.DOScale(0, 0.3f).OnComplete(() =>
    {
      gameObject.SetActive(false);
      ShareClass.OnDialogDimiss();
    });
  }
}
