/*
 * Sets up DOTween and sends two cubes back and forth forever, each by a relative (-2, 2, 0)
 * offset.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
	public Transform cubeA;

	public Transform cubeB;

	private void Start()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		// The shortcut tween and the generic getter/setter tween below produce the same yoyo
		// motion.
		this.cubeA.DOMove(new Vector3(-2f, 2f, 0f), 1f, false).SetRelative().SetLoops(-1, LoopType.Yoyo);
		DOTween.To(() => this.cubeB.position, delegate(Vector3 x)
		{
			this.cubeB.position = x;
		}, new Vector3(-2f, 2f, 0f), 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}
}
