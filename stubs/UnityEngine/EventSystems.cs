// Stand-in for Unity's UnityEngine.EventSystems: the active scene's EventSystem and its selected object.
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => SceneManager.GetActiveScene().objects.Select(o => o.GetComponent<EventSystem>()).FirstOrDefault(e => e != null);

        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
