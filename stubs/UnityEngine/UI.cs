// Stand-in for Unity's uGUI (namespace UnityEngine.UI): the components that the scripts set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Component { public Color color = new Color(1f, 1f, 1f, 1f); }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Rect uvRect = new Rect(new Vector2(0f, 0f), new Vector2(1f, 1f)); }
    public class Button : Component
    {
        public void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
    }
}
