// Stand-in for UnityEngine.AnimationCurve (Unity engine): the blank curve, which eases linearly from 0 to 1.
namespace UnityEngine
{
    [System.Serializable]
    public sealed class AnimationCurve
    {
        public float Evaluate(float time) => Mathf.Clamp01(time);
    }
}
