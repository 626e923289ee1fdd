// Stand-in for DOTween (DG.Tweening): DOTween.Sequence, DOVirtual, the settings and control extensions,
// and the shortcut extensions on Transform, RectTransform, CanvasGroup, Graphic (Image, Text) and
// SpriteRenderer that the game calls. Each shortcut reads its start value when it starts and sets its
// target every frame.
using System;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.ShortcutExtensions;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new Tweener(null, duration, () => e => onVirtualUpdate(from + (to - from) * e));

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tweener(null, delay, () => null) { onComplete = callback, unscaled = ignoreTimeScale, ease = Ease.Linear };
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.lastInsert, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastInsert = s.duration;
            s.duration += interval;
            return s;
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Append(new CallbackStep(callback));

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween => t;   // tweens are killed on completion anyway
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) => !t.killed;
        public static bool IsPlaying(this Tween t) => !t.killed && !t.completed;
        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);
        public static T Play<T>(this T t) where T : Tween => t;   // every tween plays from its creation
        public static void Restart(this Tween t) => t.DoRestart();
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e) => a + (b - a) * e;
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a + (b - a) * e;
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        // The one shortcut helper (DOTweenModuleUI and DOTweenModuleSprite use it too).
        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin) => new Tweener(target, duration, begin);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => { var a = target.position; return e => target.position = Lerp(a, endValue, e); });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.position.y; return e => { var p = target.position; p.y = Lerp(a, endValue, e); target.position = p; }; });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => { var a = target.localPosition; return e => target.localPosition = Lerp(a, endValue, e); });

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.localPosition.x; return e => { var p = target.localPosition; p.x = Lerp(a, endValue, e); target.localPosition = p; }; });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            To(target, duration, () => { float a = target.localPosition.y; return e => { var p = target.localPosition; p.y = Snap(Lerp(a, endValue, e), snapping); target.localPosition = p; }; });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => { var a = target.localScale; return e => target.localScale = Lerp(a, endValue, e); });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.localScale.x; return e => { var s = target.localScale; s.x = Lerp(a, endValue, e); target.localScale = s; }; });

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.localScale.y; return e => { var s = target.localScale; s.y = Lerp(a, endValue, e); target.localScale = s; }; });

        // FastBeyond360: the Euler angles go straight to endValue, whole turns included.
        // LocalAxisAdd: endValue is a turn added about the local axes to the start rotation.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            To(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    var r = target.localRotation;
                    return e => target.localRotation = r * Quaternion.Euler(endValue.x * e, endValue.y * e, endValue.z * e);
                }
                var a = target.localEulerAngles;
                return e => target.localEulerAngles = Lerp(a, endValue, e);
            });

        // A parabola per jump on y on top of the straight move to endValue.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            DOTween.Sequence().Append(To(target, duration, () =>
            {
                var a = target.position;
                return e =>
                {
                    float f = e * numJumps % 1;
                    if (e >= 1) f = 0;
                    target.position = Lerp(a, endValue, e) + Vector3.up * (jumpPower * 4 * f * (1 - f));
                };
            }).SetEase(Ease.Linear));

        // Catmull-Rom curve from the current position through the points, moving at an even pace along
        // the chords.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType) =>
            To(target, duration, () =>
            {
                // This stub never reads pathType, so every path is drawn as a Catmull-Rom curve;
                // DOTween itself uses pathType to choose between a Catmull-Rom curve, straight
                // lines (Linear) and a cubic Bezier curve.
                var p = new Vector3[path.Length + 1];
                p[0] = target.position;
                path.CopyTo(p, 1);
                var len = new float[p.Length];   // length along the chords up to each point
                for (int i = 1; i < p.Length; i++)
                {
                    var d = p[i] - p[i - 1];
                    len[i] = len[i - 1] + (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
                return e =>
                {
                    float s = Math.Clamp(e, 0, 1) * len[p.Length - 1];
                    int i = 1;
                    while (i < p.Length - 1 && len[i] < s) i++;
                    float seg = len[i] - len[i - 1];
                    float u = seg > 0 ? (s - len[i - 1]) / seg : 1;
                    Vector3 p0 = p[Math.Max(i - 2, 0)], p1 = p[i - 1], p2 = p[i], p3 = p[Math.Min(i + 1, p.Length - 1)];
                    target.position = 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u)
                        + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
                };
            });
    }

    public static class DOTweenModuleUI
    {
        static Color Lerp(Color a, Color b, float e) =>
            new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => { var a = target.anchoredPosition; return e => target.anchoredPosition = a + (endValue - a) * e; });

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.anchoredPosition.x; return e => target.anchoredPosition = new Vector2(a + (endValue - a) * e, target.anchoredPosition.y); });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.anchoredPosition.y; return e => target.anchoredPosition = new Vector2(target.anchoredPosition.x, a + (endValue - a) * e); });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.alpha; return e => target.alpha = a + (endValue - a) * e; });

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.color.a; return e => { var c = target.color; c.a = a + (endValue - a) * e; target.color = c; }; });

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            To(target, duration, () => { var a = target.color; return e => target.color = Lerp(a, endValue, e); });

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.fillAmount; return e => target.fillAmount = a + (endValue - a) * e; });
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            To(target, duration, () => { float a = target.color.a; return e => { var c = target.color; c.a = a + (endValue - a) * e; target.color = c; }; });
    }
}
