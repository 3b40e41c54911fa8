/*
 * Drives one fighting house. The player's house (AvatarId 0) reads move flags from its rooms every
 * frame, and the active AI house (AvatarId 1) picks a random move every half second. Either path
 * sets _currentMove and calls MoveFunction, which turns the move into an _animationStep. Update
 * then acts on that step each frame: it moves the house, lands or misses a punch, or walks home,
 * and falls back to Idle when the action is done. Health is kept here and is lowered by the
 * opponent's punches. The GUI controller gates all moves on its game state and reads health to
 * decide the fight.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts
{

    public class AvatarController : MonoBehaviour
    {
        /// <summary>
        /// 0 marks the player-controlled house and 1 the AI. Start, Update and the damage code
        /// branch on it.
        /// </summary>
        public int AvatarId = 0;
        /// <summary>
        /// The opposing house. Charging, stepping back and XDistance all measure against its
        /// position, and landed punches call DecrementHealth on its AvatarController.
        /// </summary>
        public GameObject Target;
        public float Speed = 4f;
        /// <summary>
        /// When false, MoveFunction, both trigger handlers and StartAnimationCycle do nothing, and
        /// the AI never starts its random-move timer.
        /// </summary>
        public bool Active = true;
        /// <summary>
        /// Set to 10 by StartAnimationCycle. Each landed punch subtracts 1 with no floor, so the
        /// GUI treats any value at or below zero as a knockout.
        /// </summary>
        private int _health;
        private GameObject _camera;
        /// <summary>
        /// Horizontal gaps to Target and to the start position. Both are refreshed at the top of
        /// Update, before this frame's move, so decisions use the positions left by the previous
        /// frame.
        /// </summary>
        public float XDistance;
        public float HomeXDistance;
        /// <summary>
        /// Recorded in Start. Back and ReturnHome walk toward it.
        /// </summary>
        private Vector3 _originalPosition;
        public AudioSource PunchAudioSource;
        public AudioSource MissSource;
        public AudioSource FootstepsSource;
        public GameObject RightArm;
        private Animator _animRightAnimator;
        public GameObject Legs;
        private Animator _animLegsAnimator;
        /// <summary>
        /// Each room's name starts with the move it triggers. A room named PunchRoom maps to Punch,
        /// because UpdateRooms keeps the text before the first capital R.
        /// </summary>
        public GameObject[] Rooms;
        public GameObject PlayerInput;
        private MoveController _playerMoves;
        /// <summary>
        /// Selects what Update runs: 0 charge, 1 punch, 2 step back, 3 walk home, 4 stand still. It
        /// starts at 4 so nothing moves before the fight begins.
        /// </summary>
        private int _animationStep = 4;
        /// <summary>
        /// Stepping back stops once XDistance exceeds this, 20 units by default.
        /// </summary>
        public float XDistanceMax = 20;
        /// <summary>
        /// Hashed once, so each punch triggers the animator without hashing the name again.
        /// </summary>
        private readonly int _punch = Animator.StringToHash("Punch");
        /// <summary>
        /// The move MoveFunction acts on. Idle stops motion, and every finished action falls back
        /// to it.
        /// </summary>
        private string _currentMove = "";
        /// <summary>
        /// Only UpdateRooms writes this, as a staging value before copying it into _currentMove.
        /// </summary>
        private string _incomingMove = "Stop";
        /// <summary>
        /// True between OnTriggerEnter and OnTriggerExit. It decides whether a charge stops and
        /// whether a punch hits or misses.
        /// </summary>
        private bool _targetInRange;
        /// <summary>
        /// Its sprite flashes red on damage and fades back to white in Update.
        /// </summary>
        public GameObject HouseBackground;

        //Runs when the Game starts.
        [UsedImplicitly]
        private void Start()
        {
            Debug.Log("Avatar" + AvatarId);
            //AvatarId 0 is the Player - AvatarId 1 is the AI - 
            if (AvatarId == 1 && Active)
            {
                // The AI first picks a move after 0.5 seconds and then every 0.5 seconds after
                // that. The player house gets its moves from its rooms instead.
                InvokeRepeating("RandomMoves", 0.5f, 0.5f);
            }
            _camera = GameObject.FindGameObjectWithTag("MainCamera");
            _originalPosition = transform.position;
            // The leg animator is enabled only while the house is moving, and the arm animator
            // only receives the punch trigger.
            _animRightAnimator = RightArm.GetComponent<Animator>();
            _animLegsAnimator = Legs.GetComponent<Animator>();
        }

        //Runs once a frame 
        [UsedImplicitly]
        private void Update()
        {
            if (AvatarId == 0)
            {
                // Only the player polls its rooms here. Polling before the switch lets a new move
                // take effect in the same frame.
                UpdateRooms();
            }

            XDistance = Mathf.Abs(Target.transform.position.x - transform.position.x);
            HomeXDistance = Mathf.Abs(transform.position.x - _originalPosition.x);

            switch (_animationStep)
            {
                case 0: //Running Animation
                    // Advances toward the target by Speed units per second. The step changes only
                    // when OnTriggerEnter or another move switches it.
                    transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, Speed * Time.deltaTime);
                    if (!FootstepsSource.isPlaying)
                    {
                        FootstepsSource.Play();
                    }

                    break;
                case 1: //Punching
                    Debug.Log("Avatar-" + AvatarId + " Punching");
                    // A punch lasts one frame. It costs the target 1 health if the houses touch
                    // and plays the miss sound otherwise, then falls back to Idle. For example,
                    // Punch set this frame deals its damage here, then UpdateRooms(true) clears
                    // the room flag and MoveFunction sets step 4, so one activation gives one
                    // punch.
                    if (_targetInRange)
                    {
                        PunchAudioSource.Play();
                        Target.GetComponent<AvatarController>().DecrementHealth(1);
                        if (AvatarId == 0)
                        {
                            // The player's own hit gives a small shake: 0.01 × 500 = intensity 5.
                            _camera.GetComponent<guiController>().ScreenShake(0.01f);
                        }
                    }
                    else
                    {
                        MissSource.Play();
                    }
                    _animRightAnimator.SetTrigger(_punch);
                    _currentMove = "Idle";
                    UpdateRooms(true);
                    if (_animLegsAnimator.enabled)
                    {
                        _animLegsAnimator.enabled = false;
                    }

                    break;
                case 2: //Stepping Backwards
                    // A negative max distance makes MoveTowards move away from the target, so the
                    // house retreats at Speed.
                    transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, -1 * Speed * Time.deltaTime);
                    // The retreat ends once the gap exceeds XDistanceMax. The house then idles,
                    // and its footsteps and leg animation stop.
                    if (XDistance > XDistanceMax)
                    {
                        _currentMove = "Idle";
                        UpdateRooms(true);
                        if (_animLegsAnimator.enabled)
                        {
                            _animLegsAnimator.enabled = false;
                        }
                        if (FootstepsSource.isPlaying)
                        {
                            FootstepsSource.Stop();
                        }
                    }
                    else
                    {
                        if (!FootstepsSource.isPlaying)
                        {
                            FootstepsSource.Play();
                        }
                    }

                    break;
                case 3: //Backing Away
                    // MoveTowards stops exactly on the start position. HomeXDistance therefore
                    // reads 0 on the following frame, and the house idles then.
                    transform.position = Vector3.MoveTowards(transform.position, _originalPosition, Speed * Time.deltaTime);
                    if (HomeXDistance <= 0)
                    {
                        _currentMove = "Idle";
                        UpdateRooms(true);
                        if (_animLegsAnimator.enabled)
                        {
                            _animLegsAnimator.enabled = false;
                        }
                        if (FootstepsSource.isPlaying)
                        {
                            FootstepsSource.Stop();
                        }
                    }
                    else
                    {
                        if (!FootstepsSource.isPlaying)
                        {
                            FootstepsSource.Play();
                        }
                    }
                    break;
                    
                case 4: //Standing Still
                    break;
            }

            //Fade the house color back towards white
            HouseBackground.GetComponent<SpriteRenderer>().color = Color.Lerp(HouseBackground.GetComponent<SpriteRenderer>().color, Color.white, 0.25f);

        }

        /// <summary>
        /// Maps room activations to a move. With idle false, it takes the first activated room
        /// whose name prefix differs from the current move and makes that the move. In both modes
        /// it then clears every other activated room and calls MoveFunction. Callers that have just
        /// set _currentMove pass true, so their move is kept and leftover activations are dropped.
        /// </summary>
        private void UpdateRooms(bool idle = false)
        {
            if (!idle)
            {
                //Set the incomingmove. Most important....
                foreach (GameObject r in Rooms)
                {
                    // A room whose prefix already equals the current move is skipped, so a
                    // lingering activation is not picked as new. The break keeps the first match
                    // in array order.
                    if (r.GetComponent<RoomDetector>().MoveActivated &&
                        !r.name.Split('R')[0].Equals(_currentMove))
                    {
                        _incomingMove = r.name.Split('R')[0];
                        Debug.Log("Move updated: " + _incomingMove);
                        _currentMove = _incomingMove;
                        break;
                    }
                }
            }


            //Turn off any other moves that are active - We missed them!
            //(also, for the AI), If we're idling, nothing new gets updated, but these need to be cleared because we only want one set at a time.


            foreach (GameObject r in Rooms)
            {
                // The room matching _currentMove keeps its flag. It is cleared later, when the
                // move ends and _currentMove becomes Idle.
                if (r.GetComponent<RoomDetector>().MoveActivated && !r.name.Split('R')[0].Equals(_currentMove))
                {
                    Debug.Log("Turning off: " + r.name.Split('R')[0]);
                    r.GetComponent<RoomDetector>().MoveActivated = false;
                }
            }

            MoveFunction();
        }

        [UsedImplicitlyAttribute]
        private void MoveFunction()
        {
            // Moves are ignored while the house is inactive or the GUI is in its menu state 0.
            // Nothing acts before Start Fight or after a knockout.
            if (!Active || _camera.GetComponent<guiController>().GetState() == 0)
            {
                return;
            }
            switch (_currentMove)
            {
                // Forward charges only while the houses are apart. If they already touch, it falls
                // straight back to Idle.
                case "Forward":
                    // Move toward the target, idle once in range
                    if (!_targetInRange)
                    {
                        Debug.Log("Moving Towards (0)");
                        _animationStep = 0;
                        if (!_animLegsAnimator.enabled)
                        {
                            _animLegsAnimator.enabled = true;
                        }
                    }
                    else
                    {
                        
                        _currentMove = "Idle";
                        UpdateRooms(true);
                    }
                    break;
                // Sets step 1, and Update resolves the hit or miss and the return to Idle.
                case "Punch":
                    // Pwn the Player, if player doesn't have block
                    _animationStep = 1;
                    Debug.Log("Punching (1)");
                    if (_animLegsAnimator.enabled)
                    {
                        _animLegsAnimator.enabled = false;
                    }
                    break;
                // Block has no action of its own and is carried out as a step back (step 2).
                case "Block":
                    // No shield, so step back instead.
                    if (HomeXDistance >= 0)
                    {
                        _animationStep = 2;
                        Debug.Log("We don't have a block, defaulting to stepping back!");
                        if (!_animLegsAnimator.enabled)
                        {
                            _animLegsAnimator.enabled = true;
                        }
                    }
                    break;
                // Sets step 3, a walk toward the start position.
                case "Back":
                    //Back away towards the home position.
                    if (HomeXDistance >= 0)
                    {
                        Debug.Log("Backing Away (3)");
                        _animationStep = 3;
                        if (!_animLegsAnimator.enabled)
                        {
                            _animLegsAnimator.enabled = true;
                        }
                    }
                    break;
                case "Idle":
                    _animationStep = 4;
                    if (_animLegsAnimator.enabled)
                    {
                        _animLegsAnimator.enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Called by InvokeRepeating. Random.Range with int arguments excludes the upper bound, so
        /// it yields 0 to 3 with equal chance, mapping to Forward, Punch, Block or Back.
        /// MoveFunction applies the choice at once.
        /// </summary>
        [UsedImplicitlyAttribute]
        private void RandomMoves()
        {
            //0: forward
            //1: punch
            //2: shield
            //3: back
            int random = UnityEngine.Random.Range(0, 4);
            switch (random)
            {
                case 0:
                    _currentMove = "Forward";
                    break;
                case 1:
                    _currentMove = "Punch";
                    break;
                case 2:
                    _currentMove = "Block";
                    break;
                case 3:
                    _currentMove = "Back";
                    break;
                case 4:
                    _currentMove = "Idle";
                    break;
                default:
                    Debug.Log("Random number outside range: " + random);
                    break;

            }
            MoveFunction();
        }

        /// <summary>
        /// Contact with any trigger collider marks the target in range and stops the house in
        /// place. It sets step 4 and Idle, clears pending room flags, and stops the legs and
        /// footsteps. Ignored outside the fight.
        /// </summary>
        [UsedImplicitlyAttribute]
        private void OnTriggerEnter(Collider collision)
        {
            if (!Active || _camera.GetComponent<guiController>().GetState() == 0)
            {
                return;
            }
            Debug.Log("Collision with:" + collision.transform.name);
            _targetInRange = true;
            _animationStep = 4;
            _currentMove = "Idle";
            UpdateRooms(true);
            if (_animLegsAnimator.enabled)
            {
                _animLegsAnimator.enabled = false;
            }
            if (FootstepsSource.isPlaying)
            {
                FootstepsSource.Stop();
            }
        }

        /// <summary>
        /// Only clears the range flag. The house stays idle until a new move arrives.
        /// </summary>
        [UsedImplicitlyAttribute]
        private void OnTriggerExit(Collider collision)
        {
            if (!Active || _camera.GetComponent<guiController>().GetState() == 0)
            {
                return;
            }
            Debug.Log("No longer in contact with " + collision.transform.name);
            _targetInRange = false;

        }

        /// <summary>
        /// Called by the GUI for each house after the GUI sets its state to 1, which is what lets
        /// the inner branch run. Health resets to 10, the player house waits in Idle, and the AI
        /// opens with a charge.
        /// </summary>
        public void StartAnimationCycle()
        {
            _health = 10;
            _targetInRange = false;
            if (Active && _camera.GetComponent<guiController>().GetState() != 0)
            {
                if (AvatarId == 0 || !Active)
                {
                    _animationStep = 4;
                    _currentMove = "Idle";
                    UpdateRooms(true);
                    if (_animLegsAnimator.enabled)
                    {
                        _animLegsAnimator.enabled = false;
                    }
                }
                else
                {
                    
                    _animationStep = 0;
                    _currentMove = "Forward";
                    UpdateRooms(true);
                    if (!_animLegsAnimator.enabled)
                    {
                        _animLegsAnimator.enabled = true;
                    }
                }
            }

        }

        /// <summary>
        /// Called by the opponent's landed punch. When the player is hit, the shake is 0.1 × x ×
        /// 500, so one point gives intensity 50. A Lerp with t = 1 sets the house fully red, and
        /// Update fades it back toward white by a quarter of the gap each frame.
        /// </summary>
        public void DecrementHealth(int x)
        {
            Debug.Log("Decrementing Avatar-" + AvatarId + " health by " + x);
            if (AvatarId == 0)
            {
                _camera.GetComponent<guiController>().ScreenShake(.1f*x);
            }

            HouseBackground.GetComponent<SpriteRenderer>().color = Color.Lerp(HouseBackground.GetComponent<SpriteRenderer>().color, Color.red, 1);

            _health = _health - x;
        }

        public void IncrementHealth(int x)
        {
            _health = _health + x;
        }

        public int GetHealth()
        {
            return _health;
        }

        /// <summary>
        /// Called by the GUI on each house when a fight ends. It sets step 3 directly, so the walk
        /// home happens even when MoveFunction returns early because the GUI has left its fight
        /// state.
        /// </summary>
        public void ReturnHome()
        {
            _animationStep = 3;
            _currentMove = "Back";
            UpdateRooms(true);
        }
    }
}
