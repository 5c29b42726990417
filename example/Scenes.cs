// The scenes of the game, built in code on the Unity stand-in in place of Unity's scene files, in
// the build order of ControllerScript: 0 the menu, 1 the game, 2 the credits. Art is blank
// placeholder sprites.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer of the floors; each player's feet search the mask 1 &lt;&lt; 8, which is 256, so only
    /// floor colliders count as ground.
    /// </summary>
    const int Ground = 8;

    public static void Register()
    {
        // Clearing first lets Register run more than once and still leave three scenes; their
        // order in the list is their build index.
        Host.Scenes.Clear();
        Host.Scenes.AddRange(new Action[] { Menu, Game, Credits });
        // Each wave is made in the current scene, and AddResource takes it and its child out
        // again, so only copies made from the resource act. Side 0 is the left wave and side 1 the
        // right.
        Host.AddResource("SoundWaveObjectL", Wave("SoundWaveObjectL", 0));
        Host.AddResource("SoundWaveObjectR", Wave("SoundWaveObjectR", 1));
    }

    /// <summary>
    /// The whole menu is one object; the host calls its ControllerScript methods as the menu's
    /// buttons.
    /// </summary>
    static void Menu() => Make("Menu", 0, 0).AddComponent<ControllerScript>();

    static void Credits()
    {
        // The credits reuse an object named Menu with a ControllerScript, so the same calls, such
        // as GoBack, work here.
        Make("Menu", 0, 0).AddComponent<ControllerScript>();
        var fade = Make("Fade", 0, 0);
        // A 4 by 4 texture, 16 pixels, for FadeScript to clear.
        Art(fade, "credits").sprite.texture = new Texture2D(4, 4);
        fade.AddComponent<FadeScript>();
    }

    /// <summary>Floor 0 holds the players, key 1, door 1 and the stairs up; floor 1, 3.26 higher,
    /// the stairs down, the enemy on the second screen and the victory zone past it.</summary>
    static void Game()
    {
        var cam = Make("Main Camera", 0, 0);
        // Camera.main finds the camera by this tag.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        // The camera's AudioSource is already playing when the scene is built.
        cam.AddComponent<AudioSource>().Play();
        // Two solid boxes 0.1 wide, 2.4 to the left and right of the camera's centre, stand for
        // the screen edges and move with the camera.
        Box(cam, 0.1f, 3, false, -2.4f);
        Box(cam, 0.1f, 3, false, 2.4f);
        var logic = cam.AddComponent<CameraLogic>();
        for (int floor = 0; floor < 2; floor++)
        {
            // Floors at y -1.5 and 1.76, centred on x 2.35 and 9.5 wide, so each spans x -2.4 to
            // 7.1; their layer makes them ground.
            var ground = Make("Floor" + floor, 2.35f, -1.5f + 3.26f * floor);
            ground.layer = Ground;
            Box(ground, 9.5f, 0.2f);
            Art(ground, "floor");
        }
        // Only player 1 is handed to CameraLogic.
        logic.player = Player(1, -1.8f);
        Player(2, -1.4f);

        var key = Make("Key1", -0.8f, -1.25f);
        key.tag = "Item1";
        Box(key, 0.2f, 0.2f, true);
        Art(key, "key");
        var door = Make("Door1", 0.2f, -1.1f);
        Box(door, 0.2f, 0.6f);
        Art(door, "door-closed");
        // The trigger is a child of the door at the same place, but 0.8 wide against the door's
        // 0.2, so a player reaches it before touching the door itself.
        var doorTrigger = Make("DoorTrigger1", 0.2f, -1.1f, door.transform);
        Box(doorTrigger, 0.8f, 0.6f, true);
        var opener = doorTrigger.AddComponent<DoorDisable>();
        opener.pai = door;
        opener.doorNumber = 1;
        opener.OpenDoorSprite = new Sprite { name = "door-open" };

        // The stairs up stand on floor 0 and lead to a point on floor 1; the stairs down lead back
        // from floor 1 to floor 0.
        Stair("Up", 1.4f, -1.25f, 1.0f, 2.26f, cam);
        Stair("Down", 0.4f, 2.01f, -0.5f, -1.0f, cam);

        var enemy = Make("Enemy", 3.8f, 2.06f);
        Box(enemy, 0.4f, 0.4f);
        enemy.AddComponent<HitEnemy>();
        // The stun trigger, 1.2 wide, and the patrol trigger, 2 wide, are children of the enemy,
        // so they move with it.
        var stun = Make("EnemyStun", 3.8f, 2.06f, enemy.transform);
        Box(stun, 1.2f, 0.6f, true);
        stun.AddComponent<AudioSource>();
        var script = stun.AddComponent<EnemyScript>();
        script.enemy = enemy;
        script.deathFrequency = 2;
        script.spriteRenderer = Art(enemy, "enemy");
        script.qtdWaveShow = stun.AddComponent<Text>();
        var patrol = Make("EnemyPatrol", 3.8f, 2.06f, enemy.transform);
        Box(patrol, 2, 0.6f, true);
        patrol.AddComponent<EnemyPatrolScript>().enemy = script;

        var victory = Make("Victory", 6.4f, 2.01f);
        Box(victory, 0.4f, 0.6f, true);
        victory.AddComponent<AudioSource>();
        victory.AddComponent<VictoryScript>();
        Art(victory, "victory");
    }

    static GameObject Player(int number, float x)
    {
        var p = Make("Player" + number, x, -1.25f);
        p.tag = "Player";
        p.AddComponent<Animator>();
        p.AddComponent<AudioSource>();
        Art(p, "mammoth");
        p.AddComponent<Rigidbody2D>();
        Box(p, 0.3f, 0.3f);
        // The feet are a child 0.15 below the body, at y -1.4 against -1.25, and carry the
        // DetecGround that charControl reads through detectGround.
        var feet = Make("DetecGround" + number, x, -1.4f, p.transform);
        feet.AddComponent<DetecGround>().layers = 1 << Ground;
        var control = p.AddComponent<charControl>();
        control.player = number;
        control.detectGround = feet;
        return p;
    }

    static void Stair(string direction, float x, float y, float toX, float toY, GameObject cam)
    {
        var s = Make("Stairs" + direction, x, y);
        Box(s, 0.4f, 0.6f, true);
        Art(s, "stairs");
        var stairs = s.AddComponent<Stairs>();
        stairs.direction = direction;
        stairs.camera = cam;
        // The destination is a bare object; Stairs only takes its transform.
        stairs.destino = Make("Destino" + direction, toX, toY).transform;
    }

    static GameObject Wave(string name, int side)
    {
        var wave = Make(name, 0, 0);
        wave.tag = "Wave";
        Box(wave, 0.3f, 0.3f, true);
        var sprite = Make("WaveSprite", 0, 0, wave.transform);
        Art(sprite, "wave");
        var shot = wave.AddComponent<WaveShot>();
        // leftRigth gives the side; the art sits on a child that WaveShot holds as sprite.
        shot.leftRigth = side;
        shot.sprite = sprite;
        return wave;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var g = new GameObject(name);
        // The parent is set before the position, so x and y are world coordinates even for
        // children.
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y);
        return g;
    }

    static void Box(GameObject g, float width, float height, bool trigger = false, float offsetX = 0)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Only a horizontal offset is used, for the screen edges.
        box.offset = new Vector2(offsetX, 0);
        box.isTrigger = trigger;
    }

    static SpriteRenderer Art(GameObject g, string sprite)
    {
        var r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite { name = sprite };
        return r;
    }
}
