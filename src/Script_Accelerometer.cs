/*
 * Drifts a UI element each frame by the device's tilt, taken from Input.acceleration. It keeps the
 * element within a box around its starting position, and the box's size comes from the
 * grandparent's size.
 */
using UnityEngine;

public class Script_Accelerometer : MonoBehaviour
{
    private Vector2 _canvasSize;
    private RectTransform _rectTransform;

    private float _minX, _maxX, _minY, _maxY;

    public float _speed =4;

    private void Start()
    {
        // This requires the object to have a parent and a grandparent, and the grandparent must
        // have a RectTransform.
        _canvasSize = transform.parent.parent.GetComponent<RectTransform> ().sizeDelta;
        _rectTransform = GetComponent<RectTransform> ();

        //set min and max boundaries
        var canvasX = _canvasSize.x;
        var canvasY = _canvasSize.y;

        // The box extends a tenth of the size each way; for example, a canvas 1080 wide allows 108
        // units to the left and right of the start.
        var threshold = canvasX*0.1f;

        _minX = _rectTransform.position.x - threshold;
        _maxX = _rectTransform.position.x + threshold;

        var threshold2 = canvasY * 0.1f;


        _minY = _rectTransform.position.y-threshold2;
        _maxY = _rectTransform.position.y+threshold2;
    }

        
    
    private void Update()
    {

        var iosX = Input.acceleration.x;
        var iosY = Input.acceleration.y;

        // Each frame moves the element by the tilt reading times _speed, with no time scaling.
        transform.Translate(iosX * _speed, iosY * _speed, 0f);

        // Each axis is clamped separately, so the element can slide along an edge while pressed
        // against it.
        if (_rectTransform.position.x <= _minX)
        {
            var pos = _rectTransform.position;
            pos.x = _minX;

            _rectTransform.position = pos;

        }

        if (_rectTransform.position.x >= _maxX)
        {
            var pos = _rectTransform.position;
            pos.x = _maxX;

            _rectTransform.position = pos;

        }

        if (_rectTransform.position.y <= _minY)
        {
            var pos = _rectTransform.position;
            pos.y = _minY;

            _rectTransform.position = pos;
        }

        if (_rectTransform.position.y >= _maxY)
        {
            var pos = _rectTransform.position;
            pos.y = _maxY;

            _rectTransform.position = pos;
        }
    }




    
}
