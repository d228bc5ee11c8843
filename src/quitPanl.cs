/*
 * A quit-confirmation panel. quitbtn pops the body in with a 0.25 s OutBack scale while no tween
 * is stored, and otherwise shrinks it through NO. Yes quits the application.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class quitPanl : MonoBehaviour
{
  public Transform body;
    private Tweener _tweener;
  public void quitbtn()
  {
      if (_tweener != null)
      {
        NO();
      }
      else
      {
        gameObject.SetActive(true);
        body.localScale = Vector3.zero;
        _tweener = body.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
      }
  }

  public void Yes()
  {
    Application.Quit();
  }

  public void NO()
  {
    body.DOScale(0f, 0.25f).OnComplete(() =>
    {
      gameObject.SetActive(false);
      body.position = Vector3.zero;
      _tweener = null;
    });
  }
}
