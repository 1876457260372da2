// Stand-in for DOTween's shortcut extensions (DO* on Transform, RectTransform, Image, Slider, AudioSource).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The fixed seed gives the same shake offsets every run in this stub, unlike DOTween,
        /// whose shakes vary.
        /// </summary>
        private static readonly System.Random random = new System.Random(1);

        // Tweens from the value get reads at the start to end; progress 1 gives the end value exactly.
        private static Tween To(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tween(target, duration, () => { float s = get(); return p => set(p == 1f ? end : s + (end - s) * p); });
        }

        private static Tween To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tween(target, duration, () => { var s = get(); return p => set(p == 1f ? end : s + (end - s) * p); });
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            return To(t, duration, () => t.position, v => t.position = v, end);
        }

        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return To(t, duration, () => t.localPosition, v => t.localPosition = v, end);
        }

        public static Tween DOLocalMoveX(this Transform t, float end, float duration)
        {
            return To(t, duration, () => t.localPosition.x, x => { var v = t.localPosition; v.x = x; t.localPosition = v; }, end);
        }

        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            return To(t, duration, () => t.localScale, v => t.localScale = v, end);
        }

        public static Tween DOScaleY(this Transform t, float end, float duration)
        {
            return To(t, duration, () => t.localScale.y, y => { var v = t.localScale; v.y = y; t.localScale = v; }, end);
        }

        // Random offsets within strength that fade out, ending at the start; vibrato, randomness and snapping are not modelled.
        public static Tween DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tween(t, duration, () =>
            {
                var s = t.localPosition;
                return p =>
                {
                    // Always fades, even with fadeOut false; DOTween then keeps full strength
                    // throughout.
                    float f = 1f - p;
                    t.localPosition = p >= 1f ? s : s + new Vector3(
                        strength.x * f * (float)(random.NextDouble() * 2 - 1),
                        strength.y * f * (float)(random.NextDouble() * 2 - 1),
                        strength.z * f * (float)(random.NextDouble() * 2 - 1));
                };
            });
        }

        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOAnchorPos, which has it as an optional
        /// third.
        /// </summary>
        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float duration)
        {
            return To(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, end);
        }

        public static Tween DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            return To(t, duration, () => t.anchoredPosition.y, y => { var v = t.anchoredPosition; v.y = y; t.anchoredPosition = v; }, end);
        }

        public static Tween DOFade(this Image image, float end, float duration)
        {
            return To(image, duration, () => image.color.a, a => { var c = image.color; c.a = a; image.color = c; }, end);
        }

        public static Tween DOFade(this AudioSource audio, float end, float duration)
        {
            return To(audio, duration, () => audio.volume, v => audio.volume = v, end);
        }

        public static Tween DOValue(this Slider slider, float end, float duration)
        {
            return To(slider, duration, () => slider.value, v => slider.value = v, end);
        }

        /// <summary>
        /// Returns nothing and takes no complete flag; DOTween's DOKill returns the count killed
        /// and can complete tweens first.
        /// </summary>
        public static void DOKill(this Component target)
        {
            foreach (var tween in TweenManager.Live(target)) tween.active = false;
        }
    }
}
