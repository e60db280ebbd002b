// Stand-in for DOTween (DG.Tweening), written for this game; not DOTween's code.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens, which the frame loop steps each update by the scaled Time.deltaTime.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> Active = new List<Tween>();
        private static bool _hooked;

        /// <summary>
        /// Tweens a float from the getter's value at its first step to endValue over duration
        /// seconds, with DOTween's default ease (OutQuad).
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Update += StepAll;
            }

            var tweener = new FloatTweener(getter, setter, endValue, duration);
            Active.Add(tweener);
            return tweener;
        }

        private static void StepAll()
        {
            foreach (var tween in Active.ToArray())
            {
                if (tween.active)
                {
                    tween.Step(Time.deltaTime);
                }
            }

            Active.RemoveAll(t => !t.active);
        }
    }

    /// <summary>
    /// A running animation; killed tweens stop where they are.
    /// </summary>
    public abstract class Tween
    {
        public bool active { get; internal set; } = true;

        internal abstract void Step(float deltaTime);

        internal abstract void Complete();
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class FloatTweener : Tweener
    {
        private readonly DOGetter<float> _getter;
        private readonly DOSetter<float> _setter;
        private readonly float _endValue;
        private readonly float _duration;
        private float _startValue;
        private float _elapsed;
        private bool _started;

        public FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
        }

        internal override void Step(float deltaTime)
        {
            Guard(() =>
            {
                if (!_started)
                {
                    _started = true;
                    _startValue = _getter();
                }

                _elapsed += deltaTime;
                if (_elapsed >= _duration)
                {
                    Complete();
                    return;
                }

                float t = _elapsed / _duration;
                _setter(_startValue + (_endValue - _startValue) * t * (2f - t));
            });
        }

        internal override void Complete()
        {
            active = false;
            _setter(_endValue);
        }

        /// <summary>
        /// As DOTween's safe mode: a tween whose target fails is killed with a warning.
        /// </summary>
        private void Guard(Action step)
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                active = false;
                Debug.LogWarning("DOTween: a tween was killed because its target failed: " + e.Message);
            }
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween; with complete, its end value is set first.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }

            if (complete)
            {
                t.Complete();
            }

            t.active = false;
        }
    }
}
