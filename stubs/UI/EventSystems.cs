// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and a static helper the host uses to send
// a pointer event to the components of one object (no raycasting).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>Passed to the handlers, which read nothing from it.</summary>
    public class PointerEventData { }

    /// <summary>The static helpers deliver one pointer event to every handler component on the object that is
    /// active and enabled.</summary>
    public static class EventSystem
    {
        public static void Click(GameObject go) => Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
        public static void Enter(GameObject go) => Send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        public static void Exit(GameObject go) => Send<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e));

        static void Send<T>(GameObject go, System.Action<T, PointerEventData> call) where T : class
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new PointerEventData();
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
