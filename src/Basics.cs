/*
 * Moves two cubes back and forth forever, one with the DOMove shortcut and one with the generic
 * DOTween.To getter/setter form.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Basics : MonoBehaviour {
	public Transform cubeA;
	public Transform cubeB;

	void Start() {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

		DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}
}
