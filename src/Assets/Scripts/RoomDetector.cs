/*
 * Turns a MoveTrigger press into a MoveActivated flag, then runs a cooldown before the trigger can
 * fire again. Update polls the trigger each frame, and AvatarController or MoveController clear
 * MoveActivated when they use it. The room's particles play only while it is ready and no move is
 * pending.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts
{
    public class RoomDetector : MonoBehaviour
    {
        /// <summary>
        /// Tracks whether a 2D collider is inside the room, and is set only by the trigger
        /// callbacks below.
        /// </summary>
        public bool InRoom;
        public bool MoveActivated;
        public float CooldownTime = .5f;
        public MoveTypes RoomMove;
        public enum MoveTypes
        {
            Block = 1, Punch = 2, Forward = 3, Back = 4
        }

        public MoveTrigger MyMoveTrigger;
        private float _nextReadyTime;
        private bool _waitingOnCooldown = false;

        // Use this for initialization
        [UsedImplicitly]
        private void Start()
        {
        }

        // Update is called once per frame
        [UsedImplicitly]
        private void Update()
        {
            if (!MyMoveTrigger.IsActive && !_waitingOnCooldown)
            {
                //start waiting for the cooldown
                _waitingOnCooldown = true;
                // With the default 0.5 cooldown, a press seen at time 3.0 re-arms the trigger on
                // the first frame after 3.5.
                _nextReadyTime = Time.time + CooldownTime;
                MyMoveTrigger.MyParticles.Stop();
                print("Move (" + RoomMove + ") activated. nextReadyTime " + _nextReadyTime);
                MoveActivated = true;
            }
            else if (_waitingOnCooldown && Time.time > _nextReadyTime)
            {
                print("Cooldown time is over (" +Time.time + "). Activating triggers");
                MyMoveTrigger.IsActive = true;
                _waitingOnCooldown = false;
            }

            // Particles restart only after the cooldown has ended and the move flag has been
            // consumed.
            if (MyMoveTrigger.MyParticles.isStopped && !_waitingOnCooldown && !MoveActivated)
            {
                MyMoveTrigger.MyParticles.Play();
            }

        }

        [UsedImplicitlyAttribute]
        private void OnTriggerEnter2D(Collider2D other)
        {
            InRoom = true;
        }

        [UsedImplicitlyAttribute]
        private void OnTriggerExit2D(Collider2D other)
        {
            InRoom = false;
        }
    }
}
