// A plain stand-in for Unity's UI components, written for this project: each only holds what the
// scripts set on it. It is not Unity; see README.md.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
    }
}
