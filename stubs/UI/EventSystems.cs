// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and a static helper the host uses to send
// a pointer event to the components of one object (no raycasting).
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData() { }
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button;
        public Vector2 position;

        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>The scene's event system. The static helpers deliver one pointer event to every handler component
    /// on the object that is active and enabled (left button, position = Input.mousePosition).</summary>
    public class EventSystem : UIBehaviour
    {
        public static void Click(GameObject go) => Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
        public static void Enter(GameObject go) => Send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        public static void Exit(GameObject go) => Send<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e));
        public static void Down(GameObject go) => Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
        public static void Up(GameObject go) => Send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));

        static void Send<T>(GameObject go, System.Action<T, PointerEventData> call) where T : class
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new PointerEventData { button = PointerEventData.InputButton.Left, position = Input.mousePosition };
            foreach (T handler in go.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.enabled) continue;
                try
                {
                    call(handler, data);
                }
                catch (System.Exception e)
                {
                    // As Unity's event system: the exception is logged and the other handlers still run.
                    Debug.LogException(e);
                }
            }
        }
    }
}
