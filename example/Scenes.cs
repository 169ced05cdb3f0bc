/*
 * Builds one of two scenes in PlayerLoop's running scene, each begun with Clear so objects, frame
 * count and input start empty. Make places named, tagged objects relative to a parent, Box gives
 * them box colliders and Clips makes short named sounds; the builders then wire the scripts'
 * fields to these parts. Objects meant to be spawned are built first, then taken out of the
 * running scene with MakePrefab and only referenced or copied with Instantiate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built from the scripts of src/ with their fields wired as the scenes would.
/// The art is blank: named objects, and clips with a name and a length.
/// </summary>
public static class Scenes
{
    /// <summary>The one-dog level: NextLevel switches the dog's PlayerMove on.</summary>
    public static void Park()
    {
        PlayerLoop.Clear();
        GameObject dog = Make("Dog", 0, 0.5f, 0, null, "Doggo");
        Box(dog, false);
        dog.AddComponent<Rigidbody>();
        var move = dog.AddComponent<PlayerMove>();
        // A disabled script still gets Awake, but PlayerLoop gives it Start, updates and physics
        // messages only after something enables it.
        move.enabled = false;
        move.moveSpeed = 15;
        move.animator = dog.AddComponent<Animator>();
        move.tailAnimator = Make("Tail", 0, 0.3f, -0.6f, dog).AddComponent<Animator>();
        move.bark = dog.AddComponent<AudioSource>();
        move.barksounds = Clips("bark", 3);
        move.dogSteps = dog.AddComponent<AudioSource>();
        move.dogWalking = Clips("step", 3);
        move.dogRunning = dog.AddComponent<AudioSource>();
        move.dogWalkingSteps = Clips("pant", 2);
        move.renderers = new[] { Make("Left trail", -0.3f, 0, -0.5f, dog), Make("Right trail", 0.3f, 0, -0.5f, dog) };
        foreach (GameObject trail in move.renderers)
        {
            trail.AddComponent<TrailRenderer>().enabled = false;
        }
        GameObject leg = Make("Leg", 0, 0, 0, dog);
        leg.AddComponent<LineRenderer>();
        var legs = leg.AddComponent<DrawLegs>();
        legs.origin = Make("Hip", 0.3f, 0, 0.3f, dog).transform;
        legs.knee = Make("Knee", 0.4f, -0.25f, 0.4f, dog).transform;
        legs.destination = Make("Paw", 0.3f, -0.5f, 0.3f, dog).transform;
        Box(Make("Blep", 0, 0, 0.8f, dog, "Blep"), true, 0.6f);
        GameObject ball = Make("Ball", 0, 0.5f, 1.2f);
        Box(ball, false, 0.4f);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Pickupable>().hand = Make("Hand", 0, 0.2f, 0.6f, dog);

        GameObject ui = Make("UI", 0, 0, 0);
        var next = ui.AddComponent<NextLevel>();
        next.UIAnim = ui.AddComponent<Animator>();
        next.Doggo = dog;
        Make("Game", 0, 0, 0).AddComponent<QuitGame>();
        Box(Make("Ground", 0, -0.5f, 0), false, 300, 1, 300);

        GameObject splash = Make("Splash", 0, 0, 0);
        splash.AddComponent<Destroy>().lifetime = 1;
        // From here Splash is a prefab, so the ParticleSystem added to it below isn't live and
        // waterParticles points at the prefab's particles.
        PlayerLoop.MakePrefab(splash);
        GameObject water = Make("Water", -10, 0, 0, null, "Water");
        Box(water, true, 6, 1, 6);
        var waterSplash = water.AddComponent<WaterSplash>();
        waterSplash.waterParticles = splash.AddComponent<ParticleSystem>();
        waterSplash.water = water.AddComponent<AudioSource>();
        waterSplash.water2 = water.AddComponent<AudioSource>();
        waterSplash.splashes = Clips("splash", 3);
        waterSplash.splash = Clips("plunge", 1)[0];
        waterSplash.playerMove = move;

        foreach (var (x, z) in new[] { (40, 40), (-40, 30), (30, -40) })
        {
            Box(Make("Landing zone", x, 0.2f, z, null, "LZone"), true, 4);
        }
        GameObject flock = Make("Flock", 0, 0, 0);
        for (int i = 0; i < 3; i++)
        {
            GameObject bird = Make("Bird", i * 1.5f, 0.44f, 0, flock);
            Box(bird, true, 4);
            bird.AddComponent<NavMeshAgent>();
            bird.AddComponent<AudioSource>();
            var flyAway = bird.AddComponent<FlyAway>();
            flyAway.animator = bird.AddComponent<Animator>();
            flyAway.birdAnimator = Make("Bird model", 0, 0, 0, bird).AddComponent<Animator>();
            flyAway.birdCollider = Box(Make("Bird body", 0, 0, 0, bird), false, 0.4f);
            flyAway.flutters = Clips("flutter", 2);
        }
        // The birds' fields are set before MakePrefab so Instantiate carries them over, remapped
        // to the copy's own animators and bodies. The copy's birds land at (6, 0.2, 0), (7.5, 0.2,
        // 0) and (9, 0.2, 0): the flock's -0.24 plus each bird's local 0.44.
        PlayerLoop.MakePrefab(flock);
        Object.Instantiate(flock, new Vector3(6, -0.24f, 0), Quaternion.identity);
        // The list holds the prefab, not the copy spawned above.
        Make("Flocks", 0, 0, 0).AddComponent<RandomizeFlockPos>().Flocks = new List<GameObject> { flock };

        GameObject leash = Make("Leash", 0, 0.5f, -3);
        Box(leash, false);
        leash.AddComponent<Grabbed>().particles = leash.AddComponent<ParticleSystem>();
        Camera(dog);
    }

    /// <summary>
    /// The two-dog battle. Both dogs are tagged Doggo and each has a part tagged Doggo1, so dog A's
    /// bark (P) reaches dog B and dog B's bark (joystick button 12) reaches dog A's part.
    /// </summary>
    public static void Bork()
    {
        PlayerLoop.Clear();
        GameObject particles = Make("Bark particles", 0, 0, 0);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Destroy>().lifetime = 1;
        PlayerLoop.MakePrefab(particles);
        // Dog adds birbControls1 only when second is true, so each cast matches what its call
        // returns.
        var a = (birbControls)Dog("Doggo A", -3, false, particles);
        var b = (birbControls1)Dog("Doggo B", 3, true, particles);
        a.borkColliderScript.doggo2 = true;
        b.borkColliderScript.doggo1 = true;
        foreach (BorkCollider bork in new[] { a.borkColliderScript, b.borkColliderScript })
        {
            // Both bark colliders hold the same pair of controls; only the doggo1 and doggo2 flags
            // set above differ between them.
            bork.dogControls = a;
            bork.dogControls1 = b;
        }
        Box(Make("Wall", 0, 0.5f, 6, null, "Wall"), false, 20, 2, 1);
        Make("Game", 0, 0, 0).AddComponent<QuitGame>();
        Camera(a.gameObject, b.gameObject);
    }

    /// <summary>A dog facing the other, with its bark range ahead, and its timers and icons.</summary>
    static MonoBehaviour Dog(string name, float x, bool second, GameObject particles)
    {
        GameObject dog = Make(name, x, 0.5f, 0, null, "Doggo");
        Box(dog, second);
        // Kinematic keeps the physics step from moving the dog by its velocity.
        dog.AddComponent<Rigidbody>().isKinematic = true;
        dog.AddComponent<Animator>();
        Box(Make(name + " body", 0, 0, 0, dog, "Doggo1"), true);
        Box(Make(name + " scruff", 0, 0, -0.3f, dog, "Grabbable"), true, 0.5f);
        // The range is placed before the dog is turned at the end, so the turn carries it round.
        // For dog A at x -3, facing +x, its centre ends at x -0.5, and the 3-wide box spans -2 to
        // 1.
        GameObject range = Make(name + " bark range", 0, 0, 2.5f, dog);
        Box(range, true, 3);
        var bork = range.AddComponent<BorkCollider>();
        bork.particles = particles;
        bork.borkIcon = Make(name + " bark icon", 0, 0, 0);
        bork.borkTimerText = Make(name + " bark timer", 0, 0, 0).AddComponent<Text>();
        // dynamic binds these field assignments at run time, so the same lines fill whichever of
        // the two control types was added.
        dynamic controls = second ? dog.AddComponent<birbControls1>() : dog.AddComponent<birbControls>();
        controls.particles = Make(name + " dust", 0, -0.5f, 0, dog).AddComponent<ParticleSystem>();
        controls.dashTrail = Make(name + " dash trail", 0, 0, -0.5f, dog);
        controls.dashTimerText = Make(name + " dash timer", 0, 0, 0).AddComponent<Text>();
        controls.dashIcon = Make(name + " dash icon", 0, 0, 0);
        controls.borkColliderScript = bork;
        // Facing (-x, 0, 0) turns each dog toward the other, since the two sit at x -3 and 3.
        dog.transform.forward = new Vector3(-x, 0, 0);
        return controls;
    }

    static void Camera(params GameObject[] followers)
    {
        GameObject camera = Make("Camera", 0, 30, -30);
        camera.transform.forward = new Vector3(0, -1, 1);
        camera.AddComponent<GameCamera>().followers = followers.ToList();
    }

    static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // The parent is set first because its setter keeps the world position; localPosition then
        // makes x, y, z relative to the parent. In the other order the object would stay at world
        // (x, y, z).
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static Collider Box(GameObject owner, bool trigger, float x = 1, float y = 0, float z = 0)
    {
        var box = owner.AddComponent<Collider>();
        box.isTrigger = trigger;
        // A y or z of 0 stands for x, so Box(o, t, 4) gives a cube of side 4, Box(o, t, 300, 1,
        // 300) a 300 by 300 slab 1 high, and the defaults a unit cube.
        box.size = new Vector3(x, y == 0 ? x : y, z == 0 ? x : z);
        return box;
    }

    /// <summary>
    /// Clips("bark", 3) gives bark1, bark2 and bark3, each 0.3 s long, so a source playing one
    /// reads as playing for 15 frames of 0.02 s.
    /// </summary>
    static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i, length = 0.3f }).ToArray();
}
