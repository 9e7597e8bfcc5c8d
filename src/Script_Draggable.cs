/*
 * Makes an answer token that the player can either drag onto the drop zone or double-tap. Dragging
 * moves the token with the mouse and turns off its raycast so the drop zone underneath receives
 * the drop. When the drag ends, the token snaps back to its slot unless the drop handling has
 * already cleared isDragged. A double-tap sends the token to the drop zone directly, as if it had
 * been dropped there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Script_Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    
    private RectTransform _startRect;
    
    private Image _image;

    private Button _button;
    
    public bool isDragged;

    public Script_TippingScaleBase.TippingScaleSolutionType type;

    /// <summary>
    /// Length of the double-tap window in seconds; each tap restarts it.
    /// </summary>
    private float _doubleTapTimer = 0.5f;
    private int _doubleTapCount;
    private float _doubleTapTimerDelta;

    private Script_DropZone _dropZone;

    private void Start()
    {
        _startRect = GetComponent<RectTransform>();
        _image = GetComponent<Image>();
        _button = GetComponent<Button>();
        _dropZone = FindObjectOfType<Script_DropZone>();

        _button.onClick.AddListener(() =>
            {
                // Example: a tap at t=0 gives count 1 and a 0.5 s window; a second tap at t=0.3
                // gives count 2 and refreshes the window, so the next Update submits the token.
                // Only the first tap plays the click.
                _doubleTapCount++;

                if (_doubleTapCount == 1)
                {
                    AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
                }
                
                _doubleTapTimerDelta = _doubleTapTimer;
            }
        );
    }

    private void Update()
    {
        _doubleTapTimerDelta -= Time.deltaTime;
        
        // A submit needs at least two taps while the window is still open.
        if (_doubleTapCount >= 2 && _doubleTapTimerDelta > 0)
        {
            //do the checking thing
            _dropZone.OnDraggableDropped(this);
            
            ResetDoubleTap();
        }
        
        //if timer end do this
        if (_doubleTapCount > 0 && _doubleTapTimerDelta < 0)
        {
            ResetDoubleTap();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragged = true;

        // Without this the dragged image would sit under the pointer and block the drop zone from
        // getting the drop event.
        RaycastTargetDisable();
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // CheckEquation sets isDragged to false after a successful drop, so a dropped token stays
        // at the drop position instead of snapping back.
        if(isDragged) ResetPosition();

        RaycastTargetEnable();
    }

    public void ResetPosition()
    {
        isDragged = false;
        // Zero offsets make the rect fill its anchors again, which returns the token to its slot
        // in the layout.
        _startRect.offsetMax = new Vector2(0, 0);
        _startRect.offsetMin = new Vector2(0, 0);
    }

    public void RaycastTargetEnable()
    {
        _image.raycastTarget = true;
    }

    public void RaycastTargetDisable()
    {
        _image.raycastTarget = false;
    }

    private void ResetDoubleTap()
    {
        _doubleTapTimerDelta = _doubleTapTimer;
        _doubleTapCount = 0;
    }
}
