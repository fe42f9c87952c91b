// Stand-in for TextMesh Pro (namespace TMPro): a UI text that keeps its text and colour; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic { public string text = ""; }
}
