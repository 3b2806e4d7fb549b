// Stand-in for the Unity engine: the UI types and the scene manager that the game's scripts name.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color;
    }

    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
