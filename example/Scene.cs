/*
 * Builds the game's scene in code on each call: colour materials, the burst, splat and ball
 * prefabs, the game state, the camera, a wheel level and a turret level, and the menu and panels
 * with their button listeners. Private serialized fields are filled by name through Program's
 * reflection helpers, as a designer would set them. The three prefabs are taken out of the scene
 * after they are built, so only their clones run. The last step runs one frame, so scripts have
 * awoken and started before the first command.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds in code the objects that the game's scene holds, with the values a designer would set.</summary>
public static class Scene
{
    /// The camera shows 16 world units of height over the screen's 1920 pixels, centred on the wheels.
    public const float WheelRadius = 4f;

    public static void Build()
    {
        // Clearing first lets Build run again on a fresh scene, with time back at zero and the
        // engine marked as not loaded.
        Engine.Clear();
        // The order must match BulletType, because BulletScript picks a ball's material as
        // _materials[(int)type]. RED is 0, which is Red, and BLUE is 3, which is Blue.
        Material[] colours = { Paint("Red", 1, 0, 0), Paint("Yellow", 1, 1, 0), Paint("Green", 0, 1, 0), Paint("Blue", 0, 0, 1) };

        GameObject burst = Make("Burst", null);
        burst.AddComponent<ParticleSystem>();
        GameObject splat = Make("Splat", null);
        DoSplat doSplat = splat.AddComponent<DoSplat>();
        foreach (string part in new[] { "_particleBall", "_particleBasket", "_particleBasketExplode" })
        {
            // Substring(9) drops the nine characters of "_particle", which names the children
            // Ball, Basket and BasketExplode.
            Set(doSplat, part, Make(part.Substring(9), splat.transform).AddComponent<ParticleSystem>());
        }
        GameObject ball = Make("Ball", null);
        ball.tag = "Bullet";
        ball.AddComponent<Renderer>();
        BulletScript bullet = ball.AddComponent<BulletScript>();
        Set(bullet, "_materials", colours);
        Set(bullet, "_splatPrefab", doSplat);
        Engine.Prefab(burst);
        Engine.Prefab(splat);
        // Once removed from Engine.objects, the prefabs never wake or update, and FindObjectOfType
        // and FindGameObjectsWithTag skip them. Instantiate's clones join the scene.
        Engine.Prefab(ball);

        GameObject gameState = Make("GameState", null);
        gameState.AddComponent<AudioSource>();
        gameState.AddComponent<AudioController>();
        GameState state = gameState.AddComponent<GameState>();
        Set(state, "_lerpDurationTowardsCanon", 1f);
        Set(state, "_shootLerpDuration", 0.5f);
        Set(state, "_gameOverParticles", burst.transform);

        // Make takes x, then z, then y. This puts the camera 20 units up the y axis, looking down
        // on the x–z plane.
        GameObject camera = Make("Camera", null, 0, 0, 20);
        // With a screen height of 1920, one pixel is 16/1920 world units. The screen centre (540,
        // 960) maps to the camera's x and z, which are both 0.
        camera.AddComponent<Camera>().orthographicSize = 8f;
        camera.AddComponent<AudioSource>();
        // The clip's place in the array is its AudioFXOrder value: HITWRONGCOLOR is 0.
        Set(camera.AddComponent<AudioFXPlayer>(), "_clips", new[] { new AudioClip { name = "HitWrongColor" } });

        GameObject wheelLevel = Make("WheelLevel", null);
        BulletTracker cannon = Cannon("Cannon", wheelLevel.transform);
        Wheel("Wheel", Make("WheelHolder", wheelLevel.transform).transform, colours);
        Spawner("Spawner", wheelLevel.transform, ball, cannon);
        Set(state, "_wheelLevel", wheelLevel);

        GameObject turretLevel = Make("TurretLevel", null);
        BulletTracker turret = Cannon("Turret", turretLevel.transform);
        // The turret's TurretController gets this level's own wheel. The wheel level's cannon has
        // no such controller.
        Set(turret.gameObject.AddComponent<TurretController>(), "_wheel", Wheel("TurretWheel", turretLevel.transform, colours));
        Spawner("TurretSpawner", turretLevel.transform, ball, turret);
        Set(state, "_turretLevel", turretLevel);

        GameObject menu = Make("Menu", null);
        Set(menu.AddComponent<UILerper>(), "_duration", 0.5f);
        menu.AddComponent<DisableButtonsScript>();
        Make("PlayButton", menu.transform).AddComponent<Button>();

        GameObject panel = Make("SettingsPanel", null);
        GameObject close = Make("CloseButton", panel.transform);
        // The lambda captures panel, so the button hides its own panel.
        close.AddComponent<Button>().onClick.AddListener(() => panel.SetActive(false));
        SwipeToClose swipe = close.AddComponent<SwipeToClose>();
        Set(swipe, "_swipeDir", new Vector2(1, 0));
        Set(swipe, "minSwipeLength", 0.2f);

        GameObject gameOver = Make("GameOverPanel", null);
        GameObject resume = Make("ContinueButton", gameOver.transform);
        resume.AddComponent<Button>().onClick.AddListener(() =>
        {
            gameOver.SetActive(false);
            // The panel is hidden before the game continues.
            state.Continue();
        });
        resume.AddComponent<DisplayPlayButton>();
        // The panel starts inactive, so its button's scripts do not run. When onGameOver makes it
        // active, SetActive wakes them.
        gameOver.SetActive(false);
        state.onGameOver.AddListener(() => gameOver.SetActive(true));

        Make("WebLink", null).AddComponent<OpenWebPageScript>();
        Make("Leaderboards", null).AddComponent<Leaderboards>();
        // This first frame sets Engine.loaded and runs Awake, OnEnable, Start and one Update.
        // Later SetActive calls depend on loaded to wake scripts.
        Engine.Frame(Engine.Step);
    }

    private static Material Paint(string name, float r, float g, float b) => new Material { name = name, color = new Color(r, g, b) };

    /// <summary>
    /// y comes last because the game plays on the x–z plane, and y is only the height.
    /// </summary>
    private static GameObject Make(string name, Transform parent, float x = 0, float z = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    private static void Set(object target, string field, object value) => Program.Set(target, Program.Member(target, field), value);

    /// A cannon facing the screen's bottom (yaw 180), its second material showing the next ball's colour.
    private static BulletTracker Cannon(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        // A yaw of 180 makes forward (sin 180°, 0, cos 180°) = (0, 0, −1), which points toward the
        // screen's bottom.
        go.transform.rotation = Quaternion.Euler(0, 180, 0);
        Material start = Paint(name + "Start", 0.5f, 0.5f, 0.5f);
        // The whole array is assigned because the materials getter returns a copy. The start
        // material sits at index 1, the index given to _materialIndex.
        go.AddComponent<Renderer>().materials = new[] { Paint(name + "Body", 0.2f, 0.2f, 0.2f), start };
        BulletTracker tracker = go.AddComponent<BulletTracker>();
        Set(tracker, "_startingMat", start);
        Set(tracker, "_materialIndex", 1);
        return tracker;
    }

    /// 16 segments, each holding a basket at yaw 180 - (22.5 i + 10.5) from the centre, coloured i % 4.
    private static WheelController Wheel(string name, Transform parent, Material[] colours)
    {
        GameObject wheel = Make(name, parent);
        BasketScript[] baskets = new BasketScript[16];
        for (int i = 0; i < baskets.Length; i++)
        {
            // Segments are 22.5° apart, so 16 of them make a full turn. For i = 0, the yaw is
            // 169.5°, so the basket sits at x = 4·sin ≈ 0.73 and z = 4·cos ≈ −3.93. For i = 8, the
            // yaw is −10.5°, which gives (−0.73, 3.93).
            double yaw = (180 - (22.5 * i + 10.5)) * Math.PI / 180;
            GameObject basket = Make("Basket" + i, Make("Segment" + i, wheel.transform).transform, WheelRadius * (float)Math.Sin(yaw), WheelRadius * (float)Math.Cos(yaw));
            // Colours cycle Red, Yellow, Green, Blue around the wheel, four times.
            basket.AddComponent<Renderer>().sharedMaterial = colours[i % 4];
            baskets[i] = basket.AddComponent<BasketScript>();
        }
        WheelController controller = wheel.AddComponent<WheelController>();
        Set(controller, "_baskets", baskets);
        return controller;
    }

    private static void Spawner(string name, Transform parent, GameObject ball, BulletTracker tracker)
    {
        GameObject spawner = Make(name, parent);
        Make("SpawnPoint", spawner.transform, -3, 7);
        // Both spawn points sit 7 units toward the screen's top, 3 units either side of the
        // centre, inside the 8-unit half-height.
        Make("SpawnPoint", spawner.transform, 3, 7);
        SpawnManager manager = spawner.AddComponent<SpawnManager>();
        Set(manager, "_bulletPrefab", ball.transform);
        Set(manager, "_bulletTracker", tracker);
    }
}
