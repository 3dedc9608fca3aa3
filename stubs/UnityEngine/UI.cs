// Stand-in for Unity's UI package (not Unity): the controls whose state the scripts read.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Text : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}
