// Stand-in for DG.Tweening.Tween (DOTween): one value animated over game time, stepped by TweenManager.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A tween registers with TweenManager when built, reads its start value only once its delay
    /// runs out, then applies eased progress each frame until it reaches 1 and calls OnComplete.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal bool active = true;
        private readonly float duration;
        private readonly Func<Action<float>> start;     // reads the start value, returns the setter for a progress
        private Action<float> apply;
        private float delay, elapsed;
        private UnityEngine.AnimationCurve ease;
        private Action onComplete;

        internal Tween(object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            TweenManager.Add(this);
        }

        public Tween OnComplete(Action action) { onComplete = action; return this; }

        public Tween SetEase(UnityEngine.AnimationCurve curve) { ease = curve; return this; }

        public Tween SetDelay(float seconds) { delay = seconds; return this; }

        public Tween SetTarget(object target) { this.target = target; return this; }

        internal void Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { active = false; return; }
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
            if (apply == null) apply = start();
            elapsed += dt;
            if (elapsed + 1e-4f >= duration)
            {
                active = false;
                apply(1f);
                onComplete?.Invoke();
                return;
            }
            float p = elapsed / duration;
            apply(ease != null ? ease.Evaluate(p) : p * (2f - p));     // DOTween's default ease is OutQuad
        }
    }
}
