// Stand-in for DOTween's shortcut extensions (DO* on Transform, RectTransform, Image, Slider, AudioSource).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random(1);

        // Progress 1 gives the end value exactly.
        private static float Lerp(float a, float b, float p) { return p == 1f ? b : a + (b - a) * p; }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return p == 1f ? b : a + (b - a) * p; }

        private static Vector2 Lerp(Vector2 a, Vector2 b, float p) { return p == 1f ? b : a + (b - a) * p; }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            return new Tween(t, duration, () => { var s = t.position; return p => t.position = Lerp(s, end, p); });
        }

        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return new Tween(t, duration, () => { var s = t.localPosition; return p => t.localPosition = Lerp(s, end, p); });
        }

        public static Tween DOLocalMoveX(this Transform t, float end, float duration)
        {
            return new Tween(t, duration, () =>
            {
                float s = t.localPosition.x;
                return p => { var v = t.localPosition; v.x = Lerp(s, end, p); t.localPosition = v; };
            });
        }

        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            return new Tween(t, duration, () => { var s = t.localScale; return p => t.localScale = Lerp(s, end, p); });
        }

        public static Tween DOScaleY(this Transform t, float end, float duration)
        {
            return new Tween(t, duration, () =>
            {
                float s = t.localScale.y;
                return p => { var v = t.localScale; v.y = Lerp(s, end, p); t.localScale = v; };
            });
        }

        /// Random offsets within strength that fade out, ending at the start; vibrato, randomness and snapping are not modelled.
        public static Tween DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tween(t, duration, () =>
            {
                var s = t.localPosition;
                return p =>
                {
                    float f = 1f - p;
                    t.localPosition = p >= 1f ? s : s + new Vector3(
                        strength.x * f * (float)(random.NextDouble() * 2 - 1),
                        strength.y * f * (float)(random.NextDouble() * 2 - 1),
                        strength.z * f * (float)(random.NextDouble() * 2 - 1));
                };
            });
        }

        public static Tween DOAnchorPos(this RectTransform t, Vector2 end, float duration)
        {
            return new Tween(t, duration, () => { var s = t.anchoredPosition; return p => t.anchoredPosition = Lerp(s, end, p); });
        }

        public static Tween DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            return new Tween(t, duration, () =>
            {
                float s = t.anchoredPosition.y;
                return p => { var v = t.anchoredPosition; v.y = Lerp(s, end, p); t.anchoredPosition = v; };
            });
        }

        public static Tween DOFade(this Image image, float end, float duration)
        {
            return new Tween(image, duration, () =>
            {
                float s = image.color.a;
                return p => { var c = image.color; c.a = Lerp(s, end, p); image.color = c; };
            });
        }

        public static Tween DOFade(this AudioSource audio, float end, float duration)
        {
            return new Tween(audio, duration, () => { float s = audio.volume; return p => audio.volume = Lerp(s, end, p); });
        }

        public static Tween DOValue(this Slider slider, float end, float duration)
        {
            return new Tween(slider, duration, () => { float s = slider.value; return p => slider.value = Lerp(s, end, p); });
        }

        public static void DOKill(this Component target)
        {
            foreach (var tween in TweenManager.Live(target)) tween.active = false;
        }
    }
}
