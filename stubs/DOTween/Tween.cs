// Stands in for DOTween's tweens and sequences: they run over scaled time on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Ease curves. A Tweener starts with OutQuad; a Sequence's own time runs linearly (its ease is unused).
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutBack
    }

    /// <summary>
    /// A tween whose position runs from 0 to Duration seconds. The runner first moves it on the frame
    /// after the one it was made in; a tween placed in a Sequence is moved by that Sequence only.
    /// </summary>
    public abstract class Tween
    {
        internal float Duration;
        internal float Position;
        internal Ease Ease = Ease.OutQuad;
        internal TweenCallback OnCompleteAction;
        internal int CreatedFrame = Time.frameCount;
        internal bool Done;

        protected Tween(float duration)
        {
            Duration = duration;
            DOTween.Add(this);
        }

        /// <summary>
        /// Sets the position (seconds from the start) and applies it.
        /// </summary>
        internal abstract void Goto(float position);

        /// <summary>
        /// True when an object it animates has been destroyed.
        /// </summary>
        internal abstract bool TargetDestroyed();

        internal void Advance(float deltaTime)
        {
            float position = Math.Min(Position + deltaTime, Duration);
            Goto(position);
            if (position >= Duration)
            {
                Complete();
            }
        }

        internal void Complete()
        {
            Done = true;
            if (OnCompleteAction != null)
            {
                OnCompleteAction();
            }
        }
    }

    /// <summary>
    /// Tweens one value. The setup runs when the tween first moves: it reads the start value and
    /// gives the function that applies an eased progress (0 to 1, beyond for overshoot).
    /// </summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup) : base(duration)
        {
            this.target = target;
            this.setup = setup;
        }

        internal override void Goto(float position)
        {
            Position = position;
            if (apply == null)
            {
                apply = setup();
            }
            apply(Evaluate(Ease, Duration > 0f ? position / Duration : 1f));
        }

        internal override bool TargetDestroyed()
        {
            return (object)target != null && target == null;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t * ((s + 1f) * t - s);
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>
    /// Runs tweens and callbacks placed at times on its own timeline.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<float> starts = new List<float>();
        readonly List<Tween> children = new List<Tween>();

        internal Sequence() : base(0f)
        {
        }

        internal void Place(float at, Tween tween)
        {
            DOTween.Tweens.Remove(tween);
            starts.Add(at);
            children.Add(tween);
            Duration = Math.Max(Duration, at + tween.Duration);
        }

        internal override void Goto(float position)
        {
            Position = position;
            for (int i = 0; i < children.Count; ++i)
            {
                Tween child = children[i];
                if (child.Done || position < starts[i])
                {
                    continue;
                }
                child.Goto(Math.Min(position - starts[i], child.Duration));
                if (position >= Duration || position - starts[i] >= child.Duration)
                {
                    child.Complete();
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            return children.Exists(c => c.TargetDestroyed());
        }
    }
}
