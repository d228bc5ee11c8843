/*
 * Fills a level-pack panel: its height fits the pack's levels, the title is set, and one Pagelevel
 * entry is created per level. The panel becomes fully opaque when the pack's first level index is
 * at most the pack returned for the latest level.
 */
using UnityEngine;
using UnityEngine.UI;
using valnoVex;

public class pangePanl : MonoBehaviour
{
  public int num;
  public Text titleT;
  public Pagelevel[] pagel;

  public Transform PackLevelContainer;
  public GameObject PackLevelPrefab;

  internal void Set(PackItem packItem)
  {
    var latestPack = LevelManager.Instance.GetPackByLevel(Singleton<Model.GameDataManager>.getInstance().GetLatestLevel());
    RectTransform r = GetComponent<RectTransform>();
    // The height is 200 plus 190 per level plus 20 per gap, so 3 levels give 200+570+40=810.
    r.sizeDelta = new Vector2(r.sizeDelta.x, 200 + 190 * (packItem.PackLevels == null ? 0 : packItem.PackLevels.Count) + (packItem.PackLevels.Count - 1) * 20);

    titleT.text = packItem.name;
    foreach (var packLevel in packItem.PackLevels)
    {
      var packLevelItem = Instantiate(PackLevelPrefab, PackLevelContainer, false);
      var pageLevel = packLevelItem.GetComponent<Pagelevel>();
      pageLevel.Set(packLevel);
    }
    // This reads the first level, so the pack must hold at least one.
    if (packItem.PackLevels[0].index <= latestPack)
    {
      transform.GetComponent<CanvasGroup>().alpha = 1;
    }
  }
}
