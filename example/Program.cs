// Plays the engine's part for CameraMotor: builds the scene, calls Start once, then reads one
// frame a line from standard input, sets that frame's touches, calls Update and prints the
// camera's x, y and orthographicSize.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var motor = Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Frame(motor, line);
            Console.WriteLine(string.Format(
                CultureInfo.InvariantCulture,
                "{0:F2} {1:F2} {2:F2}",
                motor.transform.position.x,
                motor.transform.position.y,
                Camera.main.orthographicSize
            ));
        }
    }

    // An 800 x 600 screen; the camera at (0, 0, -10), size 100, with a CameraMotor at its
    // defaults; the map's marker 1000 x 800 at the origin. Start is called once.
    public static CameraMotor Scene()
    {
        Screen.width = 800;
        Screen.height = 600;
        var cameraObject = new GameObject();
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera.main = cameraObject.AddComponent<Camera>();
        Camera.main.orthographicSize = 100;
        var motor = cameraObject.AddComponent<CameraMotor>();
        var marker = new GameObject();
        marker.transform.localScale = new Vector3(1000, 800, 1);
        motor.Bounds = marker.transform;
        Call(motor, "Start");
        return motor;
    }

    // One frame: touches separated by ';', each "Phase x y dx dy"; an empty line has no finger.
    public static void Frame(CameraMotor motor, string line)
    {
        Input.touches = line.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(ParseTouch).ToArray();
        Call(motor, "Update");
    }

    private static Touch ParseTouch(string text)
    {
        var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = parts.Skip(1).Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
        return new Touch
        {
            phase = Enum.Parse<TouchPhase>(parts[0]),
            position = new Vector2(numbers[0], numbers[1]),
            deltaPosition = new Vector2(numbers[2], numbers[3])
        };
    }

    // Start and Update are private: the engine calls them by name.
    private static void Call(CameraMotor motor, string name)
    {
        typeof(CameraMotor).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(motor, null);
    }
}
