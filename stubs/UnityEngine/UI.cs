// Stand-in for Unity's UI module (UnityEngine.UI), its events (UnityEngine.Events) and social platforms
// (UnityEngine.SocialPlatforms, imported but unused): only the members that the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SocialPlatforms
{
}
