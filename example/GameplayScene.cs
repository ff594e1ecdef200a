/*
 * Builds the gameplay scene in code with Kit and wires each created object, text and button into
 * the shared Gameplay_Script_Handler and into the Objective and Store scripts. Build runs in a
 * fixed order because the level builders read the player's camera, weapon and aim object and the
 * HUD's joystick, run, fire and controls canvas from the handler. Each level is an inactive root
 * placed 100 units further along x, and the special levels add their own scripts, triggers and
 * props on top of the common Level setup. Dialogs and most prompts start inactive, so the click
 * command finds their buttons only once the game shows them.
 */
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Scene 2, the gameplay: the handler first (the other scripts read it as they wake), one level
/// object per level card, the player with the bow, the objective and store scripts, the HUD and
/// the dialogs. Objects are named after the field that holds them, buttons after the method
/// they call, enemies and level props after their level (`Enemy0-1`, `Destination1`, `Barrel7`).
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// The handler shared by every builder below; each Build call replaces it with a new one.
    /// </summary>
    static Gameplay_Script_Handler gsh;

    public static void Build()
    {
        gsh = Kit.Add<Gameplay_Script_Handler>("Gameplay_Script_Handler");
        BuildEnvironment();
        BuildPlayer();
        BuildHud();
        BuildDialogs();
        // Levels come after the player and the HUD: the tutorial reads gsh.joystickObject,
        // runObject, fireButton and the player's camera, and the traps level parents its button on
        // gsh.gameplayCanvases[1].
        BuildLevels();
        BuildArrowAndKillCam();
    }

    static void BuildEnvironment()
    {
        gsh.dayLight = Kit.Add<Light>("dayLight");
        // Night light starts inactive, leaving the day light as the only lit source until the
        // weather changes.
        gsh.nightLight = Kit.Add<Light>("nightLight", null, false);
        gsh.dustParticles = new[] { Kit.Obj("DustParticles0"), Kit.Obj("DustParticles1") };
        gsh.dayColor = Color.white;
        gsh.nightColor = new Color(0.2f, 0.2f, 0.35f);
        gsh.NightFogColor = new Color(0.1f, 0.1f, 0.2f);
        gsh.NightFogIntensity = 0.02f;
        gsh.daySkybox = new Material { name = "DaySkybox" };
        gsh.nightSkybox = new Material { name = "NightSkybox" };
        gsh.ambianceSource = Kit.Add<AudioSource>("ambianceSource");
        gsh.daySound = Kit.Clip("DayAmbiance", 30f);
        gsh.nightSound = Kit.Clip("NightAmbiance", 30f);
        gsh.mainGate = Kit.Obj("MainGate");
        gsh.mainGate.AddComponent<Animation>();
        gsh.gameHints = new[] { "Aim for the head to kill with one arrow", "Hold your breath to steady the aim", "Enemies hear missed arrows" };
        // Creates the billing object with the 19 SKU ids; the store buttons built in BuildStore
        // are indexed by the same order.
        Kit.Billing();
    }

    /// <summary>MainFPS (woken by the level): the player body, the bow and the camera.</summary>
    static void BuildPlayer()
    {
        gsh.MainFPS = Kit.Obj("MainFPS", null, false);
        var body = Kit.Obj("Player", gsh.MainFPS.transform);
        body.tag = "Player";
        body.layer = 11;
        body.AddComponent<Collider>();
        gsh.player = body.AddComponent<FPSPlayer>();
        var camera = Kit.Obj("PlayerCamera", body.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>();
        camera.AddComponent<SmoothMouseLook>();
        camera.AddComponent<AnimateFOV>();
        // The camera object is stored on the player, and the tutorial later takes its
        // SmoothMouseLook from here.
        gsh.player.CameraControlComponent = camera;

        var weapon = Kit.Obj("Bow", camera.transform);
        gsh.currentWeapon = weapon.AddComponent<WeaponBehavior>();
        // This input control is shared with Breath below, so the bow and the aim bars read the
        // same input.
        gsh.currentWeapon.inputControl = weapon.AddComponent<InputControl>();
        var bows = weapon.AddComponent<BowManager>();
        bows.bows = new BowManager.Bow[3];
        for (int i = 0; i < 3; i++)
            bows.bows[i] = new BowManager.Bow { bowObject = Kit.Obj("Bow" + i, weapon.transform), damage = 35 + 15 * i, crosshairTime = 2 + i * 0.5f };

        // The aim object the drawn bow shows: breath bar, crosshair pins and the charge filler.
        var aim = Kit.Panel("Aim", null, false);
        var breath = aim.AddComponent<Breath>();
        breath.inputControl = gsh.currentWeapon.inputControl;
        breath.breathObject = Kit.Panel("breathObject", aim.transform);
        breath.breathFiller = Kit.Image("breathFiller", breath.breathObject.transform);
        breath.pinLeft = Kit.Image("pinLeft", aim.transform).GetComponent<RectTransform>();
        breath.pinRight = Kit.Image("pinRight", aim.transform).GetComponent<RectTransform>();
        breath.FillerObject = Kit.Panel("FillerObject", aim.transform);
        breath.fillerImg = Kit.Image("fillerImg", breath.FillerObject.transform);
        // The weapon holds the aim panel, which starts inactive and is shown when the bow is
        // drawn.
        gsh.currentWeapon.aimObject = aim;
    }

    static void BuildHud()
    {
        gsh.MainCanvas = Kit.Panel("MainCanvas");
        var top = Kit.Panel("GameplayCanvas", gsh.MainCanvas.transform);
        var controls = Kit.Panel("ControlsCanvas", gsh.MainCanvas.transform);
        // Index 1 is the controls canvas, which the traps level uses for its trigger button.
        gsh.gameplayCanvases = new[] { top, controls };
        Kit.Button("PauseGP", top.transform, gsh.PauseGP);
        gsh.objectiveTextGP = Kit.Text("objectiveTextGP", top.transform);
        gsh.TargetsKilled = Kit.Text("TargetsKilled", gsh.MainCanvas.transform);
        // The timer text sits under an inactive TimerPanel, so it stays hidden until that panel is
        // enabled.
        gsh.timerText = Kit.Text("timerText", Kit.Panel("TimerPanel", gsh.MainCanvas.transform, false).transform);
        // The lambda reads gsh.currentWeapon at click time, so it fires whichever weapon the
        // handler holds then.
        gsh.fireButton = Kit.Button("Fire", controls.transform, () => gsh.currentWeapon.Fire()).gameObject;
        gsh.joystickObject = Kit.Panel("joystickObject", controls.transform);
        gsh.runObject = Kit.Panel("runObject", controls.transform);
    }

    static void BuildDialogs()
    {
        var objective = Kit.Add<Objective>("Objective");
        var store = Kit.Add<Store>("Store");
        var canvas = Kit.Panel("DialogCanvas").transform;
        gsh.loadingScreenObject = Kit.Text("loadingScreenObject", canvas, "LOADING...", false).gameObject;

        // The typed objective sits at child 2, child 1, where objective_text looks for it.
        gsh.objective_dailoug = Kit.Panel("objective_dailoug", canvas, false);
        var dialog = gsh.objective_dailoug.transform;
        // The creation order fixes the sibling indices: title 0, details 1, typed panel 2, and
        // inside it icon 0, text 1. Inserting a child before these would move the text that the
        // objective lookup reaches by index.
        Kit.Text("ObjectiveTitle", dialog, "OBJECTIVE");
        var details = Kit.Panel("ObjectiveDetails", dialog).transform;
        var typed = Kit.Panel("ObjectiveTyped", dialog).transform;
        Kit.Image("ObjectiveIcon", typed);
        Kit.Text("ObjectiveTypedText", typed);
        gsh.hintText = Kit.Text("hintText", details);
        gsh.firstObjectiveStarText = Kit.Text("firstObjectiveStarText", details);
        gsh.secondObjectiveStarText = Kit.Text("secondObjectiveStarText", details);
        gsh.thirdObjectiveStarText = Kit.Text("thirdObjectiveStarText", details);
        gsh.objectiveArrowText = Kit.Text("objectiveArrowText", details);
        gsh.objectiveEnemyText = Kit.Text("objectiveEnemyText", details);
        Kit.Button("Ok_dailoug_pressed", dialog, gsh.Ok_dailoug_pressed);

        gsh.pause_dailoug = Kit.Panel("pause_dailoug", canvas, false);
        var pause = gsh.pause_dailoug.transform;
        Kit.Text("PauseTitle", pause, "PAUSED");
        objective.objectiveStarsPausedText = new Text[3];
        for (int i = 0; i < 3; i++)
            objective.objectiveStarsPausedText[i] = Kit.Text("objectiveStarsPausedText" + i, pause);
        objective.userPowerFiller = Kit.Image("userPowerFiller", pause);
        Kit.Button("ResumeGP", pause, gsh.ResumeGP);
        Kit.Button("restart_game_play", pause, gsh.restart_game_play);
        Kit.Button("home", pause, gsh.home);
        // The store is built inside the pause dialog, so its buttons are clickable only while the
        // game is paused.
        BuildStore(store, objective, pause);

        gsh.NoticeDialog = Kit.Panel("NoticeDialog", canvas, false);
        gsh.NoticeDialogText = Kit.Text("NoticeDialogText", gsh.NoticeDialog.transform);
        Kit.Button("WatchVideoToGetArrows", gsh.NoticeDialog.transform, objective.WatchVideoToGetArrows);
        Kit.Button("CloseNoticeDialog", gsh.NoticeDialog.transform, objective.CloseNoticeDialog);

        gsh.level_fail = Kit.Panel("level_fail", canvas, false);
        var fail = gsh.level_fail.transform;
        Kit.Text("LevelFailTitle", fail, "LEVEL FAILED");
        gsh.failureReasonText = Kit.Text("failureReasonText", fail, "", false);
        gsh.unlimitedArrowsLevelFail = Kit.Panel("unlimitedArrowsLevelFail", fail, false);
        Kit.Text("UnlimitedArrowsOffer", gsh.unlimitedArrowsLevelFail.transform, "GET UNLIMITED ARROWS");
        // SKU 10 in the billing list is sku_unlimited_arrows, offered here when a level fails.
        Kit.Button("BuyInApp 10", gsh.unlimitedArrowsLevelFail.transform, () => store.BuyInApp(10));
        objective.watchVideoToRevivePlayer = Kit.Button("WatchVideoToRevivePlayer", fail, objective.WatchVideoToRevivePlayer).gameObject;
        // Restart and home buttons of the same name appear in the pause, fail and complete
        // dialogs; the click command takes only active objects, so it reaches the copy in
        // whichever dialog is showing.
        Kit.Button("restart_game_play", fail, gsh.restart_game_play);
        Kit.Button("home", fail, gsh.home);

        gsh.level_complete = Kit.Panel("level_complete", canvas, false);
        var complete = gsh.level_complete.transform;
        Kit.Text("LevelCompleteTitle", complete, "LEVEL COMPLETE");
        objective.starsObjectLevelComplete = new GameObject[3];
        objective.objectiveStarsText = new TextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            objective.starsObjectLevelComplete[i] = Kit.Text("starsObjectLevelComplete" + i, complete, "STAR " + (i + 1), false).gameObject;
            // The star texts here are TextMesh components rather than UI Text.
            objective.objectiveStarsText[i] = Kit.Add<TextMesh>("objectiveStarsText" + i, complete);
        }
        gsh.CompleteDialogueCashText = Kit.Text("CompleteDialogueCashText", complete);
        gsh.CompleteDialogueGoldText = Kit.Text("CompleteDialogueGoldText", complete);
        gsh.CompleteDialogueExpText = Kit.Text("CompleteDialogueExpText", complete);
        objective.watchVideoForDoubleCoins = Kit.Button("WatchVideoToDoubleCoins", complete, objective.WatchVideoToDoubleCoins).gameObject;
        Kit.Button("next_button_pressed", complete, gsh.next_button_pressed);
        Kit.Button("restart_game_play", complete, gsh.restart_game_play);
        Kit.Button("home", complete, gsh.home);

        gsh.rate_us_dialoug = Kit.Panel("rate_us_dialoug", canvas, false);
        Kit.Text("RateTitle", gsh.rate_us_dialoug.transform, "ENJOYING THE GAME? RATE US!");
        Kit.Button("rateUSButton", gsh.rate_us_dialoug.transform, gsh.rateUSButton);
        Kit.Button("not_now_rate", gsh.rate_us_dialoug.transform, gsh.not_now_rate);
        Kit.Button("never_rate", gsh.rate_us_dialoug.transform, gsh.never_rate);

        gsh.unlockEverythingCompleted = Kit.Panel("unlockEverythingCompleted", canvas, false);
        var offer = gsh.unlockEverythingCompleted;
        Kit.Text("UnlockEverythingOffer", offer.transform, "UNLOCK EVERYTHING");
        // SKU 12 is sku_unlock_everything; the button next to it hands this same offer panel to
        // ObjectDisabler.
        Kit.Button("BuyInApp 12", offer.transform, () => store.BuyInApp(12));
        Kit.Button("ObjectDisabler", offer.transform, () => objective.ObjectDisabler(offer));

        // Hit feedback texts start hidden and are shown by the objective script.
        objective.headShot = Kit.Text("headShot", canvas, "HEADSHOT!", false).gameObject;
        objective.bodyShot = Kit.Text("bodyShot", canvas, "BODYSHOT!", false).gameObject;
    }

    /// <summary>The store inside the pause dialog: five tabs, the in-app buttons by SKU index.</summary>
    static void BuildStore(Store store, Objective objective, Transform parent)
    {
        var panel = Kit.Panel("StorePanel", parent).transform;
        var buttons = Kit.StoreTabs(store, panel);
        // Indices follow Kit.Billing's list: 0 is sku_remove_ads, 9 unlimited health, 10 unlimited
        // arrows, 11 unlock all levels and 12 unlock everything.
        objective.removeAdsButton = buttons[0];
        objective.unlimitedHealthButton = buttons[9];
        objective.unlimitedArrowsButton = buttons[10];
        objective.unlockAllLevelsButton = buttons[11];
        objective.unlockEverythingButton = buttons[12];
    }

    /// <summary>The 12 level objects, in the order of the level cards.</summary>
    static void BuildLevels()
    {
        // Each Level call writes its own slot, so the calls below fill indices 0 to 11 in card
        // order.
        gsh.totalLevels = new GameObject[12];
        var day = LevelModel.Weather.Day;
        var night = LevelModel.Weather.Night;
        var first = Level(0, day, 2, 5);
        // Only the first level is marked as the rating level.
        first.isRatingLevel = true;
        BuildTutorialLevel();
        Level(2, night, 2, 5);
        BuildTimerLevel();
        BuildProgressiveLevel();
        BuildHuntingLevel();
        Level(6, day, 1, 1);
        BuildTrapsLevel();
        for (int i = 8; i < 12; i++)
            Level(i, i % 2 == 0 ? night : day, 2 + i % 3, 6);
    }

    /// <summary>A level object (inactive until chosen) with its spawn point and its enemies
    /// (`Enemy{level}-{n}`) under an inactive Enemies object.</summary>
    static LevelModel Level(int index, LevelModel.Weather weather, int enemyCount, int arrows, bool enemiesActive = true)
    {
        var level = Kit.Obj("Level" + index, null, false);
        // Levels sit 100 units apart on x, so level 4's props all lie near x = 400.
        level.transform.position = new Vector3(index * 100, 0, 0);
        gsh.totalLevels[index] = level;
        var model = level.AddComponent<LevelModel>();
        model.weather = weather;
        model.ammoCount = arrows;
        model.playerHealth = 100;
        model.isHint = true;
        model.hintText = "Shoot every enemy before they find you";
        model.playerPos = Kit.Obj("playerPos" + index, level.transform);
        // The spawn point is one unit up and 10 units behind the level's origin.
        model.playerPos.transform.position = new Vector3(index * 100, 1, -10);
        model.Enemies = Kit.Obj("Enemies" + index, level.transform, false);
        model.enemies = new AI[enemyCount];
        for (int i = 0; i < enemyCount; i++)
            model.enemies[i] = Enemy("Enemy" + index + "-" + (i + 1), model.Enemies.transform, new Vector3(index * 100 + i * 3, 0, 10), enemiesActive);
        // Callers may override this count after Level returns, as the progressive level does.
        model.TotalNoEnemies = enemyCount;
        return model;
    }

    static AI Enemy(string name, Transform parent, Vector3 position, bool active = true)
    {
        var enemy = Kit.Obj(name, parent, active);
        enemy.transform.position = position;
        enemy.AddComponent<Collider>();
        // The kinematic body lets arrows hit the enemy without physics moving it.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        // The damage command calls ApplyDamage on this component.
        enemy.AddComponent<CharacterDamage>();
        return enemy.AddComponent<AI>();
    }

    /// <summary>Level 1-2: the tutorial, with its prompts on the tutorial object.</summary>
    static void BuildTutorialLevel()
    {
        // Enemies are built inactive so the enabler below can wake them one second after it
        // starts.
        var model = Level(1, LevelModel.Weather.Day, 2, 5, false);
        model.isTutorialLevel = true;
        model.isHint = false;
        // Firing is locked at the start, and hints are off, as the tutorial prompts take their
        // place.
        model.playerCanFire = false;
        var enabler = model.Enemies.AddComponent<EnemyEnabler>();
        enabler.enemies = new[] { model.enemies[0].gameObject, model.enemies[1].gameObject };
        enabler.delayAmount = 1f;
        model.enemyEnabler = enabler;
        // The destination has an empty collider list, so reaching it disables no level colliders.
        Trigger("Destination1", model.transform, new Vector3(100, 1, 0)).AddComponent<Destination>().levelColliders = new GameObject[0];

        gsh.tutorialGameObject = Kit.Panel("Tutorial", null, false);
        var swipe = gsh.tutorialGameObject.AddComponent<SwipeManager>();
        var prompts = gsh.tutorialGameObject.transform;
        swipe.joystickUIObject = Kit.Text("joystickUIObject", prompts, "USE THE JOYSTICK TO MOVE").gameObject;
        swipe.swipeObject = Kit.Text("swipeObject", prompts, "SWIPE TO LOOK AROUND", false).gameObject;
        swipe.aimingUIObject = Kit.Text("aimingUIObject", prompts, "AIM AT THE ENEMY", false).gameObject;
        swipe.firingUIObject = Kit.Text("firingUIObject", prompts, "TAP FIRE TO DRAW THE BOW", false).gameObject;
        swipe.holdObject = Kit.Text("holdObject", prompts, "HOLD", false).gameObject;
        swipe.releaseObject = Kit.Text("releaseObject", prompts, "RELEASE", false).gameObject;
        swipe.joystickObject = gsh.joystickObject;
        swipe.runButtonObject = gsh.runObject;
        swipe.fireObject = gsh.fireButton;
        // The tutorial watches the same SmoothMouseLook that was added to the player camera in
        // BuildPlayer.
        swipe.touchInputScreen = gsh.player.CameraControlComponent.GetComponent<SmoothMouseLook>();
        // The aim object starts hidden, so Breath's Awake has not registered it yet; the tutorial's
        // fire stage reads Breath.instance from its start, as when the scene woke the aim object.
        Breath.instance = gsh.currentWeapon.aimObject.GetComponent<Breath>();

        var zone = Trigger("AimZone1", model.transform, new Vector3(100, 1, 8)).AddComponent<EventCollisionTrigger>();
        zone.myEvent = new UnityEvent();
        // Entering the zone locks the tutorial's aim on the zone's own position.
        zone.myEvent.AddListener(() => swipe.LockTarget(zone.transform));
    }

    /// <summary>Level 1-4: the timer (on the Enemies object, started by the delayed hunt).</summary>
    static void BuildTimerLevel()
    {
        var model = Level(3, LevelModel.Weather.Day, 3, 6);
        model.isDelayedHunt = true;
        model.timerScript = model.Enemies.AddComponent<TimeScript>();
        // A 60-second limit shown as minutes and seconds, so it starts at 01:00.
        model.timerScript.TimerVal = 60;
        model.timerScript.mm_ss = true;
        model.timerScript.enabled = false;
    }

    /// <summary>Level 1-5: drones brought by the destination, then the gate and the last wave.</summary>
    static void BuildProgressiveLevel()
    {
        var model = Level(4, LevelModel.Weather.Day, 2, 8, false);
        model.isProgressiveLevel = true;
        // Set after Level wrote 2, so the level counts 4 enemies for completion.
        model.TotalNoEnemies = 4;
        var designer = model.gameObject.AddComponent<LevelDesigner>();
        designer.openGate = Kit.AnimClip("GateOpen", 1f);
        designer.closeGate = Kit.AnimClip("GateClose", 1f);
        // The two inactive enemies are handed to the designer, which wakes them along with the
        // gate.
        designer.enemies = new[] { model.enemies[0].gameObject, model.enemies[1].gameObject };
        // The drones sit 8 units up, 5 units either side of the level's x = 400 line, and start
        // inactive until the destination brings them.
        designer.droneOne = Drone("Drone4-1", model.transform, new Vector3(395, 8, 20));
        designer.droneSecond = Drone("Drone4-2", model.transform, new Vector3(405, 8, 20));
        Trigger("Destination4", model.transform, new Vector3(400, 1, 0)).AddComponent<Destination>().levelColliders = new GameObject[0];
    }

    static GameObject Drone(string name, Transform parent, Vector3 position)
    {
        var drone = Kit.Obj(name, parent, false);
        drone.transform.position = position;
        drone.AddComponent<Collider>().isTrigger = true;
        var path = drone.AddComponent<splineMove>();
        // Two waypoints 10 units apart on x, flown back and forth by the ping-pong loop as soon as
        // the drone starts.
        path.waypoints = new[] { position, position + new Vector3(10, 0, 0) };
        path.loopType = splineMove.LoopType.pingPong;
        path.onStart = true;
        var script = drone.AddComponent<Drone>();
        script.destruction = Kit.Add<GrenadeObject>(name + "Destruction", drone.transform);
        // The destruction effect is disabled until the drone is destroyed.
        script.destruction.enabled = false;
        script.droneFans = new[] { Kit.Add<AutoMoveAndRotate>(name + "Fan1", drone.transform), Kit.Add<AutoMoveAndRotate>(name + "Fan2", drone.transform) };
        foreach (var fan in script.droneFans)
            fan.rotateDegreesPerSecond = new Vector3(0, 720, 0);
        return drone;
    }

    /// <summary>Level 1-6: every enemy hunts after the first kill.</summary>
    static void BuildHuntingLevel()
    {
        Level(5, LevelModel.Weather.Night, 3, 6).isHuntingLevel = true;
    }

    /// <summary>Level 2-2: the net, the ragdoll trigger, the trigger zone with its button, the
    /// barrel and a walker beside it.</summary>
    static void BuildTrapsLevel()
    {
        var model = Level(7, LevelModel.Weather.Night, 3, 6);
        var net = Trigger("Net7", model.transform, new Vector3(700, 3, 15)).AddComponent<NetManager>();
        // The net starts inactive until the player walks into the net's trigger, and its camera is
        // a child of the trigger.
        net.netObject = Kit.Obj("NetObject7", model.transform, false);
        net.camera = Kit.Obj("NetCamera7", net.transform);
        net.camera.AddComponent<Camera>();
        // The ragdoll trigger sits 5 units along x from the net.
        Trigger("Ragdoll7", model.transform, new Vector3(705, 0, 12)).AddComponent<RagdollActivator>();

        var zone = Trigger("Zone7", model.transform, new Vector3(700, 1, 5));
        zone.AddComponent<MeshRenderer>();
        var trigger = zone.AddComponent<LevelTriggers>();
        // A Complete-type trigger tied to this level, whose button waits inactive on the controls
        // canvas.
        trigger.type = LevelTriggers.TypeOfTrigger.Complete;
        trigger._currentLevel = model;
        // The button is named PlayerTriggered, so the click command reaches it once the zone shows
        // it.
        trigger.BombPlantingBtn = Kit.Button("PlayerTriggered", gsh.gameplayCanvases[1].transform, trigger.PlayerTriggered, false).gameObject;

        var barrel = Kit.Obj("Barrel7", model.transform);
        barrel.transform.position = new Vector3(702, 0, 10);
        barrel.AddComponent<Collider>();
        var blast = barrel.AddComponent<EventCollisionTrigger>();
        blast.myEvent = new UnityEvent();
        // The barrel's collision event applies a force of 500 through the same trigger component.
        blast.myEvent.AddListener(() => blast.ApplyForce(500));
        // This walker is about 1.4 units from the barrel at (702, 0, 10) and stays within 3.2
        // units along its path, so it is inside the 5-unit reach.
        Walker("Walker7-1", model.transform, new Vector3(703, 0, 11));
        // This walker starts 7 units from the barrel and never comes closer than 7, so it stays
        // out of reach.
        Walker("Walker7-2", model.transform, new Vector3(702, 0, 17));
    }

    /// <summary>A body walking its path on the ground (the barrel's reach is 5 units).</summary>
    static void Walker(string name, Transform parent, Vector3 position)
    {
        var walker = Kit.Obj(name, parent);
        walker.transform.position = position;
        // A trigger collider with a non-kinematic body, so the walker can be caught by triggers
        // and pushed by forces.
        walker.AddComponent<Collider>().isTrigger = true;
        walker.AddComponent<Rigidbody>();
        walker.AddComponent<NavMeshAgent>();
        var walk = walker.AddComponent<navMove>();
        // The walker loops between its start and a point 2 units along x; navMove drives it
        // through the NavMeshAgent added just before.
        walk.waypoints = new[] { position, position + new Vector3(2, 0, 0) };
        walk.loop = true;
    }

    static GameObject Trigger(string name, Transform parent, Vector3 position)
    {
        var trigger = Kit.Obj(name, parent);
        trigger.transform.position = position;
        // Every trigger built here is a plain trigger collider at a world position, and callers
        // add the behaviour component.
        trigger.AddComponent<Collider>().isTrigger = true;
        return trigger;
    }

    /// <summary>A flying arrow and the kill-cam camera riding on it, which follows the last shot.</summary>
    static void BuildArrowAndKillCam()
    {
        var arrow = Kit.Obj("Arrow");
        arrow.AddComponent<Collider>();
        arrow.AddComponent<ArrowObject>();
        // The kill-cam starts inactive as a child of the arrow, so it moves with the arrow once
        // enabled.
        var killCam = Kit.Obj("KillCam", arrow.transform, false);
        killCam.AddComponent<Camera>();
        killCam.AddComponent<SmoothFollow>();
    }
}
