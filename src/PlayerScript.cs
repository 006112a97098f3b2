/*
 * Drives the player object each physics step: it ramps the forward speed by score tier, turns one
 * of several input schemes (chosen by currentController) into a vertical and horizontal intent,
 * applies that intent as rigidbody forces or direct position steps, clamps the position, and eases
 * the roll and pitch. Shared state lives in SpawnManager statics and in the SpawnManager component
 * on spawnManager, which supply the gameOver flag, the score, the joystick side and the sound
 * switches. It also lives in the CountDown component, whose countDown flag must be false before
 * any input is read. A trigger on layer 14 starts a timed slowdown, and a collision on layer 8
 * ends the run by setting gameOver, after which FixedUpdate only holds the player still and moves
 * it out of view. SetJoyStick places the on-screen joystick and pulls the player back toward the
 * centre; it runs on a crash and on every step whose controller value matches none of the handled
 * schemes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerScript : MonoBehaviour
{
    public bool spawn;
    public int currTheme;
    public float dir;
    /// <summary>
    /// Selects which input branch FixedUpdate reads; KEYBOARD, MOUSE, TOUCH, TILT, JOYSTIC_I and
    /// JOYSTIC_II each have a branch, and any other value falls through to SetJoyStick.
    /// </summary>
    public TV_Controller currentController;
    /// <summary>
    /// Per-step intent, reset to STRAIGHT and NONE at the start of every active step, set by the
    /// input branch and turned into forces for every controller except JOYSTIC_II.
    /// </summary>
    public direction currDir;
    public accleration currAcc;
    /// <summary>
    /// Target pitch in degrees, recomputed each step as vertical velocity times 8 and floored at
    /// -20.
    /// </summary>
    private int xAngle;
    /// <summary>
    /// Target roll in degrees, recomputed each step as sideways velocity times 6.
    /// </summary>
    private int zAngle;
    /// <summary>
    /// Holds the pitch and roll read from the accelerometer in TILT mode; it is cleared at the
    /// start of each TILT step, so no value carries over between steps.
    /// </summary>
    public Vector3 angle;
    public GameObject crashParticle;
    public GameObject spawnManager;
    /// <summary>
    /// Forward speed; FixedUpdate raises it by speedIncrement per second, caps it at 6000 and
    /// multiplies it by the step time to get the z velocity.
    /// </summary>
    public float speed;
    /// <summary>
    /// Magnitude of the up or down force; TILT caps it at 50 and JOYSTIC_I overwrites it with the
    /// touch distance from the joystick base, so it keeps whatever value was last set.
    /// </summary>
    public float verticalSpeed;
    /// <summary>
    /// Magnitude of the sideways force; TILT sets it from the roll past the dead band and JOYSTIC_I
    /// from the touch distance, and it keeps its last value when neither sets it.
    /// </summary>
    public float horizontalSpeed;
    /// <summary>
    /// Object carrying the MyCamera component that is told to back off when the player crashes.
    /// </summary>
    public GameObject cam;
    public float tiltCenterY;
    /// <summary>
    /// Base of the on-screen joystick; JOYSTIC_I measures touch offsets from it, and JOYSTIC_II
    /// measures pointer offsets from it and keeps joyStickTop within 40 units of it in x.
    /// </summary>
    public Transform joyStickTransform;
    /// <summary>
    /// Marker moved to the pointer hit point in JOYSTIC_II; SetJoyStick puts it back level with the
    /// base.
    /// </summary>
    public Transform joyStickTop;
    /// <summary>
    /// True while a layer 14 pickup's slowdown runs; slowDownTimer counts that slowdown's remaining
    /// seconds down from 6.
    /// </summary>
    public bool slowDown;
    public float slowDownTimer;
    /// <summary>
    /// Speed recorded when a slowdown begins; once the slowdown ends, speed climbs back toward it
    /// in fixed steps of initialSpeed / 70.
    /// </summary>
    public int initialSpeed;
    /// <summary>
    /// Per-second speed gain, reassigned every step from the score tier, so the value set in
    /// Restart is used for only the first step.
    /// </summary>
    public float speedIncrement;
    public AudioSource CrashSFX;
    public AudioSource PowerUPSFX;

    /// <summary>
    /// Starting values for the steering forces, target angles and speed. Restart sets speed again,
    /// and Unity's serialized values for the public fields can replace these after construction.
    /// </summary>
    public PlayerScript()
    {
        xAngle = 20;
        zAngle = 180;
        speed = 150;
        verticalSpeed = 500;
        horizontalSpeed = 50;
        tiltCenterY = 50;
    }

    /// <summary>
    /// Resets speed and slowdown state for a new run. initialSpeed is taken from the new speed, so
    /// the catch-up after a slowdown aims at 300 until a pickup records a higher value.
    /// </summary>
    public virtual void Restart()
    {
        speed = 300;
        speedIncrement = 100;
        slowDown = false;
        slowDownTimer = 6f;
        initialSpeed = (int)speed;
    }

    /// <summary>
    /// Puts the on-screen joystick on the side chosen by SpawnManager.controllerLeft and nudges the
    /// player back toward x = 0, y = 0. Because the nudge scales with Time.deltaTime, a single call
    /// moves the player only a little. FixedUpdate calls it every step for an unhandled controller
    /// value, and the crash handler calls it once.
    /// </summary>
    public virtual void SetJoyStick()
    {
        // The joystick's x distance from the centre is 85 plus a device-dependent offset, placed
        // on the positive side normally and mirrored to the negative side when controllerLeft is
        // set.
        int offsetX = 85 + MultiPlatForm.DeviceOffset;
        if (!SpawnManager.controllerLeft)
        {
            Vector3 topPosition = joyStickTop.position;
            topPosition.x = offsetX;
            joyStickTop.position = topPosition;
            Vector3 basePosition = joyStickTransform.position;
            basePosition.x = offsetX;
            joyStickTransform.position = basePosition;
        }
        else
        {
            Vector3 topPosition = joyStickTop.position;
            topPosition.x = -offsetX;
            joyStickTop.position = topPosition;
            Vector3 basePosition = joyStickTransform.position;
            basePosition.x = -offsetX;
            joyStickTransform.position = basePosition;
        }

        // Outside a 0.5 band, x moves toward zero by five times its own value per second, an
        // exponential pull: at x = 4 with a 0.02 s step it becomes 4 - 4 * 5 * 0.02 = 3.6. Inside
        // the band x is left as it is.
        if (gameObject.transform.position.x <= -0.5f)
        {
            Vector3 position = gameObject.transform.position;
            position.x = gameObject.transform.position.x + gameObject.transform.position.x * -5 * Time.deltaTime;
            gameObject.transform.position = position;
        }
        else if (gameObject.transform.position.x >= 0.5f)
        {
            Vector3 position = gameObject.transform.position;
            position.x = gameObject.transform.position.x - gameObject.transform.position.x * 5 * Time.deltaTime;
            gameObject.transform.position = position;
        }

        // The same pull toward zero, applied to y with the same 0.5 band.
        if (gameObject.transform.position.y <= -0.5f)
        {
            Vector3 position = gameObject.transform.position;
            position.y = gameObject.transform.position.y + gameObject.transform.position.y * -5 * Time.deltaTime;
            gameObject.transform.position = position;
        }
        else if (gameObject.transform.position.y >= 0.5f)
        {
            Vector3 position = gameObject.transform.position;
            position.y = gameObject.transform.position.y - gameObject.transform.position.y * 5 * Time.deltaTime;
            gameObject.transform.position = position;
        }

        // Both joystick parts end at y = -50, so the marker sits level with the base again.
        Vector3 joyStickTopPosition = joyStickTop.position;
        joyStickTopPosition.y = -50;
        joyStickTop.position = joyStickTopPosition;
        Vector3 joyStickBasePosition = joyStickTransform.position;
        joyStickBasePosition.y = -50;
        joyStickTransform.position = joyStickBasePosition;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Runs the whole player step. The speed update runs even while the game is over or counting
    /// down; input, movement and rotation run only while neither is set. Inside FixedUpdate,
    /// Time.deltaTime returns the fixed step, so every per-second rate below advances by that step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Only the JOYSTIC_II branch sets stepX and stepY; for every other controller they stay
        // zero, which sends the rotation code below into its easing branches.
        float stepX = 0f;
        float stepY = 0f;
        int i = 0;
        int j = 0;
        // Speed grows before this step's tier is chosen, so this line uses the increment from the
        // previous step.
        speed += speedIncrement * Time.deltaTime;
        if (slowDown)
        {
            slowDownTimer -= Time.deltaTime;
            // During a slowdown, speed is divided by three every step and raised to 1500 if it
            // falls below, so it settles at 1500 within a few steps: 6000 becomes 2000, then
            // 666.7, which is raised to 1500.
            speed /= 3;
            if ((speed < 1500))
            {
                speed = 1500;
            }

            // When the six seconds run out, the timer is rearmed for the next pickup and the
            // catch-up branch takes over.
            if (slowDownTimer <= 0)
            {
                slowDownTimer = 6f;
                slowDown = false;
            }
        }
        else if ((speed < initialSpeed))
        {
            // Integer division: with initialSpeed 3000, speed rises by 42 per step on top of the
            // speedIncrement growth until it is no longer below 3000.
            speed += initialSpeed / 70;
        }

        // Score is the rounded z distance divided by 10 with integer division: z = 437.6 rounds to
        // 438 and gives 43. The tiers below slow the speed growth as the score rises, from 120 per
        // second under 40 down to 1 from 1300 on.
        SpawnManager.currScoreInt = UnityBuiltins.parseInt(Mathf.Round(gameObject.transform.position.z)) / 10;
        if (SpawnManager.currScoreInt < 40)
            speedIncrement = 120;
        else if (SpawnManager.currScoreInt < 100)
            speedIncrement = 70;
        else if (SpawnManager.currScoreInt < 900)
            speedIncrement = 30;
        else if (SpawnManager.currScoreInt < 1300)
            speedIncrement = 10;
        else
            speedIncrement = 1;
        // Hard ceiling on forward speed, applied after all growth for the step.
        if ((speed > 6000))
        {
            speed = 6000;
        }

        // Input and movement run only while the run is live and the countdown has finished;
        // otherwise the else branch at the end holds the player.
        if (spawnManager.GetComponent<SpawnManager>().gameOver == false && ((CountDown)GetComponent("CountDown")).countDown == false)
        {
            // Intent is cleared every step, so a scheme that sets nothing leaves the player
            // coasting on the damping below.
            currAcc = accleration.NONE;
            currDir = direction.STRAIGHT;
            // Keys are checked in order, so S overrides W and D overrides A when both are held.
            if (currentController == TV_Controller.KEYBOARD)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    currAcc = accleration.UP;
                }

                if (Input.GetKey(KeyCode.S))
                {
                    currAcc = accleration.DOWN;
                }

                if (Input.GetKey(KeyCode.A))
                {
                    currDir = direction.LEFT;
                }

                if (Input.GetKey(KeyCode.D))
                {
                    currDir = direction.RIGHT;
                }
            }
            else if (currentController == TV_Controller.MOUSE)
            {
                // While any key or mouse button is held, the player steers toward the pointer. The
                // pointer is cast through every camera tagged ControllerCamera, and if several
                // hit, the last one decides.
                if (Input.anyKey)
                {
                    Vector2 pointer = Input.mousePosition;
                    Ray ray = new Ray();
                    i = 0;
                    for (; (i < Camera.allCameras.Length); i++)
                    {
                        if ((Camera.allCameras[i].tag == "ControllerCamera"))
                        {
                            ray = Camera.allCameras[i].ScreenPointToRay(pointer);
                            RaycastHit hit = new RaycastHit();
                            if ((Physics.Raycast(ray, out hit, 100000)))
                            {
                                // The player moves toward the hit point. Vertical has a one-unit
                                // bias: a point above y - 1 pushes up, a point below it pushes
                                // down, and exactly -1 leaves the intent at NONE. A deltaX of
                                // exactly zero leaves STRAIGHT.
                                float deltaX = hit.point.x - transform.position.x;
                                float deltaY = hit.point.y - transform.position.y;
                                if (deltaY > -1) currAcc = accleration.UP;
                                if (deltaY < -1) currAcc = accleration.DOWN;
                                if (deltaX > 0) currDir = direction.RIGHT;
                                if (deltaX < 0) currDir = direction.LEFT;
                            }
                        }
                    }
                }
            }
            else if (currentController == TV_Controller.TOUCH)
            {
                // Uses the same aiming as the mouse branch for every touch that is down (began,
                // stationary or moved); ended or cancelled touches are skipped, and later touches
                // overwrite earlier ones.
                i = 0;
                for (; (i < Input.touchCount); i++)
                {
                    if (Input.GetTouch(i).phase != TouchPhase.Began && Input.GetTouch(i).phase != TouchPhase.Stationary && Input.GetTouch(i).phase != TouchPhase.Moved) continue;
                    Vector2 pointer = Input.GetTouch(i).position;
                    j = 0;
                    for (; (j < Camera.allCameras.Length); j++)
                    {
                        if ((Camera.allCameras[j].tag == "ControllerCamera"))
                        {
                            Ray ray = Camera.allCameras[j].ScreenPointToRay(pointer);
                            RaycastHit hit = new RaycastHit();
                            if ((Physics.Raycast(ray, out hit, 100000)))
                            {
                                float deltaX = hit.point.x - transform.position.x;
                                float deltaY = hit.point.y - transform.position.y;
                                if (deltaY > -1) currAcc = accleration.UP;
                                if (deltaY < -1) currAcc = accleration.DOWN;
                                if (deltaX > 0) currDir = direction.RIGHT;
                                if (deltaX < 0) currDir = direction.LEFT;
                            }
                        }
                    }
                }
            }
            else if (currentController == TV_Controller.TILT)
            {
                // In TILT the player sinks unless a finger is on the screen; any active touch
                // switches the intent to UP.
                currAcc = accleration.DOWN;
                i = 0;
                for (; (i < Input.touchCount); i++)
                {
                    if (Input.GetTouch(i).phase != TouchPhase.Began && Input.GetTouch(i).phase != TouchPhase.Stationary && Input.GetTouch(i).phase != TouchPhase.Moved) continue;
                    currAcc = accleration.UP;
                }

                // The angle is cleared before the accelerometer is read, so pitch and roll come
                // only from this step's reading.
                angle = Vector3.zero;
                if ((Mathf.Abs(angle.x) < 89))
                {
                    // Pitch comes from the angle between gravity and the forward axis. Roll comes
                    // from atan2 of the accelerometer's y and x, converted to degrees and offset for
                    // the current screen orientation.
                    angle.x = Vector3.Angle(Input.acceleration, Vector3.forward) - 90;
                    // Only the four listed orientations set angle.z; any other orientation value
                    // leaves it at zero, which falls inside the dead band below.
                    if (Screen.orientation == ScreenOrientation.Portrait)
                        angle.z = -90 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                        angle.z = 90 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    if (Screen.orientation == ScreenOrientation.LandscapeLeft)
                        angle.z = 180 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    if (Screen.orientation == ScreenOrientation.LandscapeRight)
                        angle.z = -Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                }

                // Folds roll values above 180 into the negative range, so 200 becomes -160 and the
                // left and right tests compare a signed roll.
                if ((angle.z > 180))
                {
                    angle.z = angle.z - 360;
                }

                // The dead band runs from -15 to 9 degrees. Past 9, the player steers left with
                // force (angle.z - 9) * 1.5, which is 30 at 29 degrees. Past -15, it steers right
                // with (-15 - angle.z) * 1.5, which is also 30 at -35 degrees. Inside the band,
                // currDir stays STRAIGHT.
                if ((angle.z > 9))
                {
                    currDir = direction.LEFT;
                    horizontalSpeed = (9 - angle.z) * -1.5f;
                }

                if ((angle.z < -15))
                {
                    currDir = direction.RIGHT;
                    horizontalSpeed = (-15 - angle.z) * 1.5f;
                }

                // Both forces are capped at 50 for tilt; downward pushes below use verticalSpeed -
                // 15, so at the cap the sink force is 35 against an upward 50.
                if ((verticalSpeed > 50))
                {
                    verticalSpeed = 50;
                }

                if ((horizontalSpeed > 50))
                {
                    horizontalSpeed = 50;
                }
            }
            else if (currentController == TV_Controller.JOYSTIC_I)
            {
                // Touches are measured from the joystick base, not from the player. An offset
                // beyond 10 units sets the intent and also becomes the force, so a touch 40 units
                // right of the base pushes right with 40. Within 10 units, that axis keeps its
                // previous intent and speed.
                i = 0;
                for (; (i < Input.touchCount); i++)
                {
                    if (Input.GetTouch(i).phase != TouchPhase.Began && Input.GetTouch(i).phase != TouchPhase.Stationary && Input.GetTouch(i).phase != TouchPhase.Moved) continue;
                    Vector2 pointer = Input.GetTouch(i).position;
                    j = 0;
                    for (; (j < Camera.allCameras.Length); j++)
                    {
                        if ((Camera.allCameras[j].tag == "ControllerCamera"))
                        {
                            Ray ray = Camera.allCameras[j].ScreenPointToRay(pointer);
                            RaycastHit hit = new RaycastHit();
                            if ((Physics.Raycast(ray, out hit, 100000)))
                            {
                                float deltaX = hit.point.x - joyStickTransform.position.x;
                                float deltaY = hit.point.y - joyStickTransform.position.y;
                                if ((deltaY > 10))
                                {
                                    currAcc = accleration.UP;
                                    verticalSpeed = deltaY * 1;
                                }

                                if ((deltaY < -10))
                                {
                                    currAcc = accleration.DOWN;
                                    verticalSpeed = deltaY * -1;
                                }

                                if ((deltaX > 10))
                                {
                                    currDir = direction.RIGHT;
                                    horizontalSpeed = deltaX * 1;
                                }

                                if ((deltaX < -10))
                                {
                                    currDir = direction.LEFT;
                                    horizontalSpeed = deltaX * -1;
                                }
                            }
                        }
                    }
                }
            }
            else if (currentController == TV_Controller.JOYSTIC_II)
            {
                // In JOYSTIC_II, dragging moves the marker and sets the player position directly,
                // with no forces.
                if (Input.anyKey)
                {
                    Vector2 pointer = Input.mousePosition;
                    j = 0;
                    for (; (j < Camera.allCameras.Length); j++)
                    {
                        if ((Camera.allCameras[j].tag == "ControllerCamera"))
                        {
                            Ray ray = Camera.allCameras[j].ScreenPointToRay(pointer);
                            RaycastHit hit = new RaycastHit();
                            if ((Physics.Raycast(ray, out hit, 100000)))
                            {
                                // Hits past the centre on the side away from the joystick (x < 0
                                // with the joystick on the right, x > 50 with it on the left) and
                                // hits above y = 30 return from FixedUpdate. For that step, the
                                // position clamps, rotation and forward velocity below are
                                // skipped.
                                if ((!SpawnManager.controllerLeft))
                                {
                                    if ((hit.point.x < 0))
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    if ((hit.point.x > 50))
                                    {
                                        return;
                                    }
                                }

                                if ((hit.point.y > 30))
                                {
                                    return;
                                }

                                // The marker follows the hit point and is then held within 40
                                // units of the base in x and between -92 and -20 in y.
                                Vector3 topPosition = joyStickTop.position;
                                topPosition.x = hit.point.x;
                                joyStickTop.position = topPosition;
                                topPosition = joyStickTop.position;
                                topPosition.y = hit.point.y;
                                joyStickTop.position = topPosition;
                                if ((joyStickTop.position.x < joyStickTransform.position.x - 40))
                                {
                                    Vector3 clamped = joyStickTop.position;
                                    clamped.x = joyStickTransform.position.x - 40;
                                    joyStickTop.position = clamped;
                                }

                                if ((joyStickTop.position.x > joyStickTransform.position.x + 40))
                                {
                                    Vector3 clamped = joyStickTop.position;
                                    clamped.x = joyStickTransform.position.x + 40;
                                    joyStickTop.position = clamped;
                                }

                                if ((joyStickTop.position.y > -20))
                                {
                                    Vector3 clamped = joyStickTop.position;
                                    clamped.y = -20;
                                    joyStickTop.position = clamped;
                                }

                                if ((joyStickTop.position.y < -92))
                                {
                                    Vector3 clamped = joyStickTop.position;
                                    clamped.y = -92;
                                    joyStickTop.position = clamped;
                                }

                                // Offsets are measured from the base and clamped to ±50 in x and
                                // ±45 in y before scaling.
                                float deltaX = hit.point.x - joyStickTransform.position.x;
                                float deltaY = hit.point.y - joyStickTransform.position.y;
                                if ((deltaX < -50))
                                    deltaX = -50;
                                if ((deltaX > 50))
                                    deltaX = 50;
                                if ((deltaY > 45))
                                    deltaY = 45;
                                if ((deltaY < -45))
                                    deltaY = -45;
                                // The divisor is chosen from ScreenHeightAdjustment.deviceSize: 5
                                // at 3 and above, 6 at 2, and 7 otherwise.
                                int divisor = 7;
                                if ((ScreenHeightAdjustment.deviceSize >= 3))
                                    divisor = 5;
                                else if ((ScreenHeightAdjustment.deviceSize >= 2))
                                    divisor = 6;
                                else
                                    divisor = 7;
                                // The scaled offset is the target position, and each step covers
                                // one eighth of the remaining distance. With deltaX 35 and divisor
                                // 7, the target is 5; from x = 1 the step is (5 - 1) / 8 = 0.5.
                                float targetX = deltaX / divisor;
                                float targetY = deltaY / divisor;
                                stepX = (targetX - gameObject.transform.position.x) / 8;
                                stepY = (targetY - gameObject.transform.position.y) / 8;
                                Vector3 playerPosition = gameObject.transform.position;
                                playerPosition.x = gameObject.transform.position.x + stepX;
                                gameObject.transform.position = playerPosition;
                                playerPosition = gameObject.transform.position;
                                playerPosition.y = gameObject.transform.position.y + stepY;
                                gameObject.transform.position = playerPosition;
                            }
                        }
                    }
                }
            }
            else
                SetJoyStick();

            // Keeps the player inside a box from -6 to 6 on both x and y, after any direct
            // movement above.
            if ((gameObject.transform.position.x > 6))
            {
                Vector3 position = gameObject.transform.position;
                position.x = 6;
                gameObject.transform.position = position;
            }

            if ((gameObject.transform.position.x < -6))
            {
                Vector3 position = gameObject.transform.position;
                position.x = -6;
                gameObject.transform.position = position;
            }

            if ((gameObject.transform.position.y > 6))
            {
                Vector3 position = gameObject.transform.position;
                position.y = 6;
                gameObject.transform.position = position;
            }

            if ((gameObject.transform.position.y < -6))
            {
                Vector3 position = gameObject.transform.position;
                position.y = -6;
                gameObject.transform.position = position;
            }

            // Banking for JOYSTIC_II: while the player moves right by more than 0.1 per step, the
            // roll grows at 100 degrees per second. Euler angles read back in 0 to 360, so a value
            // above 180 means the roll still leans the other way, and a further 600 per second
            // swings it back through zero.
            if ((stepX > 0.1f))
            {
                Quaternion rotation = gameObject.transform.rotation;
                Vector3 euler = rotation.eulerAngles;
                euler.z = euler.z + 100 * Time.deltaTime;
                rotation.eulerAngles = euler;
                gameObject.transform.rotation = rotation;
                if ((gameObject.transform.rotation.eulerAngles.z > 180))
                {
                    rotation = gameObject.transform.rotation;
                    euler = rotation.eulerAngles;
                    euler.z = euler.z + 600 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
            }
            else if ((stepX < -0.1f))
            {
                // Mirrors the right-hand case for leftward movement: roll falls at 100 per second,
                // and while it still reads between 1 and 180 it falls a further 600 per second.
                Quaternion rotation = gameObject.transform.rotation;
                Vector3 euler = rotation.eulerAngles;
                euler.z = euler.z - 100 * Time.deltaTime;
                rotation.eulerAngles = euler;
                gameObject.transform.rotation = rotation;
                if ((gameObject.transform.rotation.eulerAngles.z > 1))
                    if ((gameObject.transform.rotation.eulerAngles.z < 180))
                    {
                        rotation = gameObject.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.z = euler.z - 600 * Time.deltaTime;
                        rotation.eulerAngles = euler;
                        gameObject.transform.rotation = rotation;
                    }
            }
            else if ((gameObject.transform.rotation.eulerAngles.z <= -1) || (gameObject.transform.rotation.eulerAngles.z >= 1))
            {
                if ((gameObject.transform.rotation.eulerAngles.z > 1) && (gameObject.transform.rotation.eulerAngles.z < 180))
                {
                    Quaternion rotation = gameObject.transform.rotation;
                    Vector3 euler = rotation.eulerAngles;
                    euler.z = euler.z - 100 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
                else if ((gameObject.transform.rotation.eulerAngles.z > 180) && (gameObject.transform.rotation.eulerAngles.z < 361))
                {
                    Quaternion rotation = gameObject.transform.rotation;
                    Vector3 euler = rotation.eulerAngles;
                    euler.z = euler.z + 100 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
            }

            // Pitch follows the same pattern for vertical steps, with 200 as the split between the
            // two sides, rising at 100 plus 300 per second and falling at 100 plus 250.
            if ((stepY > 0.1f))
            {
                Quaternion rotation = gameObject.transform.rotation;
                Vector3 euler = rotation.eulerAngles;
                euler.x = euler.x + 100 * Time.deltaTime;
                rotation.eulerAngles = euler;
                gameObject.transform.rotation = rotation;
                if ((gameObject.transform.rotation.eulerAngles.x > 200))
                {
                    rotation = gameObject.transform.rotation;
                    euler = rotation.eulerAngles;
                    euler.x = euler.x + 300 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
            }
            else if ((stepY < -0.1f))
            {
                Quaternion rotation = gameObject.transform.rotation;
                Vector3 euler = rotation.eulerAngles;
                euler.x = euler.x - 100 * Time.deltaTime;
                rotation.eulerAngles = euler;
                gameObject.transform.rotation = rotation;
                if ((gameObject.transform.rotation.eulerAngles.x > 0))
                    if ((gameObject.transform.rotation.eulerAngles.x < 200))
                    {
                        rotation = gameObject.transform.rotation;
                        euler = rotation.eulerAngles;
                        euler.x = euler.x - 250 * Time.deltaTime;
                        rotation.eulerAngles = euler;
                        gameObject.transform.rotation = rotation;
                    }
            }
            else if ((gameObject.transform.rotation.eulerAngles.x <= 18) || (gameObject.transform.rotation.eulerAngles.x >= 22))
            {
                if ((gameObject.transform.rotation.eulerAngles.x > 20) && (gameObject.transform.rotation.eulerAngles.x < 200))
                {
                    Quaternion rotation = gameObject.transform.rotation;
                    Vector3 euler = rotation.eulerAngles;
                    euler.x = euler.x - 150 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
                else if ((gameObject.transform.rotation.eulerAngles.x > 200)
                    || (gameObject.transform.rotation.eulerAngles.x < 18))
                {
                    Quaternion rotation = gameObject.transform.rotation;
                    Vector3 euler = rotation.eulerAngles;
                    euler.x = euler.x + 150 * Time.deltaTime;
                    rotation.eulerAngles = euler;
                    gameObject.transform.rotation = rotation;
                }
            }

            // Force-driven movement applies to every controller except JOYSTIC_II, which has
            // already placed the player directly.
            if (currentController != TV_Controller.JOYSTIC_II)
            {
                // Before pushing up, vertical velocity below 0.1 is zeroed, so the push takes
                // effect at once instead of first braking a fall. The DOWN branch does the same
                // for velocity above 0.1.
                if ((currAcc == accleration.UP))
                {
                    if ((gameObject.rigidbody.velocity.y < 0.1f))
                    {
                        Vector3 velocity = gameObject.rigidbody.velocity;
                        velocity.y = 0;
                        gameObject.rigidbody.velocity = velocity;
                    }

                    gameObject.rigidbody.AddForce(Vector3.up * verticalSpeed);
                }
                else if ((currAcc == accleration.DOWN))
                {
                    if ((gameObject.rigidbody.velocity.y > 0.1f))
                    {
                        Vector3 velocity = gameObject.rigidbody.velocity;
                        velocity.y = 0;
                        gameObject.rigidbody.velocity = velocity;
                    }

                    if ((currentController == TV_Controller.TILT))
                        gameObject.rigidbody.AddForce(Vector3.down * (verticalSpeed - 15));
                    else
                        gameObject.rigidbody.AddForce(Vector3.down * verticalSpeed);
                }
                else
                {
                    // With no vertical intent, vertical velocity is halved every step, so it dies
                    // away within a few steps.
                    Vector3 velocity = gameObject.rigidbody.velocity;
                    velocity.y = velocity.y - velocity.y / 2;
                    gameObject.rigidbody.velocity = velocity;
                }

                // Horizontal follows the same rule: opposing sideways velocity beyond 0.1 is
                // zeroed before pushing, and with no direction the sideways velocity is halved
                // every step.
                if ((currDir == direction.LEFT))
                {
                    if ((gameObject.rigidbody.velocity.x > 0.1f))
                    {
                        Vector3 velocity = gameObject.rigidbody.velocity;
                        velocity.x = 0;
                        gameObject.rigidbody.velocity = velocity;
                    }

                    gameObject.rigidbody.AddForce(Vector3.left * horizontalSpeed);
                }
                else if ((currDir == direction.RIGHT))
                {
                    if ((gameObject.rigidbody.velocity.x < -0.1f))
                    {
                        Vector3 velocity = gameObject.rigidbody.velocity;
                        velocity.x = 0;
                        gameObject.rigidbody.velocity = velocity;
                    }

                    gameObject.rigidbody.AddForce(Vector3.right * horizontalSpeed);
                }
                else
                {
                    Vector3 velocity = gameObject.rigidbody.velocity;
                    velocity.x = velocity.x - velocity.x / 2;
                    gameObject.rigidbody.velocity = velocity;
                }

                // Vertical velocity is capped at ±10 after the forces are added.
                if ((gameObject.rigidbody.velocity.y > 10))
                {
                    Vector3 velocity = gameObject.rigidbody.velocity;
                    velocity.y = 10;
                    gameObject.rigidbody.velocity = velocity;
                }

                if ((gameObject.rigidbody.velocity.y < -10))
                {
                    Vector3 velocity = gameObject.rigidbody.velocity;
                    velocity.y = -10;
                    gameObject.rigidbody.velocity = velocity;
                }

                // The roll target is sideways velocity times 6, so -5 gives -30 degrees. The
                // current roll is folded to a signed angle and moved toward the target at 150
                // degrees per second, and within 1 degree of the target it is left unchanged.
                zAngle = (int)(gameObject.rigidbody.velocity.x * 6);
                float roll = gameObject.transform.rotation.eulerAngles.z;
                if ((roll > 180))
                    roll -= 360;
                if ((roll + 1 < zAngle))
                    roll += 150 * Time.deltaTime;
                else if ((roll - 1 > zAngle))
                    roll -= 150 * Time.deltaTime;
                Quaternion rollRotation = gameObject.transform.rotation;
                Vector3 rollEuler = rollRotation.eulerAngles;
                rollEuler.z = roll;
                rollRotation.eulerAngles = rollEuler;
                gameObject.transform.rotation = rollRotation;
                // The pitch target is vertical velocity times 8, floored at -20 but not capped
                // upward: a climb at 2 gives 16 degrees and a fall at -10 gives -20. Pitch is
                // eased toward it the same way as roll.
                xAngle = (int)(gameObject.rigidbody.velocity.y * 8);
                if ((xAngle < -20))
                    xAngle = -20;
                float pitch = gameObject.transform.rotation.eulerAngles.x;
                if ((pitch > 180))
                    pitch -= 360;
                if ((pitch + 1 < xAngle))
                    pitch += 150 * Time.deltaTime;
                else if ((pitch - 1 > xAngle))
                    pitch -= 150 * Time.deltaTime;
                Quaternion pitchRotation = gameObject.transform.rotation;
                Vector3 pitchEuler = pitchRotation.eulerAngles;
                pitchEuler.x = pitch;
                pitchRotation.eulerAngles = pitchEuler;
                gameObject.transform.rotation = pitchRotation;
            }

            // Heading is pinned to 180 degrees every step, whatever the physics did. The z
            // velocity is then set to speed times the step time, so speed 3000 with a 0.02 s step
            // gives 60.
            Quaternion headingRotation = gameObject.transform.rotation;
            Vector3 headingEuler = headingRotation.eulerAngles;
            headingEuler.y = 180;
            headingRotation.eulerAngles = headingEuler;
            gameObject.transform.rotation = headingRotation;
            Vector3 forwardVelocity = gameObject.rigidbody.velocity;
            forwardVelocity.z = speed * Time.deltaTime;
            gameObject.rigidbody.velocity = forwardVelocity;
        }
        else
        {
            // While the game is over or counting down, forward motion is zeroed; once gameOver is
            // set, the player is also moved to y = -100 every step.
            Vector3 stoppedVelocity = gameObject.rigidbody.velocity;
            stoppedVelocity.z = 0;
            gameObject.rigidbody.velocity = stoppedVelocity;
            if (spawnManager.GetComponent<SpawnManager>().gameOver)
            {
                Vector3 hiddenPosition = gameObject.rigidbody.transform.position;
                hiddenPosition.y = -100;
                gameObject.rigidbody.transform.position = hiddenPosition;
            }
        }
    }

    /// <summary>
    /// A layer 14 trigger starts or restarts the slowdown. With sound on, the music drops to half
    /// volume and is restored after 0.7 s through GameVolumeNormal, which is called by name.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 14)
        {
            if (SpawnManager.sfx)
            {
                ((CountDown)GetComponent("CountDown")).GameMusic.volume = 0.5f;
                PowerUPSFX.Play();
                Invoke("GameVolumeNormal", 0.7f);
            }

            // initialSpeed is recorded only when no slowdown is running, so a second pickup keeps
            // the speed from before the first one rather than the reduced speed.
            if ((!slowDown)) initialSpeed = (int)speed;
            slowDown = true;
            slowDownTimer = 6f;
        }
    }

    /// <summary>
    /// Target of the delayed Invoke in OnTriggerEnter, which finds it by this exact name.
    /// </summary>
    public virtual void GameVolumeNormal()
    {
        ((CountDown)GetComponent("CountDown")).GameMusic.volume = 1f;
    }

    /// <summary>
    /// Target of the delayed Invoke on crash, found by name; it plays the menu music only if the
    /// music switch is on when the delay ends.
    /// </summary>
    public virtual void PlayMenuMusic()
    {
        if ((SpawnManager.music))
            ((SpawnManager)spawnManager.GetComponent("SpawnManager")).MenuMusic.Play();
    }

    /// <summary>
    /// Ends the run on the first layer 8 collision. The gameOver check makes later collisions do
    /// nothing, and from the moment the flag is set FixedUpdate holds the player still.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 8 && ((SpawnManager)spawnManager.GetComponent("SpawnManager")).gameOver == false)
        {
            if ((SpawnManager.sfx))
            {
                CrashSFX.Play();
            }

            ((CountDown)GetComponent("CountDown")).GameMusic.Stop();
            // Game music stops at once, and the menu music starts two seconds later.
            Invoke("PlayMenuMusic", 2);
            SpawnManager.currMenuMode = 2;
            Vector3 position = gameObject.transform.position;
            // The crash effect spawns one unit before the obstacle's z, at the player's current x,
            // y and rotation.
            position.z = collision.gameObject.transform.position.z - 1;
            Instantiate(crashParticle, position, gameObject.transform.rotation);
            ((MyCamera)cam.GetComponent("MyCamera")).goBackBit = true;
            ((MyCamera)cam.GetComponent("MyCamera")).goBackSpeed = speed / 150;
            // The camera's back-off speed is taken from the current speed divided by 150, so 3000
            // gives 20. The joystick is then reset, and high scores are saved before the gameOver
            // flag is set.
            SetJoyStick();
            ((SpawnManager)spawnManager.GetComponent("SpawnManager")).SetHighScores();
            ((SpawnManager)spawnManager.GetComponent("SpawnManager")).gameOver = true;
            ((SpawnManager)spawnManager.GetComponent("SpawnManager")).gamePlayMenu.BringIn("GameOverMenu");
        }
    }

    public virtual void OnGUI()
    {
    }
}
