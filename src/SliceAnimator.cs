/*
 * Tweens a slice's motion: Popup flies it to PrizePivot while scaling to EndScale, and the apply
 * routine shakes and shrinks it away. A Slice component must sit on the same GameObject.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SliceAnimator : MonoBehaviour
{
    public float FlyDuration;
    public Vector3 EndScale;
    public Transform PrizePivot;

    public void Popup()
    {
        transform.DOMove(PrizePivot.transform.position, FlyDuration);
        transform.DOScale(EndScale, FlyDuration).SetEase(Ease.InOutBack).OnComplete(OnFlyEnd);
    }

    private void OnFlyEnd()
    {
        GetComponent<Slice>().Activate();
    }

    /// <summary>
    /// Invoked by Slice.ApplyPrize
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayApplyPrizeRoutine()
    {
        transform.DOShakeRotation(0.85f, new Vector3(5, 5, 40), 5, 15).SetEase(Ease.InQuad);
        transform.DOScale(Vector3.zero, 0.85f).SetEase(Ease.InElastic).OnComplete(OnAnimationApplyPrizeComplete);
        // The tweens run on their own, so this coroutine ends at once; the object is deactivated
        // by the scale tween's callback after 0.85 seconds.
        yield break;
    }

    private void OnAnimationApplyPrizeComplete()
    {
        gameObject.SetActive(false);
    }
}
