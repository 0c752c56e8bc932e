// Stand-in for the DOTween plug-in (DG.Tweening), not the real thing: a tween sets its end value
// at once, and OnComplete runs its callback at once.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuad, InOutQuad }

    public delegate void TweenCallback();

    public class Tweener
    {
        public Tweener SetEase(Ease ease) => this;
        public Tweener SetUpdate(bool isIndependentUpdate) => this;

        public Tweener OnComplete(TweenCallback action)
        {
            action();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener();
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            target.localPosition.x = endValue;
            return new Tweener();
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            target.anchoredPosition = new Vector2(endValue, target.anchoredPosition.y);
            return new Tweener();
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            target.anchoredPosition = new Vector2(target.anchoredPosition.x, endValue);
            return new Tweener();
        }
    }
}
