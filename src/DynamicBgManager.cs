/*
 * Picks one of 11 background prefabs from a level pack number, instantiates it as the first child
 * of a given parent, and reports whether that background counts as light. Pack numbers are shifted
 * by an offset that is saved in PlayerPrefs on first use, so the pack the player is on at that
 * moment maps to background 1. ApplyBg and GetCurrentBgInfo set the cached currentBgIndex, which
 * GetCurrentBgInfo then reuses; ApplyBgByIndex leaves it unchanged.
 */
using UnityEngine;

public class DynamicBgManager {
	private static readonly string BG_PACK_OFFSET = "DynamicBgManager_BG_PACK_OFFSET";
	private static readonly int TOTAL_BG_COUNT = 11;
	private static readonly string BG_NAME = "DynamicBgManager_bg_dont_delete";

	public static void ApplyBgByIndex(int index, Transform parent, bool useAnimation = true) {
		RemoveBg(parent);
		string fileName = "Bg";
		// Indices below 10 get a zero pad, so 3 gives Bg03 and 11 gives Bg11.
		if (index < 10) {
			fileName = "Bg0";
		}
		fileName = fileName + index;
		GameObject prefab = Resources.Load<GameObject>("wordScape/Prefabs/DynamicTheme/DynamicBg/" + fileName);
		prefab = Object.Instantiate(prefab, parent, false);
		// RemoveBg looks for this fixed name, so each apply replaces the previous background.
		prefab.name = BG_NAME;
		// As first sibling it draws behind the parent's other UI children.
		prefab.transform.SetAsFirstSibling();

		// Without animation, every child of the background is deactivated and only the root stays
		// active.
		if (!useAnimation) {
			for (int i = 0; i < prefab.transform.childCount; ++i) {
				prefab.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public static void ApplyBg(int pack, Transform parent, bool useAnimation = true) {
		RemoveBg(parent);
		currentBgIndex = GetBgIndex(pack);
		string fileName = "Bg";
		if (currentBgIndex < 10) {
			fileName = "Bg0";
		}
		fileName = fileName + currentBgIndex;
		GameObject prefab = Resources.Load<GameObject>("wordScape/Prefabs/DynamicTheme/DynamicBg/" + fileName);
		prefab = Object.Instantiate(prefab, parent, false);
		prefab.name = BG_NAME;
		prefab.transform.SetAsFirstSibling();

		if (!useAnimation) {
			for (int i = 0; i < prefab.transform.childCount; ++i) {
				prefab.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public static void RemoveBg(Transform parent) {
		// Find searches only the direct children of parent.
		Transform existingBg = parent.Find(BG_NAME);
		if (existingBg != null) {
			Object.Destroy(existingBg.gameObject);
		}
	}

	public static DynamicBgInfo GetCurrentBgInfo() {
		// -1 means not yet computed; the index then comes from the pack of the player's latest
		// level.
		if (currentBgIndex == -1) {
			int pack = valnoVex.SingletonMono<LevelManager>.Instance.GetPackByLevel(valnoVex.Singleton<Model.GameDataManager>.getInstance().GetLatestLevel());
			currentBgIndex = GetBgIndex(pack);
		}
		return GetBgInfoByIndex(currentBgIndex);
	}

	public static DynamicBgInfo GetBgInfoByPack(int pack) {
		return GetBgInfoByIndex(GetBgIndex(pack));
	}

	private static DynamicBgInfo GetBgInfoByIndex(int index) {
		DynamicBgInfo bgInfo = new DynamicBgInfo();
		// Only indices 1, 5, 6 and 9 are light; all others are dark.
		bgInfo.isLightTheme = index == 1 || index == 5 || index == 6 || index == 9;
		return bgInfo;
	}

	private static int currentBgIndex = -1;

	private static int GetBgIndex(int pack) {
		// Example: with offset 8, pack 5 gives (5+8)%11+1 = 3.
		return (pack + GetBgPackOffset()) % TOTAL_BG_COUNT + 1;
	}

	private static int GetBgPackOffset() {
		// The offset is computed once and saved, so later packs keep advancing through the cycle
		// from that start.
		if (PlayerPrefs.HasKey(BG_PACK_OFFSET)) {
			return PlayerPrefs.GetInt(BG_PACK_OFFSET, 0);
		} else {
			int pack = valnoVex.SingletonMono<LevelManager>.Instance.GetPackByLevel(valnoVex.Singleton<Model.GameDataManager>.getInstance().GetLatestLevel());
			pack = pack % TOTAL_BG_COUNT;
			// Example: latest pack 14 gives 14%11 = 3 and offset 8, so pack 14 maps to (14+8)%11+1
			// = 1.
			int offset = (TOTAL_BG_COUNT - pack) % TOTAL_BG_COUNT;
			PlayerPrefs.SetInt(BG_PACK_OFFSET, offset);
			return offset;
		}
	}

	public class DynamicBgInfo {
		public bool isLightTheme;
	}
}
