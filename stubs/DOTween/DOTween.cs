// Stands in for DOTween's engine: a hidden "[DOTween]" object whose Update moves every live tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Live tweens the runner moves (not those placed in a Sequence).
        /// </summary>
        internal static readonly List<Tween> Tweens = new List<Tween>();
        static TweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tweens.Add(tween);
        }

        /// <summary>
        /// Moves every live tween made before this frame; a tween whose target is gone is killed.
        /// </summary>
        internal static void Tick(float deltaTime)
        {
            Tweens.RemoveAll(t => t.Done);
            foreach (Tween tween in Tweens.ToArray())
            {
                if (tween.Done || tween.CreatedFrame == Time.frameCount)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.Done = true;
                    continue;
                }
                tween.Advance(deltaTime);
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }

        /// <summary>
        /// Only an engine reset destroys the runner: its tweens go with it.
        /// </summary>
        void OnDestroy()
        {
            DOTween.Tweens.Clear();
        }
    }
}
