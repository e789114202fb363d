/*
 * Builds one DOTween sequence: the target rises while it rotates, then squashes its Y scale, with
 * a relative sideways move spanning both steps.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class Sequences : MonoBehaviour
{
	public Transform target;

	private void Start()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.target.DOMoveY(2f, 1f, false));
		sequence.Join(this.target.DORotate(new Vector3(0f, 135f, 0f), 1f, RotateMode.Fast));
		sequence.Append(this.target.DOScaleY(0.2f, 1f));
		// Read before SetLoops, the duration is 2 s, so the X move covers both appended steps. The
		// whole sequence then plays four times, alternating direction.
		sequence.Insert(0f, this.target.DOMoveX(4f, sequence.Duration(true), false).SetRelative());
		sequence.SetLoops(4, LoopType.Yoyo);
	}
}
