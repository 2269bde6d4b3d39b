// Stands in for DOTween's shortcut tweens on Transform and UI Text.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Builds transform and Text tweens as Tweener objects: each one's factory reads the start
    /// value when the tween first runs, then returns a setter that maps progress t to a new
    /// position, rotation or colour each frame; jumps come back wrapped in a Sequence.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, true, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, false, endValue, duration);
        }

        /// <summary>
        /// Moves the world position by byValue, adding only its own change each frame, so that
        /// several such moves on one transform add up.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 moved = Vector3.zero;
                return t =>
                {
                    Vector3 now = Snap(byValue * t, snapping);
                    target.position = target.position + (now - moved);
                    moved = now;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveY(target, true, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveY(target, false, endValue, duration, snapping);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, true, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, false, endValue, jumpPower, numJumps, duration, snapping);
        }

        /// <summary>
        /// Moves linearly to endValue while y rises and falls jumpPower in numJumps parabolic arcs.
        /// </summary>
        static Sequence Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            Tweener arc = new Tweener(target, duration, () =>
            {
                Vector3 from = local ? target.localPosition : target.position;
                return t =>
                {
                    float u = t * numJumps % 1f;
                    Vector3 p = from + (endValue - from) * t;
                    p.y += jumpPower * 4f * u * (1f - u);
                    SetPosition(target, local, Snap(p, snapping));
                };
            });
            arc.Ease = Ease.Linear;
            return DOTween.Sequence().Append(arc);
        }

        /// <summary>
        /// Turns each euler angle the shortest way round to endValue.
        /// </summary>
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = (local ? target.localRotation : target.rotation).eulerAngles;
                Vector3 by = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                return t => SetRotation(target, local, Quaternion.Euler(from + by * t));
            });
        }

        static Tweener MoveY(Transform target, bool local, float endValue, float duration, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                float from = (local ? target.localPosition : target.position).y;
                return t =>
                {
                    Vector3 p = local ? target.localPosition : target.position;
                    p.y = Snap(from + (endValue - from) * t, snapping);
                    SetPosition(target, local, p);
                };
            });
        }

        static float Shortest(float degrees)
        {
            return ((degrees % 360f) + 540f) % 360f - 180f;
        }

        static void SetPosition(Transform target, bool local, Vector3 p)
        {
            if (local)
            {
                target.localPosition = p;
            }
            else
            {
                target.position = p;
            }
        }

        static void SetRotation(Transform target, bool local, Quaternion q)
        {
            if (local)
            {
                target.localRotation = q;
            }
            else
            {
                target.rotation = q;
            }
        }

        static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));
        }
    }

    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = new Color(from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                    from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t);
            });
        }
    }
}
