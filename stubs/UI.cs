// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the pointer event
// interfaces (UnityEngine.EventSystems), as the game's scripts use them. Plain: no layout or drawing;
// the host delivers clicks, drags and drops.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
  public delegate void UnityAction();

  public class UnityEvent
  {
    readonly List<UnityAction> _listeners = new List<UnityAction>();

    public void AddListener(UnityAction call) => _listeners.Add(call);

    public void Invoke()
    {
      foreach (var listener in _listeners.ToList()) listener();
    }
  }
}

namespace UnityEngine.EventSystems
{
  public class PointerEventData
  {
    public GameObject pointerDrag { get; set; }
  }

  public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
  public interface IDragHandler { void OnDrag(PointerEventData eventData); }
  public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
  public interface IDropHandler { void OnDrop(PointerEventData eventData); }
  public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
  public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
  public class Graphic : MonoBehaviour
  {
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public bool raycastTarget { get; set; } = true;
    public RectTransform rectTransform => transform as RectTransform;
  }

  public class Text : Graphic
  {
    public string text { get; set; } = "";
  }

  public class Image : Graphic
  {
    public Sprite sprite { get; set; }
    public float fillAmount { get; set; } = 1;
  }

  public class Selectable : MonoBehaviour
  {
    public bool interactable { get; set; } = true;
    /// <summary>
    /// Unlike Unity, where Selectable.image is the settable target graphic, this stub only looks up
    /// an Image on the same GameObject and has no setter.
    /// </summary>
    public Image image => GetComponent<Image>();
  }

  public class Button : Selectable
  {
    public UnityEvent onClick { get; } = new UnityEvent();
  }
}
