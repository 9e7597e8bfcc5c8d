/*
 * Receives tokens dropped on it and passes them to the tipping scale for checking. On Start it
 * stores its world position in the static DROP_POSITION, which CheckEquation uses to park the
 * accepted token. Double-tapped tokens come in through OnDraggableDropped as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Script_DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
	
	bool _debugMode = false;
	
	public static Vector3 DROP_POSITION;

	private Script_TippingScaleBase tippingScale;
	private void Start () {
		DROP_POSITION = transform.position;
		tippingScale = FindObjectOfType<Script_TippingScaleBase>();
	}

	private void Update () {
		
	}
	
	public void OnPointerEnter (PointerEventData eventData) {
		if(_debugMode)
			Debug.Log("OnPointerEnter " + gameObject.name);
	}

	public void OnPointerExit (PointerEventData eventData) {
		if(_debugMode)
			Debug.Log("OnPointerExit " + gameObject.name);
	}

	public void OnDrop(PointerEventData eventData)
	{
		// Only drops of objects carrying Script_Draggable are handled; any other drag is ignored.
		var _draggable = eventData.pointerDrag.GetComponent<Script_Draggable>();
		if (_draggable != null)
		{
			OnDraggableDropped(_draggable);
		}
	}

	public void OnDraggableDropped(Script_Draggable dragged)
	{
		// The tipping scale sets this back to false after placing the token.
		dragged.isDragged = true;
		
        tippingScale.CheckEquation(dragged);
	}

}
