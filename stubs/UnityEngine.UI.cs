// Stand-in for Unity's UI and scene manager (UnityEngine.UI, UnityEngine.SceneManagement): plain
// values, no drawing. It is not Unity; see README.md.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        float sliderValue;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene last asked for; nothing is loaded here.</summary>
        public static string loadedScene { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Debug.Log("Loading scene " + sceneName);
        }
    }
}
