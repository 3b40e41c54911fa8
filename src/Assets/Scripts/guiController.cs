/*
 * Runs the immediate-mode menus and the in-fight health display, and owns the camera shake. OnGUI
 * switches on _state (menu or fight) and _menuState (which menu screen). Start Fight moves to the
 * fight and starts each House-tagged AvatarController, and a knockout sends every house home and
 * shows a win or lose screen. Avatars call GetState to gate their moves and ScreenShake to set a
 * shake intensity. Update decays that intensity, and LateUpdate turns it into a random camera
 * rotation.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts
{
    public class guiController : MonoBehaviour
    {
        private int _menuState; //0 = main menu, 1 = help menu, 2 = credits, 3 = lose, 4 = win
        private int _state; //0 = menu, 1 = game
        /// <summary>
        /// Every object tagged House, found once in Start. Each is expected to carry an
        /// AvatarController.
        /// </summary>
        private GameObject[] _gameObjects;

        //Shake
        private float _shakeIntensity;
        /// <summary>
        /// ScreenShake scales its 0–1 input by 500 and clamps the result to this, so any input
        /// above 0.6 gives 300.
        /// </summary>
        private const float ShakeIntensityMax = 300;
        /// <summary>
        /// Applied once in Update and again in LateUpdate while shaking, so the intensity shrinks
        /// to about 90% per frame.
        /// </summary>
        private const float ShakeDecrement = 0.95f;
        /// <summary>
        /// Degrees of rotation per unit of intensity, so intensity 50 gives up to 2.5 degrees.
        /// </summary>
        private const float ShakeMagnitude = 0.05f;
        private float _shakeTimer;
        /// <summary>
        /// A transform shaken instead of the main camera. Each ScreenShake call replaces it and
        /// clears it when none is passed.
        /// </summary>
        private Transform _cameraOverride;
        private bool _shakeCoolingDown = false;
        private GameObject _camera;

        //Runs when the game starts.
        [UsedImplicitlyAttribute]
        private void Start()
        {
            _gameObjects = GameObject.FindGameObjectsWithTag("House");
            _camera = GameObject.FindGameObjectWithTag("MainCamera");
        }

        //Runs once a frame
        [UsedImplicitlyAttribute]
        private void Update()
        {
            // Decay runs here, before LateUpdate applies the shake. Intensity at or below 1 is
            // zeroed here, in time for the rotation reset in the same frame.
            HandleShakeIntensity();
            ShakeAdditiveCooldown();
        }

        //Runs once a frame #2
        [UsedImplicitlyAttribute]
        private void OnGUI()
        {
            var style = new GUIStyle();
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "");
            style.fontSize = 50;
            style.normal.textColor = Color.yellow;
            style.alignment = TextAnchor.MiddleCenter;

            style.fontSize = 20;
            style.hover.textColor = Color.red;
            
            if (_state == 0)
            {
                //Main Menu
                if (_menuState == 0)
                {
                    // Buttons are 100 wide, centred by offsetting half their width from
                    // mid-screen, and stacked at 70, 75, 80 and 85 percent of screen height.
                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .70f, 100, 50), "Start Fight", style))
                    {
                        // The state must change before StartAnimationCycle runs, because that
                        // method acts only when GetState is not 0.
                        _state = 1;
                        foreach (GameObject gm in _gameObjects)
                        {
                            gm.GetComponent<AvatarController>().StartAnimationCycle();
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .75f, 100, 50), "How to Play", style))
                    {
                        _menuState = 1;
                    }

                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .80f, 100, 50), "Jam Credits", style))
                    {
                        _menuState = 2;
                    }

                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .85f, 100, 50), "Run Away", style))
                    {
                        Application.Quit();

                    }
                }


                //Help Menu
                else if (_menuState == 1)
                {
                    style.fontSize = 14;
                    style.alignment = TextAnchor.UpperLeft;
                    const string helpMessage = "How to Play:\n\n" +
                                         "Buttons in each room control the\nactions of your Mecha-House (left):\n" +
                                         "Step Back, Punch, Retreat, and Charge\n(from left to right, top to bottom).\n\n" +
                                         "[A,S,W,D]\t\tMove\n[Space]\t\tJump\n[Enter]\t\tOpen Door";
                    // Drawn as a button only to display the text. Its click result is ignored.
                    GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * .5f, 200, 100), helpMessage, style);
                    style.alignment = TextAnchor.LowerCenter;
                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .82f, 100, 50), "Back", style))
                    {
                        _menuState = 0;
                    }

                } 

                //Credits
                else if (_menuState == 2)
                {
                    style.fontSize = 14;
                    style.alignment = TextAnchor.UpperLeft;
                    const string creditsMessage = "Global Game Jam 2019\n(Theme: \"What Home Means To You\")\n\n" +
                                         "Team:\n\tRobin Tester\n\tCasey Builder\n\tMorgan Maker";
                    GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * .5f, 200, 100), creditsMessage, style);
                    style.alignment = TextAnchor.LowerCenter;
                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .82f, 100, 50), "Back", style))
                    {
                        _menuState = 0;
                    }
                }
                else if (_menuState == 3)
                {
                    style.fontSize = 14;
                    style.alignment = TextAnchor.UpperLeft;
                    const string loseMessage = "You lose! Thanks for playing!";
                    GUI.Button(new Rect(Screen.width/2 - 100, Screen.height*.5f, 200, 100), loseMessage, style);
                    style.alignment = TextAnchor.LowerCenter;
                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .82f, 100, 50), "Back", style))
                    {
                        _menuState = 0;
                    }
                }
                else if (_menuState == 4)
                {
                    //Win
                    style.alignment = TextAnchor.UpperLeft;
                    const string winMessage = "You Win! Thanks for playing!";
                    GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * .5f, 200, 100), winMessage, style);
                    style.alignment = TextAnchor.LowerCenter;
                    if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height * .65f, 100, 50), "Back", style))
                    {
                        _menuState = 0;
                    }
                }

            }
            //In the middle of the Rumble
            else
            {
                //Draw Health Bar
                GUI.Box(new Rect(0, 0, Screen.width, 30), "");


                //Show Player 1's Health
                int p1 = 0;
                int p2 = 0;

                // Any house whose AvatarId is not 0 is counted as player 2.
                foreach (GameObject gameObject in _gameObjects)
                {
                    if (gameObject.GetComponent<AvatarController>().AvatarId == 0)
                    {
                        p1 = gameObject.GetComponent<AvatarController>().GetHealth();
                    }
                    else
                    {
                        p2 = gameObject.GetComponent<AvatarController>().GetHealth();
                    }
                }
                
                style.fontSize = 16;
                GUI.Label(new Rect(Screen.width*.5f - 260, 0, 100, 30), "Player 1: " + p1, style);
                GUI.Label(new Rect(Screen.width*.5f + 180, 0, 100, 30), "Player 2: " + p2, style);

                // Player 1 is checked first, so a simultaneous knockout counts as a loss. Health
                // starts at 10, so ten landed punches end the fight.
                if (p1 <= 0)
                {
                    _menuState = 3;
                    foreach (GameObject gameObject in _gameObjects)
                    {
                        gameObject.GetComponent<AvatarController>().ReturnHome();
                        // The state is set inside the loop, so the first house's ReturnHome still
                        // sees the fight state. Later houses see the menu state, which ReturnHome
                        // handles by setting its step directly.
                        _state = 0;
                    }
                } else if (p2 <= 0)
                {
                    _menuState = 4;
                    foreach (GameObject gameObject in _gameObjects)
                    {
                        gameObject.GetComponent<AvatarController>().ReturnHome();
                        _state = 0;
                    }
                }
            }
        }

        public int GetState()
        {
            return _state;
        }

        [UsedImplicitlyAttribute]
        private void LateUpdate()
        {
            // No shaking happens while time is stopped at a timeScale of 0.
            if (Time.timeScale > 0)
            {
                try
                {
                    ShakeTheScreen();
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Example from a hit of 50: this step brings it to 47.5, LateUpdate shakes with 47.5 and
        /// leaves 45.125.
        /// </summary>
        private void HandleShakeIntensity()
        {
            if (_shakeIntensity > 1)
            {
                _shakeIntensity *= ShakeDecrement;
            }
            else
            {
                _shakeIntensity = 0;
            }
        }

        private void ShakeAdditiveCooldown()
        {
        }

        private void ShakeTheScreen()
        {
            var cam = _camera.transform;


            // Pitch and roll are random within ±intensity × 0.05 degrees and yaw within half that.
            // At intensity 47.5 that means up to ±2.375 degrees.
            if (_shakeIntensity > .1)
            {
                var shakeMag = _shakeIntensity * ShakeMagnitude;
                var shakeX = Random.Range(-shakeMag, shakeMag);
                var shakeY = Random.Range(-shakeMag, shakeMag) * .5f;
                var shakeZ = Random.Range(-shakeMag, shakeMag);

                if (!_cameraOverride)
                {
                    cam.localRotation = Quaternion.Euler(shakeX, shakeY, shakeZ);
                }
                else
                {
                    _cameraOverride.localRotation = Quaternion.Euler(shakeX, shakeY, shakeZ);
                }
                _shakeIntensity *= ShakeDecrement;
            }

            // Once decayed to 0, the camera and any override return to no rotation.
            if (_shakeIntensity <= 0 && cam)
            {
                cam.localRotation = Quaternion.Euler(Vector3.zero);
                if (_cameraOverride)
                {
                    _cameraOverride.localRotation = Quaternion.Euler(Vector3.zero);
                }
            }
        }

        /// <summary>
        /// Replaces the current intensity rather than adding to it, so a weaker hit during a strong
        /// shake cuts it short. For example, 0.1 gives 50, and 2 is clamped to 1, giving 500, which
        /// is capped at 300.
        /// </summary>
        public void ScreenShake(float percentIntensity,
                                 Transform cameraOverrideTransform = null)
        {

            _cameraOverride = cameraOverrideTransform;

            if (percentIntensity > 1) percentIntensity = 1;

            var intensity = percentIntensity * 500;
            _shakeIntensity = intensity;
            if (_shakeIntensity > ShakeIntensityMax)
                _shakeIntensity = ShakeIntensityMax;
        }
    }
}
