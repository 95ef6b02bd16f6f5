/*
 * Pans and pinch-zooms an orthographic camera from touch input, with coasting after a swipe and an
 * elastic edge around a map. Start reads the map's rectangle from the Bounds marker and derives
 * the zoom limits. Each Update runs MoveCamera and ZoomCamera, which change only the unclamped
 * _virtualPos and _virtualScale. Update then clamps those values, squeezes any overshoot past the
 * map edge for the shown position, and adds a push-back to _lastOffset so coasting drifts back
 * toward the map.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CameraMotor : MonoBehaviour
{
    private Vector2 _virtualPos;
    /// <summary>
    /// Per-frame velocity in world units. While dragging it is the average of _path; afterwards it
    /// decays and also takes the edge push-back.
    /// </summary>
    private Vector2 _lastOffset;
    // Фактор затухания скорости движения камеры некоторое время после свайпов
    public float Fade = 0.9f;
    // Длина истории, по которой делается усреднение позиции
    public int PathLength = 10;
    // Отступ за край карты, после которого будет тормоз и далее яма
    public float BoundOffset = 50f;
    public float MaxZoom = 4f;
    public float ZoomFade = 0.9f;
    public float ZoomOffset = 0.95f;
    // The map's marker: its position is the map's centre and its scale the map's size
    public Transform Bounds;
    private Vector2 _size;
    private Rect _bounds;
    private BoxCollider2D _collider;
    private Camera _camera;
    private List<Vector2> _path = new List<Vector2>();
    private float _boundPowOffset;
    private float _virtualScale;
    private float _minScale;
    private float _maxScale;
    // The speed under which coasting stops
    private float _minOffset = 0.1f;

    void Start()
    {
        _camera = Camera.main;
        var boundsOffsetVector = new Vector2(BoundOffset, BoundOffset);
        // The map rectangle is shrunk by BoundOffset on every side, so a 1000x800 marker with
        // BoundOffset 50 gives a 900x700 rect.
        var boundSize = (Vector2)Bounds.localScale - boundsOffsetVector * 2;
        var position = (Vector2)Bounds.position - boundSize / 2;
        _bounds = new Rect(position, boundSize);
        Destroy(Bounds.gameObject);
        _virtualPos = transform.position;
        // This is the hard limit on how far _virtualPos may pass the rect; with BoundOffset 50 it
        // is about 133.
        _boundPowOffset = Mathf.Pow(BoundOffset, 1.25f);

        _virtualScale = _camera.orthographicSize;
        _minScale = _virtualScale / MaxZoom;
        // The largest size is the smaller of the map's half-height and its half-width turned into
        // a vertical size by the screen aspect, then scaled by ZoomOffset.
        _maxScale = Mathf.Min(
            _bounds.height / 2,
            _bounds.width / 2 * Screen.height / Screen.width
        ) * ZoomOffset;
    }

    void Update()
    {
        // This uses last frame's orthographic size, because the camera is only resized at the end
        // of Update.
        var cameraSize = _camera.orthographicSize * 2;
        var cameraWidth = cameraSize * Screen.width / Screen.height;
        _size = new Vector2(cameraWidth, cameraSize);
        // Shrinks the rect by the visible area, so it bounds the camera's centre and keeps the
        // view on the map.
        var bounds = new Rect(_bounds.position + _size / 2, _bounds.size - _size);
        MoveCamera();
        ZoomCamera();
        var x = _virtualPos.x;
        var y = _virtualPos.y;
        var borderX = 0f;
        var borderY = 0f;

        if (x > bounds.xMax + _boundPowOffset)
        {
            x = bounds.xMax + _boundPowOffset;
        }
        if (x < bounds.xMin - _boundPowOffset)
        {
            x = bounds.xMin - _boundPowOffset;
        }
        if (y > bounds.yMax + _boundPowOffset)
        {
            y = bounds.yMax + _boundPowOffset;
        }
        if (y < bounds.yMin - _boundPowOffset)
        {
            y = bounds.yMin - _boundPowOffset;
        }

        _virtualPos = new Vector2(x, y);

        if (x > bounds.xMax)
        {
            // The shown overshoot grows more slowly than the real one: 100 units past the edge
            // shows as about 40.
            x = bounds.xMax + Mathf.Pow(x - bounds.xMax, 0.8f);
            // The push-back grows with the square of the shown overshoot, so 40 units adds -2 to
            // the velocity each frame.
            borderX = -Mathf.Pow(x - bounds.xMax, 2) / 800;
        }
        if (x < bounds.xMin)
        {
            x = bounds.xMin - Mathf.Pow(bounds.xMin - x, 0.8f);
            borderX = Mathf.Pow(bounds.xMin - x, 2) / 800;
        }
        if (y > bounds.yMax)
        {
            y = bounds.yMax + Mathf.Pow(y - bounds.yMax, 0.8f);
            borderY = -Mathf.Pow(y - bounds.yMax, 2) / 800;

        }
        if (y < bounds.yMin)
        {
            y = bounds.yMin - Mathf.Pow(bounds.yMin - y, 0.8f);
            borderY = Mathf.Pow(bounds.yMin - y, 2) / 800;
        }

        transform.position = new Vector3(x, y, transform.position.z);
        

        _lastOffset += new Vector2(borderX, borderY);

        // Because ZoomOffset is below 1, these hard zoom limits lie slightly outside the soft
        // range that ZoomCamera eases back to.
        if (_virtualScale > _maxScale / ZoomOffset)
        {
            _virtualScale = _maxScale / ZoomOffset;
        }
        if (_virtualScale < _minScale * ZoomOffset)
        {
            _virtualScale = _minScale * ZoomOffset;
        }
        _camera.orthographicSize = _virtualScale;

    }

    private void MoveCamera()
    {
        if (Input.touches.Length > 0)
        {
            var touches = new List<Vector2>();

            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    touches.Add(touch.deltaPosition);
                }
            }

            if (touches.Count > 0)
            {
                var offsetScreenVector = GetAverage(touches);
                // Converts the pixel delta to a world delta by projecting it against the screen
                // origin. The sign is flipped so the map follows the finger, and the result is
                // doubled.
                var offsetVector = (Vector2)((_camera.ScreenToWorldPoint(Vector2.zero) - _camera.ScreenToWorldPoint(offsetScreenVector)) * 2);
                _virtualPos += offsetVector;
                _path.Add(offsetVector);
                // Dropping the oldest entry when the count reaches PathLength keeps at most
                // PathLength - 1 moves to average.
                if (_path.Count == PathLength)
                {
                    _path.RemoveAt(0);
                }

                _lastOffset = GetAverage(_path);

            }
        }
        else
        {
            if (_path.Count > 0)
            {
                _path.Clear();
            }
            if (Mathf.Abs(_lastOffset.x) > _minOffset || Mathf.Abs(_lastOffset.y) > _minOffset)
            {
                // Coasting shrinks by Fade each frame and stops once both components are at or
                // below _minOffset.
                _lastOffset *= Fade;
                _virtualPos += _lastOffset;
            }
        }
    }
    private void ZoomCamera()
    {
        if (Input.touches.Length >= 2)
        {
            var doubleTouches = new Touch[2];
            var lengthFound = 0;
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    doubleTouches[lengthFound] = touch;
                    lengthFound++;
                    if (lengthFound == 2)
                    {
                        break;
                    }
                }
            }
            if (lengthFound == 2)
            {
                // The previous finger positions also use a doubled delta. Spreading the fingers
                // makes scale exceed prevScale, which shrinks the size and zooms in.
                var scale = Vector2.Distance(doubleTouches[0].position, doubleTouches[1].position);
                var prevScale = Vector2.Distance(
                    doubleTouches[0].position - doubleTouches[0].deltaPosition * 2,
                    doubleTouches[1].position - doubleTouches[1].deltaPosition * 2
                );
                _virtualScale = _camera.orthographicSize / scale * prevScale;
            }

        }
        else
        {
            // With fewer than two touches, the size eases by ZoomFade each frame until it is back
            // inside the soft range.
            if (_virtualScale > _maxScale)
            {
                _virtualScale *= ZoomFade;
            }
            if (_virtualScale < _minScale)
            {
                _virtualScale /= ZoomFade;
            }

        }
    }

    /// <summary>
    /// Sums the vectors and divides by the count. Callers pass either the current touch deltas or
    /// the path history.
    /// </summary>
    private Vector2 GetAverage(List<Vector2> list)
    {
        var summ = Vector2.zero;
        foreach (var item in list)
        {
            summ += item;
        }
        return summ / list.Count;
    }

    private Vector2 GetSumm(List<Vector2> list)
    {
        var summ = Vector2.zero;
        foreach (var item in list)
        {
            summ += item;
        }
        return summ;
    }
}
