// Stand-in for DG.Tweening.DOTween (DOTween): generic tweens and queries by target.
using System;
using System.Linq;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tween To(Func<long> getter, Action<long> setter, long endValue, float duration)
        {
            return new Tween(null, duration, () =>
            {
                long s = getter();
                return p => setter(p >= 1f ? endValue : s + (long)((endValue - s) * (double)p));
            });
        }

        /// <summary>
        /// Lacks DOTween's optional alsoCheckIfIsPlaying argument.
        /// </summary>
        public static bool IsTweening(object target)
        {
            return TweenManager.Live(target).Any();
        }
    }
}
