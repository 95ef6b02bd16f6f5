// A stand-in for the Unity engine, not the engine: only the members that CameraMotor, the
// example and the tests call. Setting Camera.main, Screen's size and Input.touches is the engine's part, which
// the example plays.
using System;

namespace UnityEngine
{
    public class Object
    {
        private bool _destroyed;

        // Marks the object destroyed; Unity drops it at the end of the frame.
        public static void Destroy(Object obj)
        {
            // The flag takes effect at once, so the bool test turns false in the same frame. In
            // Unity, an object given to Destroy still tests true until that frame ends.
            obj._destroyed = true;
        }

        // As in Unity, an object tests false once it is destroyed.
        public static implicit operator bool(Object exists)
        {
            return exists is not null && !exists._destroyed;
        }
    }

    public class GameObject : Object
    {
        public Transform transform { get; }

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity's AddComponent runs Awake at once, but this stub runs no message, which is why
            // Program invokes Start itself.
            return new T { gameObject = this };
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale;
    }

    public class BoxCollider2D : Component
    {
    }

    public class Camera : Component
    {
        public static Camera main;
        public float orthographicSize;

        // The orthographic mapping: the screen's centre is the camera's x, y, and one pixel is
        // 2 * orthographicSize / Screen.height world units.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // This mapping ignores camera rotation and viewport. Unity goes through the camera's
            // own rotation and pixel rect, which agree with it only for an unrotated full-screen
            // camera.
            var pixel = 2 * orthographicSize / Screen.height;
            var centre = transform.position;
            return new Vector3(
                centre.x + (position.x - Screen.width / 2f) * pixel,
                centre.y + (position.y - Screen.height / 2f) * pixel,
                centre.z + position.z
            );
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Rect
    {
        public Vector2 position;
        public Vector2 size;

        public Rect(Vector2 position, Vector2 size)
        {
            this.position = position;
            this.size = size;
        }

        public float width => size.x;
        public float height => size.y;
        public float xMin => position.x;
        public float xMax => position.x + size.x;
        public float yMin => position.y;
        public float yMax => position.y + size.y;
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
    }
}
