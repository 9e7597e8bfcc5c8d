using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
  public Transform target;

  // Use this for initialization
  void Start ()
  {
    Sequence sequence = DOTween.Sequence();

    // Go up
    sequence.Append(
      target.DOMoveY(2,1)
    );

    // Rotate on Y axis while going up
    sequence.Join(
      target.DORotate(new Vector3(0,135,0),1)
    );

    sequence.Append(
      // Squash on Y
      target.DOScaleY(0.2f, 1)
    );

    sequence.Insert(0,
      // Move on X
      target.DOMoveX(4,sequence.Duration())
        .SetRelative()
    );

    sequence.SetLoops(4, LoopType.Yoyo);
  }
}
