// Stand-in for DOTween (DG.Tweening): local-move tweens that the engine stand-in's frames advance.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal int direction = 1;
        bool autoKill = true;

        public Tweener SetAutoKill(bool autoKillOnCompletion)
        {
            autoKill = autoKillOnCompletion;
            return this;
        }

        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            // The flag is ignored in this stub; in DOTween, true makes the tween run independently
            // of Time.timeScale.
            return this;
        }

        public Tweener Pause()
        {
            direction = 0;
            return this;
        }

        internal static void UpdateAll(float seconds)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.direction == 0)
                {
                    continue;
                }
                t.elapsed = System.Math.Max(0, System.Math.Min(t.duration, t.elapsed + t.direction * seconds));
                // Moves linearly here, whereas DOTween eases with OutQuad by default.
                t.target.localPosition = Vector3.Lerp(t.from, t.to, t.elapsed / t.duration);
                if (t.elapsed == 0 || t.elapsed == t.duration)
                {
                    t.direction = 0;
                    if (t.autoKill && t.elapsed == t.duration)
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = new Tweener { target = target, from = target.localPosition, to = endValue, duration = duration };
            Tweener.tweens.Add(t);
            return t;
        }

        public static int DOPlayForward(this Component target)
        {
            return Play(target, 1);
        }

        public static int DOPlayBackwards(this Component target)
        {
            return Play(target, -1);
        }

        static int Play(Component target, int direction)
        {
            List<Tweener> found = Tweener.tweens.FindAll(t => t.target == target);
            found.ForEach(t => t.direction = direction);
            return found.Count;
        }
    }
}
