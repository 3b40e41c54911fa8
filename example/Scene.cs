/*
 * Builds the scene in code and wires the references between its scripts. It creates a camera
 * carrying the GUI controller, and two houses whose avatars target each other. It adds four move
 * rooms with buttons that feed the player's input, a platformer character with a ladder, platform
 * and floor, and two linked doors. Each new GameObject registers itself with Engine.Objects, so
 * Host.Find can reach every object by the names given here. No script runs during Build; Start and
 * the rest begin on the next Engine.Frame, after every field set here is in place.
 */
using System.Linq;
using Assets.Scripts;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds in code the objects that the engine's scene would hold, with the values that its
    /// inspector would set.
    /// </summary>
    public static class Scene
    {
        public static void Build()
        {
            // guiController is the only script on Camera, so commands such as 'call Camera
            // ScreenShake' reach it.
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<guiController>();
            // The player house starts at x -10 with avatar id 0, the enemy at x 10 with id 1; the
            // tests expect the houses to walk back to exactly these positions.
            var playerHouse = House("PlayerHouse", 0, -10);
            var enemyHouse = House("EnemyHouse", 1, 10);
            // Each house targets the other's object, so this is done only once both exist.
            playerHouse.Target = enemyHouse.gameObject;
            enemyHouse.Target = playerHouse.gameObject;

            var rooms = new[]
            {
                Room("Forward", RoomDetector.MoveTypes.Forward), Room("Punch", RoomDetector.MoveTypes.Punch),
                Room("Block", RoomDetector.MoveTypes.Block), Room("Back", RoomDetector.MoveTypes.Back)
            };
            // Only the player's house gets rooms; the enemy's gets an empty array.
            playerHouse.Rooms = rooms.Select(r => r.gameObject).ToArray();
            enemyHouse.Rooms = new GameObject[0];
            var playerInput = new GameObject("PlayerInput");
            // The rooms are added to MoveController's list in this order: Forward, Punch, Block,
            // Back.
            playerInput.AddComponent<MoveController>().Rooms.AddRange(rooms);
            playerHouse.PlayerInput = playerInput;

            var character = WithCollider("Player");
            character.tag = "Player";
            character.AddComponent<Rigidbody2D>();
            var player = character.AddComponent<Player>();
            // With speed 5, a Horizontal axis of -0.5 gives the tests a velocity x of -2.5.
            player.speed = 5;
            // A jump sets the vertical velocity to this 8.
            character.AddComponent<Jump>().jumpVelocity = 8;
            WithCollider("Ladder").AddComponent<LadderScript>().player = player;
            WithCollider("Platform").AddComponent<ClimbThroughable>().player = player;
            WithCollider("Floor").AddComponent<FloorScript>().player = player;
            var doorA = Door("DoorA");
            var doorB = Door("DoorB");
            doorA.doorOther = doorB;
            doorB.doorOther = doorA;
        }

        private static AvatarController House(string name, int avatarId, float x)
        {
            var house = new GameObject(name) { tag = "House" };
            house.transform.position = new Vector3(x, 0, 0);
            // A house has a 3D Collider and no Collider2D, so touching two houses goes through
            // Touch's 3D path and sends OnTriggerEnter.
            house.AddComponent<Collider>();
            var avatar = house.AddComponent<AvatarController>();
            avatar.AvatarId = avatarId;
            // Parts are named house.part, such as PlayerHouse.MissSound, so the tests can find
            // them.
            avatar.RightArm = Part(name, "RightArm").gameObject;
            avatar.Legs = Part(name, "Legs").gameObject;
            avatar.HouseBackground = new GameObject(name + ".Background");
            avatar.HouseBackground.AddComponent<SpriteRenderer>();
            avatar.PunchAudioSource = new GameObject(name + ".PunchSound").AddComponent<AudioSource>();
            avatar.MissSource = new GameObject(name + ".MissSound").AddComponent<AudioSource>();
            avatar.FootstepsSource = new GameObject(name + ".Footsteps").AddComponent<AudioSource>();
            return avatar;
        }

        private static Animator Part(string house, string part)
        {
            return new GameObject(house + "." + part).AddComponent<Animator>();
        }

        private static RoomDetector Room(string move, RoomDetector.MoveTypes moveType)
        {
            var button = WithCollider(move + "Button");
            var trigger = button.AddComponent<MoveTrigger>();
            // The particles sit on the button object itself.
            trigger.MyParticles = button.AddComponent<ParticleSystem>();
            var room = WithCollider(move + "Room").AddComponent<RoomDetector>();
            room.RoomMove = moveType;
            room.MyMoveTrigger = trigger;
            return room;
        }

        private static DoorScript Door(string name)
        {
            var door = WithCollider(name);
            door.AddComponent<SpriteRenderer>();
            var script = door.AddComponent<DoorScript>();
            // This is the BoxCollider2D that WithCollider added.
            script.doorCollider = door.GetComponent<BoxCollider2D>();
            return script;
        }

        /// <summary>
        /// Every object made here has a BoxCollider2D, so any two of them can touch through the 2D
        /// trigger messages.
        /// </summary>
        private static GameObject WithCollider(string name)
        {
            var thing = new GameObject(name);
            thing.AddComponent<BoxCollider2D>();
            return thing;
        }
    }
}
