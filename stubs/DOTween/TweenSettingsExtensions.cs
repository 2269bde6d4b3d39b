// Stands in for DOTween's chained settings on tweens and sequences.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Places the tween at the end of the sequence's current length.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.Duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Place(atPosition, t);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            Tweener marker = new Tweener(null, 0f, () => t => { });
            marker.OnCompleteAction = callback;
            s.Place(atPosition, marker);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteAction = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }
    }
}
