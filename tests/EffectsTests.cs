/*
 * Plays the camera and display effects through the host's commands and checks each one. On the
 * splash, a frame-time label is shown. In the upgrades screen, the bow view turns. After the game
 * starts, the gameplay camera's field of view opens from about 30 to 60 and then settles near 55.
 * Scene 3 has two input demos: one moves a camera and one walks a path character forward and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 24 and 25: camera and display effects, the waypoint demos.</summary>
public class EffectsTests : GameTest
{
    [Fact]
    public void CameraZoomsInThenSwingsTheBowTurnsAndTheFrameTimeShows()
    {
        StartGame();
        // Show prints one line per label on screen. The frame-time label must read like "GUI: 16.7
        // ms (60 fps)", with one decimal of milliseconds and whole frames per second.
        Assert.Matches(@"^GUI: \d+\.\d ms \(\d+ fps\)$", Play("show").Single(l => l.StartsWith("GUI:")));

        Play("click GoToUpgrades");
        var bow = Commands.Find("BowView").transform;
        float before = bow.localEulerAngles.x;
        Play("wait 0.5");
        // Precision 1 rounds both angles to one decimal, so the bow must turn by a visible amount
        // within half a second.
        Assert.NotEqual(before, bow.localEulerAngles.x, 1);

        Play("click BackFromUpgrades", "click GoToLevelSelection", "click PlayTheGame", "wait 0.1");
        var camera = Commands.Find("PlayerCamera").GetComponent<Camera>();
        Assert.InRange(camera.fieldOfView, 30f, 31f);
        float highest = 0f, lowest = 60f;
        // The frame advances after each reading, so 600 readings cover 10 s at 1/60 s a frame. The
        // next 1200 readings cover 20 s more, in which the view must sink back to about 55.
        for (int frame = 0; frame < 600; frame++, EngineHost.Frame())
            highest = System.Math.Max(highest, camera.fieldOfView);
        Assert.InRange(highest, 59.9f, 60.1f);
        for (int frame = 0; frame < 1200; frame++, EngineHost.Frame())
            lowest = System.Math.Min(lowest, camera.fieldOfView);
        Assert.InRange(lowest, 54.9f, 55.5f);
        NoErrors();
    }

    [Fact]
    public void SplineDemosWaitForInputAndWalkThePathBothWays()
    {
        StartGame();
        Play("load 3", "wait 1");
        Assert.Contains("GUI: Welcome to this customized input example", Play("show"));
        Play("call CameraInputDemo CameraInputDemo.ShowInformation Moving");
        Assert.Contains("GUI: Moving", Play("show"));
        var camera = Commands.Find("CameraInputDemo").transform;
        Vector3 start = camera.position;
        Play("key UpArrow", "wait 1");
        // Once the camera moves, the information label is gone from the screen.
        Assert.DoesNotContain(Play("show"), l => l.StartsWith("GUI:"));
        Assert.NotEqual(start, camera.position);

        var walker = Commands.Find("PathInputDemo");
        var animator = walker.GetComponent<Animator>();
        Play("key RightArrow 1");
        // A "key RightArrow 1" hold of 1 s at speed 5 moves the walker 5 units along z. Half a
        // second back at the same speed leaves it at 2.5, turned to face 180 degrees.
        Assert.Equal(5f, animator.GetFloat("Speed"));
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 5), walker.transform.position), 0f, 0.01f);
        Play("key LeftArrow 0.5");
        Assert.InRange(Vector3.Distance(new Vector3(0, 0, 2.5f), walker.transform.position), 0f, 0.01f);
        Assert.Equal(180f, walker.transform.eulerAngles.y, 1);
        Play("wait 0.1");
        Assert.Equal(0f, animator.GetFloat("Speed"));
        NoErrors();
    }
}
