/*
 * xUnit tests drive the example scene through Host with typed commands. They then check the drawn
 * texts, the console log and component fields. Console output is redirected into a StringWriter
 * before the Host is made. That way the first screen, script logs and values returned by call all
 * land in _log. Engine is static, so each test relies on the Host constructor's Engine.Reset to
 * start from a fresh scene. The helpers look objects up by name through Host.Find and read their
 * components.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the example's scene and types lines into it, as a player would.
    /// </summary>
    public class JobTests
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly Host _host;

        public JobTests()
        {
            // Redirecting before the Host exists puts its opening screen in _log too.
            Console.SetOut(_log);
            _host = new Host();
        }

        private void Type(params string[] lines)
        {
            foreach (var line in lines)
            {
                _host.Execute(line);
            }
        }

        private static T Get<T>(string name)
        {
            // Gives the object's first component of type T, or null if it has none.
            return Host.Find(name).GetComponent<T>();
        }

        private static float X(string name)
        {
            return Get<Transform>(name).position.x;
        }

        private static float VelocityY
        {
            get { return Get<Rigidbody2D>("Player").velocity.y; }
        }

        [Fact]
        public void MenusShowTheirTextsAndRunAwayQuits()
        {
            // At start the menu's four buttons are the whole screen, in drawing order.
            Assert.Equal(new[] { "[Start Fight]", "[How to Play]", "[Jam Credits]", "[Run Away]" }, Engine.Drawn);
            Type("click How to Play");
            Assert.StartsWith("[How to Play:", Engine.Drawn[0]);
            // Each click runs its own frame, so Back returns to the menu before Jam Credits is
            // clicked.
            Type("click Back", "click Jam Credits");
            Assert.StartsWith("[Global Game Jam 2019", Engine.Drawn[0]);
            Type("click Back");
            Assert.Equal("[Start Fight]", Engine.Drawn[0]);
            Type("click Run Away");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void StartFightResetsHealthAndSendsTheEnemy()
        {
            // wait 0.2 is 10 frames: with no input the player house stays at -10 while the enemy
            // house has moved toward it.
            Type("click Start Fight", "wait 0.2");
            Assert.Equal(new[] { "Player 1: 10", "Player 2: 10" }, Engine.Drawn);
            Assert.Equal(-10, X("PlayerHouse"));
            Assert.True(X("EnemyHouse") < 10);
        }

        [Fact]
        public void RoomButtonFiresOncePerCooldownAndRearms()
        {
            var room = Get<RoomDetector>("PunchRoom");
            var particles = Get<ParticleSystem>("PunchButton");
            // Entering the button activates its room at once and stops the button's particles.
            Type("enter PunchButton Player");
            Assert.True(room.MoveActivated);
            Assert.True(particles.isStopped);
            // Reading the move clears the room, and re-entering right away does not activate it
            // again.
            Type("call PlayerInput GetPlayerMove", "exit PunchButton Player", "enter PunchButton Player");
            Assert.Contains("GetPlayerMove returned Punch", _log.ToString());
            Assert.False(room.MoveActivated);
            // After the cooldown has passed the button activates the room again, but its particles
            // restart only once the move is read.
            Type("wait 0.5", "exit PunchButton Player", "enter PunchButton Player", "wait 0.6");
            Assert.True(room.MoveActivated);
            Assert.True(particles.isStopped);
            Type("call PlayerInput GetPlayerMove");
            Assert.False(particles.isStopped);
        }

        [Fact]
        public void PlayerHouseRunsStepsBackAndWalksHomeInAFight()
        {
            // Over 0.5 s, 25 frames, the forward move carries the player house right of -10.
            Type("click Start Fight", "enter ForwardButton Player", "wait 0.5");
            var forward = X("PlayerHouse");
            Assert.True(forward > -10);
            // Block moves the house back from where Forward left it.
            Type("enter BlockButton Player", "wait 0.2");
            Assert.True(X("PlayerHouse") < forward);
            // Assert.Equal can test -10 exactly because MoveTowards lands exactly on its target
            // once within one step.
            Type("enter BackButton Player", "wait 2");
            Assert.Equal(-10, X("PlayerHouse"));
        }

        [Fact]
        public void EnemyTakesAMoveEveryHalfSecond()
        {
            string[] moves = { "Moving Towards (0)", "Punching (1)", "Backing Away (3)",
                "We don't have a block, defaulting to stepping back!" };
            Type("click Start Fight");
            // Clearing the log leaves only the lines logged during the 2 s, which is 100 frames or
            // four half-second moves; any of the four known move lines counts.
            _log.GetStringBuilder().Clear();
            Type("wait 2");
            Assert.Equal(4, _log.ToString().Split(Environment.NewLine).Count(moves.Contains));
        }

        [Fact]
        public void PunchMissesOutOfRangeAndHitsInRange()
        {
            var enemy = Get<AvatarController>("EnemyHouse");
            // Out of range, the punch plays the miss sound and health stays 10.
            Type("click Start Fight", "enter PunchButton Player", "wait 0.02");
            Assert.True(Get<AudioSource>("PlayerHouse.MissSound").isPlaying);
            Assert.Equal(10, enemy.GetHealth());

            // Touching the houses puts them in range, and the enemy's footsteps stop.
            Type("wait 0.5", "enter PlayerHouse EnemyHouse");
            Assert.False(Get<AudioSource>("EnemyHouse.Footsteps").isPlaying);
            // Exit and enter again re-press the button after its cooldown; this punch hits, so
            // health drops from 10 to 9.
            Type("exit PunchButton Player", "enter PunchButton Player", "wait 0.02");
            Assert.Equal(9, enemy.GetHealth());
            Assert.Contains("Player 2: 9", Engine.Drawn);
            Assert.True(Get<AudioSource>("PlayerHouse.PunchSound").isPlaying);
            // The hit tints the enemy background so green drops below 0.5, and after 1 s it is
            // back above 0.99.
            Assert.True(Get<SpriteRenderer>("EnemyHouse.Background").color.g < 0.5f);
            Type("wait 1");
            Assert.True(Get<SpriteRenderer>("EnemyHouse.Background").color.g > 0.99f);
        }

        [Fact]
        public void FightEndsInWinOrLoseAndHousesWalkHome()
        {
            // Taking 10 health from the enemy's 10 ends the fight, and the next frame shows the
            // win text.
            Type("click Start Fight", "wait 0.5", "call EnemyHouse DecrementHealth 10", "wait 0.02");
            Assert.Equal("[You Win! Thanks for playing!]", Engine.Drawn[0]);
            Type("wait 3");
            Assert.Equal(10, X("EnemyHouse"));
            Assert.Equal(-10, X("PlayerHouse"));
            // Back then Start Fight begins a new fight with both healths at 10.
            Type("click Back", "click Start Fight");
            Assert.Equal(new[] { "Player 1: 10", "Player 2: 10" }, Engine.Drawn);
            Type("call PlayerHouse DecrementHealth 10", "wait 0.02");
            Assert.Equal("[You lose! Thanks for playing!]", Engine.Drawn[0]);
        }

        [Fact]
        public void HitOnPlayerHouseShakesTheCameraUntilItDecays()
        {
            // A hit on the player house shakes the camera even outside a fight; after 1 s, 50
            // frames, the rotation is exactly zero again.
            Type("call PlayerHouse DecrementHealth 1");
            Assert.NotEqual(Vector3.zero, Get<Transform>("Camera").localRotation.eulerAngles);
            Type("wait 1");
            Assert.Equal(Vector3.zero, Get<Transform>("Camera").localRotation.eulerAngles);
        }

        [Fact]
        public void OwnPunchShakesLightlyAndShakeIsCapped()
        {
            Type("click Start Fight", "enter PlayerHouse EnemyHouse", "enter PunchButton Player", "wait 0.02");
            var light = Get<Transform>("Camera").localRotation.eulerAngles;
            Assert.NotEqual(Vector3.zero, light);
            // The player's own punch shakes by at most 0.25 degrees on x and z.
            Assert.True(Math.Abs(light.x) <= 0.25f && Math.Abs(light.z) <= 0.25f);
            for (var i = 0; i < 20; i++)
            {
                // Intensity 500 is capped at 300, which decays to 285 before the shake: ±14.25°.
                Type("call Camera ScreenShake 1");
                var angles = Get<Transform>("Camera").localRotation.eulerAngles;
                Assert.True(Math.Abs(angles.x) <= 14.25f && Math.Abs(angles.z) <= 14.25f);
            }
        }

        [Fact]
        public void CharacterWalksAndClimbsOnlyOnTheLadder()
        {
            var player = Get<Player>("Player");
            Type("axis Horizontal -0.5");
            Assert.Equal(-2.5f, Get<Rigidbody2D>("Player").velocity.x);
            // The Vertical axis does nothing off the ladder.
            Type("axis Horizontal 0", "axis Vertical 1");
            Assert.Equal(0, VelocityY);
            Assert.False(player.climbing);
            // On the ladder, Vertical 1 climbs at speed 5 and the platform's collider is off so
            // the character can pass through it.
            Type("enter Ladder Player");
            Assert.True(player.climbing);
            Assert.Equal(5, VelocityY);
            Assert.False(Get<BoxCollider2D>("Platform").enabled);
            Type("exit Ladder Player");
            // Leaving the ladder ends onStairs and turns the platform's collider back on.
            Assert.False(player.onStairs);
            Assert.True(Get<BoxCollider2D>("Platform").enabled);
        }

        [Fact]
        public void JumpsTwiceAtMostUntilVerticalVelocityIsZero()
        {
            // The first press sets 8; a second press one frame later still jumps, and a third does
            // not, so the velocity falls below 8.
            Type("key space");
            Assert.Equal(8, VelocityY);
            Type("wait 0.02", "key space");
            Assert.Equal(8, VelocityY);
            Type("wait 0.02", "key space");
            Assert.True(VelocityY < 8);
            // Standing still on the ladder brings the vertical velocity to 0.
            Type("enter Ladder Player", "axis Vertical 1", "axis Vertical 0");
            Assert.Equal(0, VelocityY);
            Type("key space");
            Assert.Equal(8, VelocityY);
            // Holding space while rising keeps off the low-jump gravity.
            Type("enter Ladder Player", "axis Vertical 1", "axis Vertical 0", "exit Ladder Player", "hold space", "wait 0.1");
            // The Rigidbody2D stub runs no physics, so over these 5 frames only the scripts change
            // velocity.y, and it stays exactly 8.
            Assert.Equal(8, VelocityY);
            Type("release space");
            Assert.True(VelocityY < 8);
        }

        [Fact]
        public void ReturnAtADoorOpensItAndClosesTheOther()
        {
            var doorA = Get<DoorScript>("DoorA");
            var doorB = Get<DoorScript>("DoorB");
            // The Floor at door B is not the player, so Return leaves the door shut.
            Type("enter DoorB Floor", "key return");
            Assert.False(doorB.isOpen);
            // With the player at door A, Return opens it, disables its collider and hides its
            // sprite.
            Type("enter DoorA Player", "key return");
            Assert.True(doorA.isOpen);
            Assert.False(doorA.doorCollider.enabled);
            Assert.False(Get<SpriteRenderer>("DoorA").enabled);
            // Opening door B closes door A and restores its collider and sprite.
            Type("exit DoorA Player", "enter DoorB Player", "key return", "wait 0.02");
            Assert.True(doorB.isOpen);
            Assert.False(doorA.isOpen);
            Assert.True(doorA.doorCollider.enabled);
            Assert.True(Get<SpriteRenderer>("DoorA").enabled);
        }

        [Fact]
        public void MoveControllerReadsEachActivatedRoomOnce()
        {
            var moves = Get<MoveController>("PlayerInput");
            // With no room activated the move is Stop.
            Assert.Equal("Stop", moves.GetPlayerMove());
            // Back is entered before Forward, yet Forward is read first; each activated room is
            // read once, and then the move is Stop.
            Type("enter BackButton Player", "enter ForwardButton Player");
            Assert.Equal("Forward", moves.GetPlayerMove());
            Assert.Equal("Back", moves.GetPlayerMove());
            Assert.Equal("Stop", moves.GetPlayerMove());
            Assert.Equal("Forward", moves.GetCurrentRoom());
        }
    }
}
