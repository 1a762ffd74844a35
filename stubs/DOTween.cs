// Stand-in for the DOTween tweening library: linear tweens advanced by the engine stand-in's frame
// with scaled time. Only the calls that the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action onComplete;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tweener SetTarget(object target)
        {
            this.target = target;
            return this;
        }
    }

    public static class DOTween
    {
        static List<Tweener> tweens = new List<Tweener>();

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            float start = getter().a;
            return Add(null, duration, t =>
            {
                Color color = getter();
                color.a = start + (endValue - start) * t;
                setter(color);
            });
        }

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target) => tweens.RemoveAll(t => t.target == target);

        internal static void Clear() => tweens.Clear();

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToList().Where(tweens.Contains))
            {
                tween.elapsed += deltaTime;
                float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t < 1) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform transform, float endValue, float duration)
        {
            float start = transform.position.y;
            return DOTween.Add(transform, duration, t =>
            {
                Vector3 position = transform.position;
                position.y = start + (endValue - start) * t;
                transform.position = position;
            });
        }

        // Goes out to scale + punch at half time and back.
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = transform.localScale;
            return DOTween.Add(transform, duration, t => transform.localScale = start + punch * (1 - Math.Abs(2 * t - 1)));
        }

        public static void DOKill(this Transform transform) => DOTween.Kill(transform);
    }
}
