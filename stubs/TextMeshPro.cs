// Stand-in for TextMeshPro's UI text, so that this project's scripts run without it: the
// component only holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
