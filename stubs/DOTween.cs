// Replacement for the DOTween tweening library: tweens, sequences, delayed calls and the shortcut calls the scripts make, run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Something that plays over frames: a Tweener (one value), a Sequence, or a delayed call.</summary>
    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;   // the object the tween drives; null for sequences and delayed calls
        internal TweenCallback onComplete;
        internal int loops = 1;               // -1: forever
        internal int loopsDone;
        internal bool killed;

        /// <summary>Plays dt seconds (all loops). Returns the time left over once finished (after OnComplete), or -1 while it still runs.</summary>
        internal float Run(float dt)
        {
            while (true)
            {
                float left = Step(dt);
                if (left < 0 || killed) return -1;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    if (onComplete != null) onComplete();
                    return left;
                }
                Rewind();
                if (left <= 0 || left >= dt) return -1;   // rest of this loop waits for the next frame
                dt = left;
            }
        }

        /// <summary>Plays the current loop; returns the time left over once this loop is done, or -1.</summary>
        internal abstract float Step(float dt);
        internal abstract void Rewind();
        internal abstract void JumpToEnd();

        internal virtual bool Matches(object targetOrId)
        {
            return Equals(id, targetOrId) || ((object)target != null && ReferenceEquals(target, targetOrId));
        }

        /// <summary>Unity's null rule: a destroyed target compares equal to null.</summary>
        internal bool TargetGone()
        {
            return (object)target != null && target == null;
        }

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        internal void Kill(bool complete)
        {
            if (killed) return;
            killed = true;
            if (complete)
            {
                JumpToEnd();
                if (onComplete != null) onComplete();
            }
        }
    }

    /// <summary>Moves one value from where it is when it starts to its end value.</summary>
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
                apply(elapsed / duration);
                return -1;
            }
            apply(1f);
            float left = elapsed - duration;
            elapsed = duration;
            return left;
        }

        /// <summary>Back to the start of the loop: the next step sets the value from the start value again.</summary>
        internal override void Rewind()
        {
            elapsed = 0;
        }

        internal override void JumpToEnd()
        {
            if (TargetGone()) return;
            if (apply == null) apply = begin();
            elapsed = duration;
            apply(1f);
        }
    }

    /// <summary>Tweens, intervals and callbacks played one after another.</summary>
    public class Sequence : Tween
    {
        readonly List<object> parts = new List<object>();   // Tween, float (interval) or TweenCallback
        int index;
        float intervalTime;

        public Sequence Append(Tween t)
        {
            DOTween.Detach(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            parts.Add(interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            parts.Add(callback);
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            parts.Insert(0, interval);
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

        internal override void JumpToEnd()
        {
            while (index < parts.Count)
            {
                object part = parts[index++];
                if (part is TweenCallback callback) callback();
                else if (part is Tween t && !t.TargetGone())
                {
                    t.JumpToEnd();
                    if (t.onComplete != null) t.onComplete();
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
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills every tween whose id or target is targetOrId (a sequence also when one of its tweens drives it).</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (Tween t in running.ToArray())
            {
                if (!t.killed && t.Matches(targetOrId))
                {
                    t.Kill(complete);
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

        /// <summary>A new tween over duration; begin is called when it starts and gives the setter for progress 0..1.</summary>
        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            return Add(new Tweener(target, duration, begin));
        }

        /// <summary>A tween put into a sequence is played by the sequence only.</summary>
        internal static void Detach(Tween t)
        {
            running.Remove(t);
        }

        static void Tick(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetGone())
                {
                    t.killed = true;
                    continue;
                }
                if (t.Run(deltaTime) >= 0) t.killed = true;
            }
            running.RemoveAll(t => t.killed);
        }

        internal static float Lerp(float from, float to, float k)
        {
            return k >= 1f ? to : from + (to - from) * k;
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float k)
        {
            return new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tweener t = DOTween.To(null, delay, () => k => { });
            t.onComplete = callback;
            return t;
        }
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

        /// <summary>Plays the tween loops times in all (-1: forever), each loop from its start again.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                float from = transform.localPosition.y;
                return k =>
                {
                    Vector3 p = transform.localPosition;
                    transform.localPosition = new Vector3(p.x, DOTween.Lerp(from, endValue, k), p.z);
                };
            });
        }

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                float from = transform.localPosition.x;
                return k =>
                {
                    Vector3 p = transform.localPosition;
                    transform.localPosition = new Vector3(DOTween.Lerp(from, endValue, k), p.y, p.z);
                };
            });
        }

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                Vector3 from = transform.localPosition;
                return k => transform.localPosition = DOTween.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform transform, float endValue, float duration)
        {
            return transform.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, duration, () =>
            {
                Vector3 from = transform.localScale;
                return k => transform.localScale = DOTween.Lerp(from, endValue, k);
            });
        }

        /// <summary>
        /// Swings the local rotation around where it starts, vibrato swings over the duration, up to
        /// strength degrees per axis (shrinking to nothing when fadeOut); ends on the start rotation.
        /// randomness (degrees) tilts each swing's direction by a random amount.
        /// </summary>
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
                    float phase = k * swings;
                    int swing = (int)phase;
                    float amount = (float)Math.Sin(phase * Math.PI * 2) * tilt[swing] * (fadeOut ? 1f - k : 1f);
                    transform.localEulerAngles = new Vector3(startAngles.x + strength.x * amount, startAngles.y + strength.y * amount, startAngles.z + strength.z * amount);
                };
            });
        }

        public static int DOKill(this Transform transform, bool complete = false)
        {
            return DOTween.Kill(transform, complete);
        }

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
