// Stand-in for UnityEngine.Canvas (Unity UI module): the root of a UI; holds its sorting layer and draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }
}
