/*
 * Drives single mechanics of the gameplay levels with the host's key, click, enter, exit, hit,
 * damage and call commands. It checks which objects show, which components are enabled and what
 * the host printed. The first four tests follow jobs 20 to 23 end to end: the tutorial on level 1,
 * drones and the hunt on levels 4 and 5, level 7's traps and the kill cam on level 0. The rest pin
 * down edge cases of those rules. StartLevel, Of and Ammo are shorthands for opening a level and
 * reading components of named objects.
 */
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// Jobs 20 to 23: the tutorial and the shot, the progressive and hunting levels, the traps and
/// triggers, the kill cam; then the rules they rest on.
/// </summary>
public class MechanicsTests : GameTest
{
    /// <summary>Opens the gameplay on that level and, unless it is the tutorial, starts play.</summary>
    void StartLevel(int index)
    {
        // Waits 2.5 s rather than OpenLevel's 4 s. Later calls in the same test reuse the running
        // game.
        OpenLevel(index, 2.5f);
        // The tutorial, level 1, shows its objective dialog only after the moving and swiping
        // stages, so Ok is not pressed at the start.
        if (index != 1)
            Play("click Ok_dailoug_pressed", "wait 1");
    }

    static T Of<T>(string name) where T : Component
    {
        // Looks the object up by name, as TextOf does, and throws if it lacks the component.
        return Commands.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Read from the object named Bow at each use, so it follows the current level's bow.
    /// </summary>
    static int Ammo => Of<WeaponBehavior>("Bow").ammo;

    // Job 20
    [Fact]
    public void TutorialLeadsFromMovingToAForcedShot()
    {
        StartLevel(1);
        Assert.True(IsShown("joystickUIObject"));
        // The up key held for 1 s moves the player, and entering Destination1 switches the
        // joystick hint to the swipe hint.
        Play("key UpArrow 1", "wait 1", "enter Player Destination1");
        Assert.True(IsShown("swipeObject"));
        Assert.False(IsShown("joystickObject"));
        Play("key Mouse0", "wait 2.1");
        Assert.True(IsShown("aimingUIObject") && IsShown("objective_dailoug"));
        Play("click Ok_dailoug_pressed", "wait 1.1");
        Assert.True(IsShown("Enemy1-1"));
        // Fire stays hidden until the player stands in the aim zone, which also turns off mouse
        // look.
        Assert.False(IsShown("Fire"));

        Play("enter Player AimZone1");
        Assert.True(IsShown("firingUIObject") && IsShown("Fire"));
        Assert.False(IsShown("aimingUIObject"));
        Assert.False(Of<SmoothMouseLook>("PlayerCamera").enabled);

        Play("click Fire", "wait 1");
        // Pressing Fire begins the draw and shows the hold and breath bars.
        Assert.True(IsShown("FillerObject") && IsShown("holdObject") && IsShown("breathObject"));
        Assert.False(IsShown("firingUIObject"));
        Play("wait 1.5");
        Assert.False(IsShown("FillerObject") || IsShown("holdObject"));
        Assert.True(IsShown("releaseObject"));
        // After the hold time the release prompt replaces the hold bar, while the breath bar is
        // still part full and the pins show the strain.
        Assert.InRange(Of<Image>("breathFiller").fillAmount, 0.1f, 0.9f);
        Assert.Equal(Color.red, Of<Image>("pinLeft").color);
        Assert.InRange(Of<RectTransform>("pinRight").rotation.eulerAngles.z, 10f, 110f);
        var lines = Play("wait 2");
        Assert.False(IsShown("Aim"));
        // With no second click the arrow leaves by itself, taking the bow from 5 to 4.
        Assert.Contains("Arrow loosed, 4 left", lines);
        Assert.Equal(Color.white, Of<Image>("pinLeft").color);
        Assert.False(IsShown("NoticeDialog"));
        NoErrors();
    }

    // Job 21
    [Fact]
    public void DronesOpenTheGateAndTheFirstKillSetsTheHunt()
    {
        StartLevel(4);
        Assert.False(IsShown("Drone4-1"));
        Play("enter Player Destination4", "wait 1");
        Assert.True(IsShown("Drone4-1") && IsShown("Drone4-2") && IsShown("Fire"));

        // An arrow entering a drone gives it a Rigidbody, stops its spline tween and turns off
        // every AutoMoveAndRotate beneath it.
        Play("enter Arrow Drone4-1");
        var drone = Commands.Find("Drone4-1");
        Assert.NotNull(drone.GetComponent<Rigidbody>());
        Assert.Null(drone.GetComponent<splineMove>().tween);
        Assert.DoesNotContain(drone.GetComponentsInChildren<AutoMoveAndRotate>(), f => f.enabled);
        Assert.Equal("1 / 4", TextOf("TargetsKilled"));
        Play("wait 2.1");
        Assert.False(IsShown("Drone4-1"));
        // 2.1 s later the first drone is gone, but the guards still wait for the second one.
        Assert.False(IsShown("Enemy4-1"));

        Play("enter Arrow Drone4-2");
        Assert.Equal("2 / 4", TextOf("TargetsKilled"));
        // The second drone, at two of four killed, shows both guards and plays the gate animation.
        Assert.True(IsShown("Enemy4-1") && IsShown("Enemy4-2"));
        Assert.True(Of<Animation>("MainGate").IsPlaying("GateOpen"));
        Play("damage Enemy4-1 100", "damage Enemy4-2 100", "wait 2.1");
        Assert.True(IsShown("level_complete"));

        // Level 5 opens in the same game. Its first kill sets the other guards hunting.
        StartLevel(5);
        Assert.False(Of<AI>("Enemy5-3").huntPlayer);
        Play("damage Enemy5-1 100");
        Assert.True(Of<AI>("Enemy5-2").huntPlayer && Of<AI>("Enemy5-3").huntPlayer);
        NoErrors();
    }

    // Job 22
    [Fact]
    public void TrapsAndTriggersWork()
    {
        StartLevel(7);
        Play("enter Arrow Net7", "wait 0.1");
        Assert.True(IsShown("NetObject7"));
        Assert.False(IsShown("Net7"));
        // The net trap shows the net object, narrows the player camera to a far clip of 1 and
        // unparents the net camera.
        Assert.Equal(1f, Of<Camera>("PlayerCamera").farClipPlane);
        Assert.Null(Commands.Find("NetCamera7").transform.parent);

        Play("hit Arrow Barrel7");
        // The barrel's blast pushes the walker and stops its path movement.
        Assert.NotEqual(Vector3.zero, Of<Rigidbody>("Walker7-1").velocity);
        Assert.False(Of<navMove>("Walker7-1").IsMoving);

        Play("enter Player Zone7");
        Assert.True(IsShown("PlayerTriggered"));
        // The zone shows PlayerTriggered only while the player is inside and hides its own mesh.
        Assert.False(Of<MeshRenderer>("Zone7").enabled);
        Play("exit Player Zone7");
        Assert.False(IsShown("PlayerTriggered"));

        Play("hit Arrow Ragdoll7");
        // One hit on the ragdoll kills Enemy7-2 and disables Enemy7-3's AI, bringing the count to
        // 3 of 3.
        Assert.Equal("3 / 3", TextOf("TargetsKilled"));
        Assert.True(Of<CharacterDamage>("Enemy7-2").dead);
        Assert.False(Of<AI>("Enemy7-3").enabled);
        Play("wait 2.1");
        Assert.True(IsShown("level_complete"));

        // Completed by the zone with nothing shot, even where accuracy is an objective.
        Constants.SetLevelObjectiveNumberType(7, 1, (int)Objective.ObjectiveCategory.Accuracy);
        StartLevel(7);
        var lines = Play("enter Player Zone7", "click PlayerTriggered", "wait 2.1", "click ObjectDisabler");
        Assert.Contains("Analytics: Level completed Chapter 2:Level:7", lines);
        Assert.True(IsShown("level_complete"));
        NoErrors();
    }

    // Job 23
    [Fact]
    public void KillCamFollowsTheArrowAndKills()
    {
        StartLevel(0);
        // Calls the last-arrow handler directly, with the kill cam aimed at Enemy0-1.
        Play("call Level0 LevelModel.HandleLastArrow KillCam Enemy0-1", "wait 1");
        var cam = Commands.Find("KillCam");
        Assert.True(cam.activeInHierarchy);
        Assert.Equal("Arrow", cam.transform.parent.name);
        Assert.False(cam.GetComponent<SmoothFollow>().enabled);
        // While the kill cam rides the arrow, it does not follow and the player camera's far clip
        // is 10.
        Assert.Equal(10f, Of<Camera>("PlayerCamera").farClipPlane);
        Assert.False(Of<CharacterDamage>("Enemy0-1").dead);
        Play("wait 1.5");
        Assert.True(Of<CharacterDamage>("Enemy0-1").dead);
        Assert.Equal("1 / 2", TextOf("TargetsKilled"));
        Assert.Null(cam.transform.parent);
        Assert.True(cam.GetComponent<SmoothFollow>().enabled);
        // When the enemy dies, the kill cam leaves the arrow and follows the enemy.
        Assert.Equal("Enemy0-1", cam.GetComponent<SmoothFollow>().target.name);
        NoErrors();
    }

    [Fact]
    public void TutorialStagesComeInOrder()
    {
        StartLevel(1);
        // Tapping, moving and even an enemy entering Destination1 do not advance the tutorial;
        // only the player entering counts.
        Play("key Mouse0", "key UpArrow 1", "enter Enemy1-1 Destination1", "wait 2");
        Assert.True(IsShown("joystickObject") && IsShown("Destination1"));
        Assert.False(IsShown("swipeObject") || IsShown("aimingUIObject"));

        Play("enter Player Destination1", "wait 2");
        Assert.True(IsShown("swipeObject"));
        Assert.False(IsShown("aimingUIObject"));
        Play("key Mouse0", "wait 1.1");
        // A swipe hides the hints and the enemy group for about a second before the aiming stage
        // shows them.
        Assert.False(IsShown("swipeObject") || IsShown("aimingUIObject") || IsShown("Enemies1"));
        Play("wait 1");
        Assert.True(IsShown("aimingUIObject") && IsShown("Enemies1"));
        Assert.False(IsShown("Enemy1-1") || IsShown("firingUIObject"));
        NoErrors();
    }

    [Fact]
    public void EmptyBreathBarForcesTheShot()
    {
        StartLevel(0);
        // A single Fire press draws the bow and keeps it drawn. After 3.5 s the arrow is still on
        // the string and the breath bar is partly spent.
        Play("click Fire", "wait 3.5");
        Assert.True(IsShown("Aim"));
        Assert.Equal(5, Ammo);
        Assert.InRange(Of<Image>("breathFiller").fillAmount, 0.01f, 0.5f);
        Play("wait 0.8");
        Assert.False(IsShown("Aim"));
        // Once the breath runs out the shot leaves by itself, 5 becomes 4, and the forced-fire
        // flag is cleared again.
        Assert.Equal(4, Ammo);
        Assert.False(Of<InputControl>("Bow").overrideFire);
        NoErrors();
    }

    [Fact]
    public void AmmoCheckOpensTheNoticeAtTheLastArrow()
    {
        StartLevel(0);
        // Each pair of clicks draws and looses one arrow, so four pairs take the bow from 5 to 1.
        for (int i = 0; i < 4; i++)
            Play("click Fire", "click Fire");
        Play("wait 2.5");
        Assert.Equal(1, Ammo);
        Assert.False(IsShown("NoticeDialog"));
        Play("click Fire", "wait 4.5");
        Assert.Equal(0, Ammo);
        Assert.False(IsShown("NoticeDialog"));
        Play("wait 2");
        // The notice does not open when the last arrow leaves; it opens within the next 2 s.
        Assert.True(IsShown("NoticeDialog"));
        Assert.StartsWith("You have 0 arrows left.", TextOf("NoticeDialogText"));
        NoErrors();
    }

    [Fact]
    public void DroneCountsOnceAndGateOpensAtTwoLeft()
    {
        StartLevel(4);
        // A second arrow into the same drone neither counts again nor opens the gate.
        Play("enter Player Destination4", "enter Arrow Drone4-1", "enter Arrow Drone4-1");
        Assert.Equal("1 / 4", TextOf("TargetsKilled"));
        Assert.True(Of<GrenadeObject>("Drone4-1Destruction").enabled);
        Assert.False(IsShown("Enemy4-1") || Of<Animation>("MainGate").IsPlaying("GateOpen"));
        Play("wait 2.1", "enter Arrow Drone4-2");
        Assert.Equal("2 / 4", TextOf("TargetsKilled"));
        Assert.True(IsShown("Enemy4-1") && Of<Animation>("MainGate").IsPlaying("GateOpen"));
        Play("damage Enemy4-1 100");
        Assert.True(IsShown("Enemy4-2"));
        NoErrors();
    }

    [Fact]
    public void ApplyForceReachesOnlyBodiesWithinItsRadius()
    {
        StartLevel(7);
        // Zone7 reacts only to the player and Net7 only to an arrow, so these entries change
        // nothing.
        Play("enter Arrow Zone7", "enter Player Net7");
        Assert.False(IsShown("PlayerTriggered"));
        Assert.True(IsShown("Net7"));

        Play("hit Arrow Barrel7");
        Assert.True(Of<Rigidbody>("Walker7-1").velocity.y > 0);
        Assert.False(Of<NavMeshAgent>("Walker7-1").enabled || Of<Collider>("Walker7-1").isTrigger);
        // Walker7-2 lies outside the blast: it keeps its zero velocity, agent and path movement.
        Assert.Equal(Vector3.zero, Of<Rigidbody>("Walker7-2").velocity);
        Assert.True(Of<navMove>("Walker7-2").IsMoving && Of<NavMeshAgent>("Walker7-2").enabled);
        NoErrors();
    }

    [Fact]
    public void KillCamPutsTimeBackToNormal()
    {
        StartLevel(0);
        // Enemy0-2 dies first, so the kill-cam kill is the last one and ends the level.
        Play("damage Enemy0-2 100", "call Level0 LevelModel.HandleLastArrow KillCam Enemy0-1", "wait 1");
        Assert.Equal(0.4f, Time.timeScale);
        // The kill cam scales the fixed step with time: 0.02 × 0.4 = 0.008.
        Assert.Equal(0.008f, Time.fixedDeltaTime, 4);
        Play("wait 1");
        Assert.Equal(1f, Time.timeScale);
        // One second later both values are back at 1 and 0.02.
        Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
        Play("wait 2");
        Assert.True(IsShown("level_complete"));
        // Completing the level after the kill cam keeps time at normal speed.
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }
}
