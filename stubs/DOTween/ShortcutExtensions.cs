// Stand-in for the DOTween tweening library: tweens run on the engine's game clock.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float F(float a, float b, float t) { return a + (b - a) * t; }
        private static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(F(a.x, b.x, t), F(a.y, b.y, t)); }
        private static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t)); }
        private static float Angle(float a, float b, float t) { return a + ((((b - a) % 360f) + 540f) % 360f - 180f) * t; }
        private static Vector3 Euler(Vector3 a, Vector3 b, float t) { return new Vector3(Angle(a.x, b.x, t), Angle(a.y, b.y, t), Angle(a.z, b.z, t)); }

        private static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float d, Func<T, T, float, T> lerp)
        {
            var t = DOTween.Add(new TweenerCore<T>(get, set, end, d, lerp));
            t.target = target;
            return t;
        }

        private static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float d)
        {
            return Make<float>(target, () => get().a, a => { var c = get(); c.a = a; set(c); }, end, d, F);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        /// <summary>
        /// The snapping argument is ignored in this stub. In DOTween, true rounds every value to
        /// whole numbers; this also holds for DOLocalMove and DOAnchorPos.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false)
        { return Make(t, () => t.position, v => t.position = v, end, d, V3); }
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false)
        { return Make(t, () => t.localPosition, v => t.localPosition = v, end, d, V3); }
        public static Tweener DOScale(this Transform t, Vector3 end, float d)
        { return Make(t, () => t.localScale, v => t.localScale = v, end, d, V3); }
        public static Tweener DOScale(this Transform t, float end, float d)
        { return t.DOScale(new Vector3(end, end, end), d); }
        public static Tweener DORotate(this Transform t, Vector3 end, float d)
        { return Make(t, () => t.eulerAngles, v => t.eulerAngles = v, end, d, Euler); }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false)
        { return Make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, d, V2); }

        public static Tweener DOFade(this CanvasGroup g, float end, float d)
        { return Make<float>(g, () => g.alpha, a => g.alpha = a, end, d, F); }
        public static Tweener DOFade(this AudioSource s, float end, float d)
        { return Make<float>(s, () => s.volume, v => s.volume = v, end, d, F); }
        public static Tweener DOFade(this Image i, float end, float d) { return Fade(i, () => i.color, c => i.color = c, end, d); }
        public static Tweener DOFade(this SpriteRenderer i, float end, float d) { return Fade(i, () => i.color, c => i.color = c, end, d); }
    }
}
