// The two scenes that the scripts load by name, built as the Unity editor would have laid them out:
// the objects and wiring that the scripts read, nothing more. Sprites and clips are blank placeholders.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Sets the tag before activating the object. SetActive calls Engine.Wake, but during
    /// Engine.Load the building flag makes that do nothing, so no Awake runs until the whole scene
    /// below is built and wired.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        // Setting the parent does not move the object: positions are world positions, so a child
        // made here sits at the origin until At places it.
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Places the object at height 0. Because moving a transform moves its children, At on a parent
    /// that already has children shifts them by the same amount.
    /// </summary>
    static Transform At(GameObject o, float x, float z)
    {
        o.transform.position = new Vector3(x, 0, z);
        return o.transform;
    }

    public static void Home()
    {
        var sound = Add<SoundManager>("SoundManager");
        sound.gameObject.AddComponent<AudioSource>();
        Add<AudioSource>("Music", sound.transform);
        sound.bgClips = new[] { new AudioClip { name = "music 1" }, new AudioClip { name = "music 2" }, new AudioClip { name = "music 3" } };
        sound.maleScreaming = new AudioClip { name = "male scream" };
        sound.femaleScreaming = new AudioClip { name = "female scream" };
        sound.kidScreaming = new AudioClip { name = "kid scream" };

        var canvas = Make("Canvas").transform;
        var menu = Add<MainMenu>("MainMenu", canvas);
        // Every script gets the same GameData object from Host, so a choice made in the menu is
        // still there when the game scene is built.
        menu.gameData = Host.gameData;
        // Panels start inactive. Wake reaches only the active hierarchy, so the scripts on
        // Vehicles and Levels get Awake and Start only when the menu first shows their panel.
        var settings = menu.settingsPanel = Make("Settings", canvas, false);
        menu.soundOnButton = Make("SoundOn", settings.transform);
        menu.soundOffButton = Make("SoundOff", settings.transform);
        menu.buttonsImage = Add<Image>("Buttons", settings.transform);
        menu.tiltImage = Add<Image>("Tilt", settings.transform);
        menu.steeringImage = Add<Image>("Steering", settings.transform);
        menu.exitPanel = Make("Exit", canvas, false);
        menu.modePanel = Make("Modes", canvas, false);
        var cars = Add<CarSelection>("Vehicles", canvas, false);
        var levels = Add<LevelSelection>("Levels", canvas, false);
        menu.bikeSelectionPanel = cars.gameObject;
        menu.levelSelectionPanel = levels.gameObject;
        var loading = menu.loadingPanel = Make("Loading", canvas, false);
        menu.privacyPopup = Make("Privacy", canvas, false);

        cars.gameData = Host.gameData;
        cars.levelSelectionPanel = levels.gameObject;
        cars.mainPanel = menu.gameObject;
        cars.loadingPanel = loading;
        cars.carHolder = At(Make("CarHolder", cars.transform), 0, 5);
        // Six children, Vehicle0 to Vehicle5, one per entry in GameData.carPrice.
        for (int i = 0; i < 6; i++) Make("Vehicle" + i, cars.carHolder);
        cars.lockImage = Make("Lock", cars.transform, false);
        cars.insufficentFundsPanel = Make("Funds", cars.transform, false);
        var dialog = Make("Dialog", cars.insufficentFundsPanel.transform);
        Make("Title", dialog.transform);
        Add<Text>("Message", dialog.transform);
        cars.totalCashText = Add<Text>("Cash", cars.transform);
        cars.carPriceText = Add<Text>("Price", Make("PriceTag", cars.transform, false).transform);

        levels.gameData = Host.gameData;
        levels.modePanel = menu.modePanel;
        levels.loadingPanel = loading;
        levels.levelButtons = new Button[20];
        // Twenty buttons, Level1 to Level20, each with a Number text and a hidden Lock child;
        // levelButtons[i] is level i + 1.
        for (int i = 0; i < 20; i++)
        {
            var button = levels.levelButtons[i] = Add<Button>("Level" + (i + 1), levels.transform);
            Add<Text>("Number", button.transform).text = (i + 1).ToString();
            Make("Lock", button.transform, false);
        }

        // The Banner and JSONTest images start disabled, and the scripts on them decide whether to
        // show them. JSONTest is handed its own Image.
        var banner = Add<Image>("Banner");
        banner.enabled = false;
        banner.gameObject.AddComponent<JSONDemo>();
        var listing = Add<Image>("JSONTest");
        listing.enabled = false;
        listing.gameObject.AddComponent<JSONTest>().img = listing;
        Make("JSON_D").AddComponent<JSON_D>();
    }

    public static void Game()
    {
        // GameController is the first object of this scene, and Engine sends each message through
        // objects in creation order, so its Awake, Start and Update run before those of the
        // objects made below.
        var game = Add<GameController>("GameController");
        game.gameData = Host.gameData;
        var canvas = Make("Canvas").transform;
        game.gameplayPanel = Make("Gameplay", canvas);
        game.timerText = Add<Text>("TimerText", Make("Timer", game.gameplayPanel.transform, false).transform);
        game.headlightButton = Add<Image>("Headlight", game.gameplayPanel.transform);
        game.infoPanel = Make("Info", canvas, false);
        game.infoText = Add<Text>("InfoText", game.infoPanel.transform);
        game.missionCompletePanel = Make("Complete", canvas, false);
        game.rewardText = Add<Text>("Reward", game.missionCompletePanel.transform);
        game.timeBonusText = Add<Text>("TimeBonus", game.missionCompletePanel.transform);
        game.totalRewardText = Add<Text>("Total", game.missionCompletePanel.transform);
        game.missionFailPanel = Make("Fail", canvas, false);
        game.missionFailReasonText = Add<Text>("Reason", game.missionFailPanel.transform);
        game.pausePanel = Make("Paused", canvas, false);
        game.customerResponseText = Add<Text>("Response", canvas);
        game.textAnimator = game.customerResponseText.gameObject.AddComponent<Animator>();
        game.headLightOnSprite = new Sprite { name = "headlight on" };
        game.headLightOffSprite = new Sprite { name = "headlight off" };

        game.taxiPos = Make("TaxiSpawns").transform;
        game.levels = new GameObject[20];
        game.passengers = new GameObject[20];
        game.levelTimes = new int[20];
        game.levelReward = new int[20];
        game.infoString = new string[20];
        // For i from 0 to 19: spawn at x = 10(i + 1), z = 0; start point at z = 20; end point at z
        // = 200; time 60 + 10i; reward 500 + 100i. So i = 2 gives spawn (30, 0, 0), 80 seconds and
        // reward 700.
        for (int i = 0; i < 20; i++)
        {
            At(Make("Spawn" + (i + 1), game.taxiPos), 10 * (i + 1), 0);
            // Each level root starts inactive with an active StartPoint and a hidden EndPoint, so
            // only the start is live once the level is switched on. The tags let scripts tell the
            // two points apart.
            var level = game.levels[i] = Make("Level" + (i + 1), null, false);
            var start = Make("StartPoint", level.transform, true, "StartPoint");
            var end = Make("EndPoint", level.transform, false, "EndPoint");
            At(start, 10 * (i + 1), 20);
            At(end, 10 * (i + 1), 200);
            foreach (var point in new[] { start, end })
            {
                point.AddComponent<Collider>();
                point.AddComponent<MapMarker>();
            }
            start.AddComponent<ParkingPoint>().endPoint = end;
            // Passengers cycle by i % 3: Lady1, Kid2, Man3, Lady4 and so on. Each starts inactive
            // at the origin with an Animator.
            game.passengers[i] = Make(new[] { "Lady", "Kid", "Man" }[i % 3] + (i + 1), null, false);
            game.passengers[i].AddComponent<Animator>();
            game.levelTimes[i] = 60 + 10 * i;
            game.levelReward[i] = 500 + 100 * i;
            game.infoString[i] = "Level " + (i + 1) + ": pick up the passenger and drive to the marker.";
        }

        // Tagged Player. Host.Taxi finds this object through its CarController, and the speed
        // command sets its RCC_CarControllerV3.
        var taxi = Make("Taxi", null, true, "Player");
        taxi.AddComponent<RCC_CarControllerV3>();
        var car = taxi.AddComponent<CarController>();
        // Passenger start, door and seat points are children 2, 1.5 and 1 units along x, so they
        // move with the taxi.
        car.startPoint = At(Make("PassengerStart", taxi.transform), 2, 0);
        car.doorPoint = At(Make("DoorPoint", taxi.transform), 1.5f, 0);
        car.seatPoint = At(Make("SeatPoint", taxi.transform), 1, 0);
        car.doorAnimator = Add<Animator>("Door", taxi.transform);
        car.slowSpeedStrings = new[] { "Can you go a bit faster?", "I'll be late at this speed!" };
        car.fastSpeedStrings = new[] { "Slow down, please!", "You're driving too fast!" };
        game.headLightLeft = Make("HeadLightLeft", taxi.transform, false);
        game.headLightRight = Make("HeadLightRight", taxi.transform, false);
        game.taxi = taxi.transform;
        game.taxiDoor = car.doorPoint;

        // River (tag Water) and Traffic (tag FriendCar) get colliders so the enter and stay
        // commands can hand them to the taxi.
        At(Make("River", null, true, "Water"), -50, 0).gameObject.AddComponent<Collider>();
        At(Make("Traffic", null, true, "FriendCar"), 0, 60).gameObject.AddComponent<Collider>();
        var thief = At(Make("Thief"), 50, 60).gameObject;
        thief.AddComponent<RCC_AICarController>();
        thief.AddComponent<ThiefCarController>().currentWaypoint = 2;
        Add<RCC_Camera>("Camera");
        Add<MiniMapCamera>("MiniMapCamera").target = taxi.transform;
        // The agent comes after its controller, so each frame the destination is set before it walks.
        var pedestrian = At(Make("Pedestrian"), 10, 10).gameObject;
        pedestrian.AddComponent<PassengerController>();
        pedestrian.AddComponent<NavMeshAgent>();
    }
}
