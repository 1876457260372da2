// Stand-in for DOTween's hidden updater: a kept object whose Update steps every live tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class TweenManager : MonoBehaviour
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenManager instance;

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                tweens.Clear();     // left from an engine run that has ended
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<TweenManager>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
        }

        internal static IEnumerable<Tween> Live(object target)
        {
            return tweens.FindAll(t => t.active && ReferenceEquals(t.target, target));
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (tween.active) tween.Step(Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }
}
