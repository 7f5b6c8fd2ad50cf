// The engine's part of the game's arena scene: the objects a scene would hold, linked as the
// scene links them. It holds no game logic; the game's own classes do all the work.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Arena
{
    public GameObject Cube, Controller, Player, AI, PlayerGoal, AIGoal;
    public List<GameObject> Blocks = new List<GameObject>();

    /// <summary>
    /// Builds the scene in one pass, wiring each script to its goals, texts, cameras and rivet
    /// templates by direct field assignment.
    /// </summary>
    public static Arena Build()
    {
        var a = new Arena();
        // A 32-unit cube centred on the origin, so its top face is at y = 16, the floor everything
        // else is placed on.
        a.Cube = Solid("Cube", Vector3.zero, 32);
        a.Cube.tag = "Cube";
        a.Cube.AddComponent<Wall>();

        a.Controller = new GameObject("GameController") { tag = "GameController" };
        PlayerControl control = a.Controller.AddComponent<PlayerControl>();
        a.PlayerGoal = Goal("PlayerGoal", new Vector3(-8, 20, 10));
        a.AIGoal = Goal("AIGoal", new Vector3(8, 20, 10));
        // SetPlayerMenuScore finds a goal with IndexOf and writes the score Text at that same
        // index, so this order pairs PlayerGoal with PlayerScore at 0 and AIGoal with AIScore at
        // 1.
        control.playerGoals.AddRange(new[] { a.PlayerGoal, a.AIGoal });
        control.playerScores.Add(Child(a.Controller, "PlayerScore", Vector3.zero).AddComponent<Text>());
        control.playerScores.Add(Child(a.Controller, "AIScore", Vector3.zero).AddComponent<Text>());

        // Each unit block's centre is at y = 16.5, so its bottom rests on the cube's top face at
        // 16.
        foreach (Vector3 p in new[] { new Vector3(-8, 16.5f, 0), new Vector3(8, 16.5f, 0), new Vector3(0, 16.5f, 6) })
        {
            GameObject block = Solid("Block", p, 1);
            block.tag = "Block";
            // The engine step adds Physics.gravity only where useGravity is set, so these blocks
            // get no world-down pull from it.
            block.AddComponent<Rigidbody>().useGravity = false;
            block.AddComponent<ArtificialGravity>();
            block.AddComponent<TreasureTroveToken>();
            a.Blocks.Add(block);
        }

        a.Player = Character<playerMovementt>("Player", new Vector3(-8, 17, -8));
        // Only the player's camera is tagged MainCamera, so Camera.main, which takes the first
        // enabled camera with that tag, gives the player's view.
        a.Player.GetComponentInChildren<Camera>().tag = "MainCamera";
        PlayerScript gun = a.Player.AddComponent<PlayerScript>();
        gun.cam = a.Player.GetComponentInChildren<Camera>().gameObject;
        gun.projectile = Rivet<Projectile>();
        gun.player = a.Player;

        a.AI = Character<AIMovement>("AI", new Vector3(8, 17, -8));
        // TurnOnRagdoll fetches AIMovement and Animator from this same object, and Character has
        // already added both.
        a.AI.AddComponent<RagdollSwitch_AI>();
        a.AI.GetComponentInChildren<Camera>().gameObject.AddComponent<TestAICameraSmooth>();
        JumpFinding finder = a.AI.AddComponent<JumpFinding>();
        finder.goal = a.AIGoal;
        finder.cam = a.AI.GetComponentInChildren<Camera>().gameObject;
        PlayerScript_AI aiGun = a.AI.AddComponent<PlayerScript_AI>();
        aiGun.cam = finder.cam;
        aiGun.projectile = Rivet<Projectile_AI>();
        aiGun.player = a.AI;
        return a;
    }

    // Box-shaped scenery with a collider and a renderer.
    public static GameObject Solid(string name, Vector3 position, float size)
    {
        GameObject g = GameObject.CreatePrimitive(PrimitiveType.Cube);
        g.name = name;
        g.transform.position = position;
        g.transform.localScale = Vector3.one * size;
        return g;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    // A goal's trigger sits on the Ignore Raycast layer around a solid post that rivets hold to.
    static GameObject Goal(string name, Vector3 position)
    {
        var goal = new GameObject(name);
        goal.transform.position = position;
        goal.layer = 2;
        BoxCollider zone = goal.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        // The trigger is 6 units wide around the goal centre at y = 20, so it spans y 17 to 23,
        // while the 2-unit post inside spans 19 to 21.
        zone.size = Vector3.one * 6;
        goal.AddComponent<GoalCylinderScript>();
        Solid("Post", position, 2).transform.SetParent(goal.transform);
        // ScoreDisplay writes the Text on its own object, so both must share this child, and
        // Program.cs reads the score back through it.
        Child(goal, "ScoreDisplay", Vector3.up * 4).AddComponent<Text>().gameObject.AddComponent<ScoreDisplay>();
        return goal;
    }

    // A rivet prefab: Rigidbody, box collider, renderer, Gravity and the shooter's projectile.
    public static GameObject Rivet<T>() where T : Projectile
    {
        // MakePrefab takes the rivet and any children out of the scene, so this cube is a template
        // for copies rather than a live object.
        GameObject rivet = Engine.MakePrefab(Solid("Rivet", Vector3.zero, 0.2f));
        rivet.tag = "Rivet";
        rivet.AddComponent<Rigidbody>();
        rivet.AddComponent<Gravity>();
        rivet.AddComponent<T>();
        return rivet;
    }

    // A body standing on the cube, with its head, camera and jump icon linked to its movement.
    public static GameObject Character<T>(string name, Vector3 position) where T : AIMovement
    {
        var body = new GameObject(name) { tag = "Player" };
        body.transform.position = position;
        body.AddComponent<Rigidbody>();
        // A 1 × 2 × 1 box, so with the body centred at y = 17 its bottom sits on the cube's top at
        // 16.
        body.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        body.AddComponent<Animator>();
        T move = body.AddComponent<T>();
        move.head = Child(body, "Head", Vector3.up * 0.8f);
        move.camGyro = move.head;
        move.cam = Child(body, "Camera", Vector3.up * 0.8f);
        move.cam.AddComponent<Camera>();
        move.cam.transform.localRotation = Quaternion.Euler(20, 0, 0);
        GameObject icon = Child(body, "JumpIcon", Vector3.forward * 5);
        icon.AddComponent<JumpTarget>();
        icon.AddComponent<MeshRenderer>();
        // 1.1 is a little more than the collider's half-height of 1.
        move.groundedDistance = move.rotationGroundedDistance = 1.1f;
        return body;
    }
}
