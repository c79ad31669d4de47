// Replacement for the DOTween tweening library: tweens, sequences, delayed calls and the shortcut calls the scripts make, run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Plays over frames: a Tweener (one value), a Sequence, or a delayed call.
    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;   // the object the tween drives; null for sequences and delayed calls
        internal TweenCallback onComplete;
        internal int loops = 1;               // -1: forever
        internal int loopsDone;
        internal bool killed;

        // Plays dt seconds (all loops): the time left over once finished (after OnComplete), or -1.
        internal float Run(float dt)
        {
            while (true)
            {
                float left = Step(dt);
                if (left < 0 || killed) return -1;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    onComplete?.Invoke();
                    return left;
                }
                Rewind();
                if (left <= 0 || left >= dt) return -1;   // rest of this loop waits for the next frame
                dt = left;
            }
        }

        internal abstract float Step(float dt);   // the current loop only
        internal abstract void Rewind();

        internal virtual bool Matches(object targetOrId) =>
            Equals(id, targetOrId) || ((object)target != null && ReferenceEquals(target, targetOrId));

        internal bool TargetGone() => (object)target != null && target == null;
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;   // reads the start value, gives the setter for a progress 0..1
        Action<float> apply;
        float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Step(float dt)
        {
            if (apply == null) apply = begin();
            elapsed += dt;
            if (elapsed < duration)
            {
                // Progress is applied linearly here, while DOTween eases any tween that sets no
                // ease with its default, OutQuad.
                apply(elapsed / duration);
                return -1;
            }
            apply(1f);
            float left = elapsed - duration;
            elapsed = duration;
            return left;
        }

        internal override void Rewind() => elapsed = 0;
    }

    // Tweens, intervals and callbacks played one after another.
    public class Sequence : Tween
    {
        readonly List<object> parts = new List<object>();   // Tween, float (interval) or TweenCallback
        int index;
        float intervalTime;

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);   // played by the sequence only
            return Insert(parts.Count, t);
        }

        public Sequence AppendInterval(float interval) => Insert(parts.Count, interval);
        public Sequence AppendCallback(TweenCallback callback) => Insert(parts.Count, callback);
        public Sequence PrependInterval(float interval) => Insert(0, interval);

        Sequence Insert(int at, object part)
        {
            parts.Insert(at, part);
            return this;
        }

        internal override float Step(float dt)
        {
            while (index < parts.Count)
            {
                object part = parts[index];
                if (part is TweenCallback callback)
                {
                    index++;
                    callback();
                    if (killed) return -1;
                }
                else if (part is float interval)
                {
                    intervalTime += dt;
                    if (intervalTime < interval) return -1;
                    dt = intervalTime - interval;
                    intervalTime = 0;
                    index++;
                }
                else
                {
                    Tween t = (Tween)part;
                    if (t.TargetGone())
                    {
                        killed = true;
                        return -1;
                    }
                    float left = t.Run(dt);
                    if (left < 0 || killed) return -1;
                    dt = left;
                    index++;
                }
            }
            return dt;
        }

        internal override void Rewind()
        {
            index = 0;
            intervalTime = 0;
            foreach (object part in parts)
            {
                if (part is Tween t)
                {
                    t.loopsDone = 0;
                    t.Rewind();
                }
            }
        }

        internal override bool Matches(object targetOrId)
        {
            if (base.Matches(targetOrId)) return true;
            foreach (object part in parts)
            {
                if (part is Tween t && t.Matches(targetOrId)) return true;
            }
            return false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        public static Sequence Sequence() => Add(new Sequence());

        // Kills every tween whose id or target is targetOrId (a sequence also when one of its tweens drives it).
        // complete (jump to the end) is not supported: the scripts never ask for it.
        public static int Kill(object targetOrId, bool complete = false)
        {
            // Unlike DOTween, where complete set to true first sends each matched tween to its end
            // and runs its callbacks before killing it, this stub throws NotSupportedException.
            if (complete) throw new NotSupportedException("Kill with complete");
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (Tween t in running.ToArray())
            {
                if (!t.killed && t.Matches(targetOrId))
                {
                    t.killed = true;
                    count++;
                }
            }
            running.RemoveAll(t => t.killed);
            return count;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.Ticked += Tick;
                EngineHost.Resetting += () => running.Clear();
            }
            running.Add(t);
            return t;
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin) =>
            Add(new Tweener(target, duration, begin));

        static void Tick(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.killed && (t.TargetGone() || t.Run(deltaTime) >= 0)) t.killed = true;
            }
            running.RemoveAll(t => t.killed);
        }

        internal static float Lerp(float from, float to, float k) => k >= 1f ? to : from + (to - from) * k;

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float k) =>
            new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k));
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            DOTween.To(null, delay, () => k => { }).OnComplete(callback);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // loops in all (-1: forever), each from its start again.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // Moves x (or y) only; the other axes stay free to change.
        static Tweener LocalMoveAxis(Transform transform, bool x, float endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                float from = x ? transform.localPosition.x : transform.localPosition.y;
                return k =>
                {
                    Vector3 p = transform.localPosition;
                    float v = DOTween.Lerp(from, endValue, k);
                    transform.localPosition = x ? new Vector3(v, p.y, p.z) : new Vector3(p.x, v, p.z);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration) =>
            LocalMoveAxis(transform, false, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration) =>
            LocalMoveAxis(transform, true, endValue, duration);

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                Vector3 from = transform.localPosition;
                return k => transform.localPosition = DOTween.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform transform, float endValue, float duration) =>
            transform.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                Vector3 from = transform.localScale;
                return k => transform.localScale = DOTween.Lerp(from, endValue, k);
            });
        }

        // vibrato swings of up to strength degrees, each tilted up to randomness degrees; ends where it began.
        public static Tweener DOShakeRotation(this Transform transform, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return DOTween.To(transform, duration, () =>
            {
                Quaternion startRotation = transform.localRotation;
                Vector3 startAngles = transform.localEulerAngles;
                int swings = Math.Max(1, vibrato);
                float[] tilt = new float[swings + 1];
                for (int i = 0; i <= swings; i++)
                {
                    tilt[i] = 1f - UnityEngine.Random.Range(0f, Math.Min(Math.Abs(randomness), 180f)) / 180f;
                }
                return k =>
                {
                    if (k >= 1f)
                    {
                        transform.localRotation = startRotation;
                        return;
                    }
                    // Here the shake is a sine wave along the strength axes, scaled per swing by a
                    // random factor; DOTween instead shakes toward randomly chosen angles, so the
                    // path differs.
                    float phase = k * swings;
                    int swing = (int)phase;
                    float amount = (float)Math.Sin(phase * Math.PI * 2) * tilt[swing] * (fadeOut ? 1f - k : 1f);
                    transform.localEulerAngles = new Vector3(startAngles.x + strength.x * amount, startAngles.y + strength.y * amount, startAngles.z + strength.z * amount);
                };
            });
        }

        public static int DOKill(this Transform transform) => DOTween.Kill(transform);

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.To(image, duration, () =>
            {
                Color from = image.color;
                return k => image.color = new Color(DOTween.Lerp(from.r, endValue.r, k), DOTween.Lerp(from.g, endValue.g, k),
                    DOTween.Lerp(from.b, endValue.b, k), DOTween.Lerp(from.a, endValue.a, k));
            });
        }

        public static Tweener DOFade(this AudioSource source, float endValue, float duration)
        {
            return DOTween.To(source, duration, () =>
            {
                float from = source.volume;
                return k => source.volume = DOTween.Lerp(from, endValue, k);
            });
        }
    }
}
