/*
 * Tests CameraMotor only from outside, through Program.Scene and Program.Frame. Every test starts
 * a fresh scene, feeds touch lines frame by frame and reads back the camera's x, y and
 * orthographicSize. The constants are frame lines in Program's format: one finger dragging right,
 * or two fingers moving apart or together. The expected numbers hold only for the screen, camera
 * and marker that Program.Scene sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the example's scene (Start once) and plays frames through its frame step.
public class CameraMotorTests
{
    private const string Drag = "Moved 400 300 10 0";
    private const string Spread = "Moved 300 300 -10 0;Moved 500 300 10 0";
    private const string Close = "Moved 300 300 10 0;Moved 500 300 -10 0";

    // Plays the line for that many frames and gives what the camera shows after each one.
    private static List<Vector3> Play(CameraMotor motor, string line, int frames)
    {
        var shown = new List<Vector3>();
        for (var i = 0; i < frames; i++)
        {
            Program.Frame(motor, line);
            var position = motor.transform.position;
            // The third component carries orthographicSize, not z, so the tests read zoom from .z.
            shown.Add(new Vector3(position.x, position.y, Camera.main.orthographicSize));
        }
        return shown;
    }

    [Fact]
    public void DragMovesTheMapWithTheFinger()
    {
        var motor = Program.Scene();
        Assert.Equal(-6.67, Play(motor, Drag, 1)[0].x, 2);

        // A Began or Stationary touch with the same delta must leave x at exactly 0 on its frame.
        foreach (var phase in new[] { "Began", "Stationary" })
        {
            motor = Program.Scene();
            Assert.Equal(0, Play(motor, phase + " 400 300 10 0", 1)[0].x);
        }
    }

    [Fact]
    public void FlingCoastsAndSlowsDownByFade()
    {
        var motor = Program.Scene();
        // The list starts at 0, the x before the drag, so the drag's own step is the first step
        // and the first coasting step must be 0.9 of it.
        var x = new List<float> { 0, Play(motor, Drag, 1)[0].x };
        x.AddRange(Play(motor, "", 60).Select(shown => shown.x));
        var steps = x.Zip(x.Skip(1), (before, after) => after - before).ToList();

        var moving = steps.TakeWhile(step => step != 0).ToList();
        Assert.True(moving.Count > 30);
        for (var i = 1; i < moving.Count; i++)
        {
            Assert.Equal(moving[i - 1] * 0.9f, moving[i], 3);
        }
        // Every step after the last nonzero one must be exactly 0, so coasting has to stop
        // outright within the 60 empty frames.
        Assert.All(steps.Skip(moving.Count), step => Assert.Equal(0, step));
    }

    [Fact]
    public void CoastingTakesTheAverageOfTheRecentMoves()
    {
        var motor = Program.Scene();
        Play(motor, "Moved 400 300 30 0", 8);
        var released = Play(motor, Drag, 1)[0].x;

        // Nine moves in the path: eight of -20 and one of -6.67.
        Assert.Equal((8 * -20 - 6.667) / 9 * 0.9, Play(motor, "", 1)[0].x - released, 2);
    }

    [Fact]
    public void EdgeLetsTheViewRunAtMostBoundOffsetPastAndPullsItBack()
    {
        var motor = Program.Scene();
        var dragged = Play(motor, Drag, 100);
        // -366.67 is the resting edge -316.67 plus the 50 units of overrun that
        // EdgeHoldsOnEverySide also checks.
        Assert.Equal(-366.67, dragged.Min(shown => shown.x), 2);

        var released = Play(motor, "", 200);
        // The last two frames must match, so the pull-back has settled inside the edge within 200
        // released frames.
        Assert.True(released[^1].x >= -316.67);
        Assert.Equal(released[^2].x, released[^1].x);
    }

    [Fact]
    public void EdgeHoldsOnEverySide()
    {
        // Finger delta, the axis, the edge at rest, and which way is past it.
        foreach (var (delta, axis, edge, past) in new (string, Func<Vector3, float>, float, int)[]
        {
            ("-10 0", shown => shown.x, 316.67f, 1),
            ("0 10", shown => shown.y, -250f, -1),
            ("0 -10", shown => shown.y, 250f, 1),
        })
        {
            var motor = Program.Scene();
            var dragged = Play(motor, "Moved 400 300 " + delta, 100);
            // Each drag must end exactly 50 past the edge on its axis; the left edge is covered by
            // the test above.
            Assert.Equal(edge + past * 50, axis(dragged[^1]), 2);

            var rest = axis(Play(motor, "", 200)[^1]);
            Assert.True((rest - edge) * past <= 0.01);
        }
    }

    [Fact]
    public void PinchZoomsWithinLimitsTakenFromTheMap()
    {
        var motor = Program.Scene();
        // Start must leave the marker's GameObject testing false, which with the stub's bool
        // operator means it was destroyed.
        Assert.False(motor.Bounds.gameObject);
        // One frame of Spread takes the size from 100 to 80, and the next two asserts pin the
        // smallest and largest sizes reached after 100 frames.
        Assert.Equal(80, Play(motor, Spread, 1)[0].z, 2);
        Assert.Equal(23.75, Play(motor, Spread, 100)[^1].z, 2);
        Assert.Equal(337.5, Play(motor, Close, 100)[^1].z, 2);
    }

    [Fact]
    public void ReleasedPastALimitTheSizeSpringsBackByZoomFade()
    {
        var motor = Program.Scene();
        Play(motor, Close, 100);
        // 303.75 is 337.5 * 0.9 and 26.39 is 23.75 / 0.9, and each of the five released frames
        // must already show that value.
        Assert.All(Play(motor, "", 5), shown => Assert.Equal(303.75, shown.z, 2));

        Play(motor, Spread, 100);
        Assert.All(Play(motor, "", 5), shown => Assert.Equal(26.39, shown.z, 2));
    }
}
