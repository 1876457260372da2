// Stand-in for UnityEngine.UI.Text (Unity UI): holds its text and font.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";

        public Font font;
    }
}
