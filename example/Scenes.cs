using UnityEngine;

/// <summary>The scenes by build index, each built in code.</summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, BuildSplash);
        EngineHost.RegisterScene(1, MenuScene.Build);
        EngineHost.RegisterScene(2, GameplayScene.Build);
        EngineHost.RegisterScene(3, BuildSplineDemos);
    }

    /// <summary>Scene 0: the splash plays its movie and opens the menu.</summary>
    static void BuildSplash()
    {
        Kit.Add<SplashVideo>("SplashVideo");
    }

    /// <summary>
    /// Scene 3: the waypoint demos. A camera waits paused on its path with an info box until
    /// UpArrow; a walker moves along its path with RightArrow and back with LeftArrow.
    /// </summary>
    static void BuildSplineDemos()
    {
        var camera = Kit.Obj("CameraInputDemo");
        camera.AddComponent<Camera>();
        camera.AddComponent<SWS.splineMove>().waypoints = new Vector3[] { new Vector3(0, 5, -10), new Vector3(10, 5, 0), new Vector3(0, 5, 10) };
        camera.AddComponent<CameraInputDemo>();

        var walker = Kit.Obj("PathInputDemo");
        walker.AddComponent<Animator>();
        walker.AddComponent<SWS.splineMove>().waypoints = new Vector3[] { Vector3.zero, new Vector3(0, 0, 10), new Vector3(10, 0, 10) };
        walker.AddComponent<PathInputDemo>();
    }
}
