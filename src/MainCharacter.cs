/*
 * Drives the player runner in a Unity scene: a single component registered as a static instance in
 * Awake, whose static methods let other game code switch it between running, jumping, dropping,
 * falling and the collision states, and toggle its trail and aura child objects. During the action
 * phase FixedUpdate advances, in order, the distance run, the per-state movement and the run
 * speed, each timed by adding fixed steps up to whole seconds. Vertical motion alternates between
 * manual position steps while the Rigidbody2D is kinematic (rising, sliding down) and physics
 * movement while it is not (falling). Update and FixedUpdate clamp the body to the ground height
 * captured in Awake. Every static method dereferences the instance, so none may be called before
 * Awake has run.
 */
using Assets;
using Assets.Gameplay.GameEnums;
using Assets.MainEnums;
using UnityEngine;

public class MainCharacter : MonoBehaviour {
    /// <summary>
    /// Names of direct child objects that Awake looks up to find the aura and the three trail
    /// effects; a child with any other name is not picked up.
    /// </summary>
    public const string AURA_EFFECT = "Aura";
    public const string NORMAL_DASH_TRAIL = "NormalDashTrail";
    public const string MEGA_DASH_TRAIL = "MegaDashTrail";
    public const string RUSH_TRAIL = "RushTrail";

    /// <summary>
    /// Movement and collision states read by updateState each fixed step; BUMP, TRIP and
    /// BULL_RAN_OVER block run and speed growth and lead to game over.
    /// </summary>
    public enum MainCharacterStates {
        MCS_NONE = 0,
        MCS_START = 1,
        MCS_IDLE = 2,
        MCS_RUN = 3,
        MCS_JUMP = 4,
        MCS_FALL = 5,
        MCS_DROP = 6,
        MCS_BUMP = 7,
        MCS_TRIP = 8,
        MCS_BOARDRUN = 9,
        MCS_BULL_RAN_OVER = 10
    };


    [HideInInspector]
    public MainCharacterStates currState = MainCharacterStates.MCS_IDLE;

    [Tooltip("300 is equals to 96px/sec")]
    public float runSpeedMin;
    [Tooltip("This is the speed value added to the current speed per second")]
    public float runSpeedAdditionalPerSecond;
    [Tooltip("300 is equals to 96px/sec")]
    public float runSpeedMax;
    [Tooltip("300 is equals to 96px")]
    public float jumpHeight;
    public float jumpSpeed;
    [Tooltip("this is the value added to the jump speed per jumpAccelerationTime. Ideally, this should be set to minimum amounts.Making it close to the jump speed amount will cause undesirable results")]
    public float jumpAcceleration;
    [Tooltip("value should be in milliseconds(1 is equal to 1 second)")]
    public float jumpAccelerationTime;
    [Tooltip("value is in milliseconds")]
    public float jumpHangTime;
    [Tooltip("This is used only when sliding down from a platform")]
    public float dropSpeed;

    /// <summary>
    /// Distance units gained per second, derived from the current speed in updateDistanceTravelled
    /// and left at its last value when speed drops to zero.
    /// </summary>
    [HideInInspector]
    public float meterPerSecond;
    [HideInInspector]
    public float currMeterRan;

    /// <summary>
    /// Child effect objects, each with the animator speed it had when pause(true) ran; a positive
    /// saved speed marks the effect as still frozen, which reset uses to restore it.
    /// </summary>
    private GameObject m_auraEffect;
    private float m_auraAnimPausedSpeed;

    private GameObject m_normDashTrail;
    private float m_normalDashAnimPausedSpeed;

    private GameObject m_megaDashTrail;
    private float m_megaDashAnimPausedSpeed;

    private GameObject m_rushTrail;
    private float m_rushTrailAnimSpeed;

    /// <summary>
    /// Seconds added up toward the next run speed increase.
    /// </summary>
    private float m_speedDT;
    /// <summary>
    /// Seconds added up toward the next addition to currMeterRan.
    /// </summary>
    private float m_timerDT;
    /// <summary>
    /// Holds the run speed saved by pause(true); FixedUpdate only advances movement while it is
    /// zero or less, so a saved speed also acts as the paused marker.
    /// </summary>
    private float m_prevSpeed;
    private float m_currSpeed;
    /// <summary>
    /// Height at which a jump stops rising; zero when no jump is in progress.
    /// </summary>
    private float m_jumpTargetY;
    /// <summary>
    /// Height of the surface last landed on, passed to run and checked by running to detect walking
    /// off a raised platform.
    /// </summary>
    private float m_steppedY;
    /// <summary>
    /// Ground height, taken from the starting position in Awake; the character is not left below it
    /// in the initial and action phases.
    /// </summary>
    private float m_groundY;
    private float m_currJumpSpeed;
    /// <summary>
    /// Seconds added up since the last jump speed step.
    /// </summary>
    private float m_jumpDT;
    private float m_startAnimDT;
    private float m_gameOverDT;
    private float m_gameOverSec;
    /// <summary>
    /// Height at the moment jump() was called, read back through getBeforeJumpY.
    /// </summary>
    private float m_beforeJumpLastY;

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    private static MainCharacter s_instance = null;
    public static MainCharacter getInstance() { return s_instance; }

    /// <summary>
    /// Enters the start state; with a dash power active the state still changes but the startled
    /// animation is skipped, and updateState later swaps to Run once Startled has finished.
    /// </summary>
    public static void start() {
        s_instance.currState = MainCharacterStates.MCS_START;
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH
           || MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH) {
            return;
        }
        MainCharacterAnimationController.playAnimation("Startled");
    }

    /// <summary>
    /// Returns to running unless a collision state, a dash power or the rush effect is active. A
    /// speed of zero or less, as left by bump, trip or reset, restarts at runSpeedMin.
    /// p_steppedObjectY is the landed surface height that running uses to detect a fall off its
    /// edge.
    /// </summary>
    public static void run(float p_steppedObjectY = 0.0f) {
        if (getCurrentState() == MainCharacterStates.MCS_BUMP
            || getCurrentState() == MainCharacterStates.MCS_TRIP
            || getCurrentState() == MainCharacterStates.MCS_BULL_RAN_OVER) {
            return;
        }
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH
            || MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH) {
            return;
        }
        if (MainCharacterEffect.getCurrentEffect() == EffectTypes.EFX_RUSH) {
            return;
        }
        if (s_instance.m_currSpeed <= 0) {
            s_instance.m_currSpeed = s_instance.runSpeedMin;
        }

        s_instance.currState = MainCharacterStates.MCS_RUN;
        // While the bull is active only the panic animation plays, and the looping run sounds are
        // left as they were.
        if (RagingBull.getIsActive()) {
            MainCharacterAnimationController.playAnimation("Panic");
        }
        else {
            // Board and normal running each stop the other's looping sound before starting their
            // own, so only one of the two loops plays.
            if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
                MainCharacterAnimationController.playAnimation("Board_Run");
                AudioManager.stopSfx((int)SoundFX.RUN);
                AudioManager.playSFX((int)SoundFX.BOARD_RUN, false, true);
            }
            else {
                MainCharacterAnimationController.playAnimation("Run");
                AudioManager.stopSfx((int)SoundFX.BOARD_RUN);
                AudioManager.playSFX((int)SoundFX.RUN, false, true);
            }
        }
        s_instance.m_steppedY = p_steppedObjectY;
        // Clearing the jump fields makes the next jump or bounce start again from jumpSpeed.
        s_instance.m_jumpDT = 0.0f;
        s_instance.m_currJumpSpeed = 0.0f;
        s_instance.m_jumpTargetY = 0.0f;
    }

    /// <summary>
    /// Ignored while already airborne, in a collision state, during rush, during a dash or after
    /// game over. The target is the current height plus jumpHeight; for example at y 100 with
    /// jumpHeight 300 the character rises until it passes 400, then jumping calls fall.
    /// </summary>
    public static void jump() {
        if (GameManager.getCurrentPhase() == MainScreenPhases.MSP_OVER) {
            return;
        }
        if (s_instance.currState == MainCharacterStates.MCS_JUMP
             || s_instance.currState == MainCharacterStates.MCS_TRIP
             || s_instance.currState == MainCharacterStates.MCS_BUMP
             || s_instance.currState == MainCharacterStates.MCS_BULL_RAN_OVER
             || s_instance.currState == MainCharacterStates.MCS_DROP
             || s_instance.currState == MainCharacterStates.MCS_FALL) {
            return;
        }
        if (MainCharacterEffect.getCurrentEffect() == EffectTypes.EFX_RUSH) {
            return;
        }
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH
           || MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH) {
            return;
        }
        // A positive leftover speed is kept; run, fall and slideDown reset it to zero, so a jump
        // from the ground starts at jumpSpeed.
        if (s_instance.m_currJumpSpeed <= 0) {
            s_instance.m_currJumpSpeed = s_instance.jumpSpeed;
        }
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_BOARD) {
            MainCharacterAnimationController.playAnimation("Board_Jump");
        }
        else {
            MainCharacterAnimationController.playAnimation("Jump");
        }

        s_instance.m_beforeJumpLastY = s_instance.transform.position.y;
        s_instance.m_jumpTargetY = s_instance.transform.position.y + s_instance.jumpHeight;
        stopLoopingSfx();
        AudioManager.playSFX((int)SoundFX.JUMP, true, false);
        s_instance.currState = MainCharacterStates.MCS_JUMP;
        // Forgets the surface underfoot and makes the body kinematic, so physics does not pull
        // against the manual rise in jumping.
        MainCharacterBottomCollider.resetCollidingObject();
        enableKinematics(true);
    }

    /// <summary>
    /// Starts Panic only when it is not already playing, so repeated calls do not restart it.
    /// </summary>
    public static void panicRun() {
        if (MainCharacterAnimationController.getCurrentAnimation() != "Panic") {
            MainCharacterAnimationController.playAnimation("Panic");
        }
    }

    /// <summary>
    /// Starts a rise of p_jumpHeight from the current height with no state checks and no sound or
    /// animation change; unlike jump it is accepted mid-air and keeps any jump speed already built
    /// up.
    /// </summary>
    public static void bounceUp(float p_jumpHeight) {
        if (s_instance.m_currJumpSpeed <= 0) {
            s_instance.m_currJumpSpeed = s_instance.jumpSpeed;
        }
        stopLoopingSfx();
        s_instance.m_jumpTargetY = s_instance.transform.position.y + p_jumpHeight;
        s_instance.currState = MainCharacterStates.MCS_JUMP;
        enableKinematics(true);
    }

    /// <summary>
    /// The jump fields are cleared even when one of the checks below then leaves the state
    /// unchanged. It is refused while any effect is active, not only rush. On success dropping
    /// moves the character down at dropSpeed with the body kinematic.
    /// </summary>
    public static void slideDown() {
        s_instance.m_jumpDT = 0.0f;
        s_instance.m_currJumpSpeed = 0.0f;
        s_instance.m_jumpTargetY = 0.0f;
        if (MainCharacterEffect.getCurrentEffect() != EffectTypes.EFX_NONE) {
            return;
        }
        if (s_instance.currState == MainCharacterStates.MCS_BUMP
            || s_instance.currState == MainCharacterStates.MCS_TRIP
            || s_instance.currState == MainCharacterStates.MCS_BULL_RAN_OVER) {
            return;
        }
        if (MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_MEGA_DASH
           || MainCharacterPower.getCurrentActivePower() == PowerTypes.POW_NORMAL_DASH) {
            return;
        }
        stopLoopingSfx();
        s_instance.currState = MainCharacterStates.MCS_DROP;
        enableKinematics(true);
    }

    /// <summary>
    /// Hands vertical motion to falling, which releases kinematics so physics moves the body until
    /// it reaches ground height.
    /// </summary>
    public static void fall() {
        s_instance.m_jumpDT = 0.0f;
        s_instance.m_currJumpSpeed = 0.0f;
        s_instance.m_jumpTargetY = 0.0f;
        stopLoopingSfx();
        s_instance.currState = MainCharacterStates.MCS_FALL;
    }

    /// <summary>
    /// Changes only the state; unlike slideDown it neither clears the jump fields nor sets
    /// kinematics.
    /// </summary>
    public static void drop() {
        s_instance.currState = MainCharacterStates.MCS_DROP;
    }

    /// <summary>
    /// Refused during dash, board and burrito powers, collision states, game over and pause. The
    /// effect starts only when useTacosAcquired returns true or the cheat option is set;
    /// useTacosAcquired is called first either way.
    /// </summary>
    public static void rush() {
        PowerTypes activePower = MainCharacterPower.getCurrentActivePower();
        if (activePower == PowerTypes.POW_MEGA_DASH
            || activePower == PowerTypes.POW_NORMAL_DASH
            || activePower == PowerTypes.POW_BOARD
            || activePower == PowerTypes.POW_BURRITO) {
            return;
        }
        if (s_instance.currState == MainCharacterStates.MCS_TRIP
            || s_instance.currState == MainCharacterStates.MCS_BUMP) {
            return;
        }
        if (GameManager.getCurrentPhase() == MainScreenPhases.MSP_OVER) {
            return;
        }
        if (s_instance.currState == MainCharacterStates.MCS_BULL_RAN_OVER) {
            return;
        }
        if (GameManager.getIsPaused() == true) {
            return;
        }

        if (SessionDataManager.getInstance().useTacosAcquired() || GameManager.getInstance().cheatOptions == CheatOptions.CHEAT_USE) {
            stopLoopingSfx();
            MainCharacterEffect.activateEffect(EffectTypes.EFX_RUSH);
            MissionsManager.getInstance().addToMissionProgress(Assets.Utils.MissionEnums.ObjectiveActions.PERFORM, Assets.Utils.MissionEnums.ObjectiveTargets.LUCHA_RUSH, 1);
        }
    }

    /// <summary>
    /// Repeated calls while slow is active do nothing, so the sound plays once per activation.
    /// </summary>
    public static void slow() {
        if (MainCharacterEffect.getCurrentEffect() == EffectTypes.EFX_SLOW) {
            return;
        }
        AudioManager.playSFX((int)SoundFX.SLOW_DOWN_ACQUIRED, false, false);
        MainCharacterEffect.activateEffect(EffectTypes.EFX_SLOW);
        enableKinematics(false);
    }



    /// <summary>
    /// Ignored while already reviving. reset clears state, speed, effects and powers and places the
    /// character at ground height, then run starts it again at runSpeedMin because reset left the
    /// speed at zero.
    /// </summary>
    public static void revive() {
        if (MainCharacterEffect.getCurrentEffect() == EffectTypes.EFX_REVIVE) {
            return;
        }
        reset();
        stopLoopingSfx();
        MainCharacterEffect.activateEffect(EffectTypes.EFX_REVIVE);
        run();
    }

    public static MainCharacterStates getCurrentState() {
        return s_instance.currState;
    }

    public static void setCurrentState(MainCharacterStates p_characterState) {
        s_instance.currState = p_characterState;
    }

    /// <summary>
    /// Reports zero after game over and during collision states whatever the stored value.
    /// </summary>
    public static float getCurrentSpeed() {
        if (GameManager.getCurrentPhase() == MainScreenPhases.MSP_OVER) {
            return 0;
        }
        if (s_instance.currState == MainCharacterStates.MCS_BUMP
            || s_instance.currState == MainCharacterStates.MCS_TRIP
            || s_instance.currState == MainCharacterStates.MCS_BULL_RAN_OVER) {
            return 0;
        }
        float currentSpeed = 0.0f;
        if (s_instance != null) {
            currentSpeed = s_instance.m_currSpeed;
        }
        return currentSpeed;
    }

    public static void setSpeed(float p_speed) {
        s_instance.m_currSpeed = p_speed;
    }

    /// <summary>
    /// With isKinematic true, gravity and collisions no longer move the body, which the manual rise
    /// in jumping and the slide in dropping rely on; false hands the body back to physics.
    /// </summary>
    public static void enableKinematics(bool p_value) {
        s_instance.GetComponent<Rigidbody2D>().isKinematic = p_value;
    }

    public static float getCurrentX() {
        return s_instance.transform.position.x;
    }

    public static float getCurrentY() {
        return s_instance.transform.position.y;
    }

    public static void setCurrentY(float p_y) {
        s_instance.transform.position = new Vector2(s_instance.transform.position.x, p_y);
    }

    /// <summary>
    /// Height in world units of the first SpriteRenderer found on the object or its children.
    /// </summary>
    public static float getHeight() {
        return s_instance.GetComponentInChildren<SpriteRenderer>().bounds.size.y;
    }

    /// <summary>
    /// Acts once per bump: the power is cleared, both speeds are zeroed so run later restarts from
    /// runSpeedMin, and kinematics are turned off. updateState then counts toward game over.
    /// </summary>
    public static void bump() {
        if (s_instance.currState != MainCharacterStates.MCS_BUMP) {
            MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
            MainCharacterAnimationController.playAnimation("Bump");
            s_instance.currState = MainCharacterStates.MCS_BUMP;

            stopLoopingSfx();

            AudioManager.playSFX((int)SoundFX.COLLISION, true, false);
            s_instance.m_currSpeed = 0.0f;
            s_instance.m_prevSpeed = 0.0f;
            enableKinematics(false);
        }
    }

    /// <summary>
    /// Has no effect during a bump or a bull run-over, so the collision already in progress keeps
    /// its animation and countdown.
    /// </summary>
    public static void trip() {
        if (s_instance.currState != MainCharacterStates.MCS_TRIP
            && s_instance.currState != MainCharacterStates.MCS_BUMP
            && s_instance.currState != MainCharacterStates.MCS_BULL_RAN_OVER) {
            stopLoopingSfx();
            AudioManager.playSFX((int)SoundFX.TRIP, false, false);
            s_instance.currState = MainCharacterStates.MCS_TRIP;
            s_instance.m_currSpeed = 0.0f;
            s_instance.m_prevSpeed = 0.0f;
            MainCharacterAnimationController.playAnimation("Trip");
            enableKinematics(false);
            MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
        }
    }

    /// <summary>
    /// Can replace a bump or trip already in progress; updateState ends the game once the bull has
    /// moved far enough.
    /// </summary>
    public static void bullRanOver() {
        if (s_instance.currState != MainCharacterStates.MCS_BULL_RAN_OVER) {
            enableKinematics(false);
            AudioManager.playSFX((int)SoundFX.COLLISION, true, false);
            s_instance.currState = MainCharacterStates.MCS_BULL_RAN_OVER;
            s_instance.m_currSpeed = 0.0f;
            s_instance.m_prevSpeed = 0.0f;
            MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);
            MainCharacterAnimationController.playAnimation("Trip");
        }
    }

    /// <summary>
    /// Stops the two sounds that loop while running; BOARD_RUN is started and stopped by run and
    /// the dash trail methods instead.
    /// </summary>
    public static void stopLoopingSfx() {
        AudioManager.stopSfx((int)SoundFX.RUN);
        AudioManager.stopSfx((int)SoundFX.BIGHEAD_LOOP);
    }

    public static float getCurrentMeterRan() {
        if (s_instance != null) {
            return s_instance.currMeterRan;
        }
        return 0.0f;
    }

    /// <summary>
    /// Does nothing when Awake found no aura child.
    /// </summary>
    public static void enableAuraEffect(bool p_value) {
        if (s_instance.m_auraEffect != null) {
            s_instance.m_auraEffect.SetActive(p_value);
        }
    }

    /// <summary>
    /// Needs a child named by RUSH_TRAIL. Turning the trail off also switches the animation back to
    /// Run, whatever state the character is in.
    /// </summary>
    public static void enableRushTrail(bool p_value) {
        if (p_value) {
            MainCharacterAnimationController.playAnimation("Dash");
        }
        else {
            MainCharacterAnimationController.playAnimation("Run");
        }

        s_instance.m_rushTrail.SetActive(p_value);
    }

    /// <summary>
    /// Same pattern as the rush trail, plus starting or stopping the looping board sound used while
    /// dashing.
    /// </summary>
    public static void enableNormalDashTrail(bool p_value) {
        if (p_value) {
            AudioManager.playSFX((int)SoundFX.BOARD_RUN, false, true);
            MainCharacterAnimationController.playAnimation("Dash");
        }
        else {
            AudioManager.stopSfx((int)SoundFX.BOARD_RUN);
            MainCharacterAnimationController.playAnimation("Run");
        }
        s_instance.m_normDashTrail.SetActive(p_value);
    }

    public static void enableMegaDashTrail(bool p_value) {
        if (p_value) {
            AudioManager.playSFX((int)SoundFX.BOARD_RUN, false, true);
            MainCharacterAnimationController.playAnimation("Dash");
        }
        else {
            AudioManager.stopSfx((int)SoundFX.BOARD_RUN);
            MainCharacterAnimationController.playAnimation("Run");
        }
        s_instance.m_megaDashTrail.SetActive(p_value);
    }

    public static float getCurrentMeterPerSecond() {
        return s_instance.meterPerSecond;
    }

    /// <summary>
    /// pause(true) stores each effect animator's speed and the run speed, then sets them to zero;
    /// pause(false) restores those values and clears the stores. Calls must pair in that order,
    /// since pause(false) on its own copies back zeroed stores. All four effect children must
    /// exist. Kinematics stay on while paused so gravity does not move the body, and are turned off
    /// on resume.
    /// </summary>
    public static void pause(bool p_value) {
        if (p_value) {
            s_instance.m_auraAnimPausedSpeed = s_instance.m_auraEffect.GetComponentInChildren<Animator>().speed;
            s_instance.m_auraEffect.GetComponentInChildren<Animator>().speed = 0.0f;

            s_instance.m_normalDashAnimPausedSpeed = s_instance.m_normDashTrail.GetComponentInChildren<Animator>().speed;
            s_instance.m_normDashTrail.GetComponentInChildren<Animator>().speed = 0.0f;

            s_instance.m_megaDashAnimPausedSpeed = s_instance.m_megaDashTrail.GetComponentInChildren<Animator>().speed;
            s_instance.m_megaDashTrail.GetComponentInChildren<Animator>().speed = 0.0f;

            s_instance.m_rushTrailAnimSpeed = s_instance.m_rushTrail.GetComponentInChildren<Animator>().speed;
            s_instance.m_rushTrail.GetComponentInChildren<Animator>().speed = 0.0f;

            s_instance.m_prevSpeed = s_instance.m_currSpeed;
            s_instance.m_currSpeed = 0.0f;
            enableKinematics(true);
        }
        else {
            s_instance.m_auraEffect.GetComponentInChildren<Animator>().speed = s_instance.m_auraAnimPausedSpeed;
            s_instance.m_auraAnimPausedSpeed = 0.0f;

            s_instance.m_normDashTrail.GetComponentInChildren<Animator>().speed = s_instance.m_normalDashAnimPausedSpeed;
            s_instance.m_normalDashAnimPausedSpeed = 0.0f;

            s_instance.m_megaDashTrail.GetComponentInChildren<Animator>().speed = s_instance.m_megaDashAnimPausedSpeed;
            s_instance.m_megaDashAnimPausedSpeed = 0.0f;

            s_instance.m_rushTrail.GetComponentInChildren<Animator>().speed = s_instance.m_rushTrailAnimSpeed;
            s_instance.m_rushTrailAnimSpeed = 0.0f;

            enableKinematics(false);
            s_instance.m_currSpeed = s_instance.m_prevSpeed;
            s_instance.m_prevSpeed = 0.0f;
        }
        MainCharacterAnimationController.pause(p_value);
    }

    /// <summary>
    /// Changes only the transparency of the first child SpriteRenderer and keeps its red, green and
    /// blue values.
    /// </summary>
    public static void setAlpha(float p_alphaValue) {
        Color color = s_instance.GetComponentInChildren<SpriteRenderer>().color;
        s_instance.GetComponentInChildren<SpriteRenderer>().color = new Color(color.r, color.g, color.b, p_alphaValue);
    }

    /// <summary>
    /// Returns to a pre-run state: state NONE, counters at zero, no effect or power. Animators left
    /// frozen by an unmatched pause(true) are restored first, with a positive saved speed as the
    /// sign of a freeze. Turning off the dash and rush trails plays Run, and the animation
    /// controller reset comes after that. The character ends at ground height with kinematics off.
    /// </summary>
    public static void reset() {
        s_instance.currState = MainCharacterStates.MCS_NONE;
        s_instance.m_startAnimDT = 0;
        s_instance.m_currSpeed = 0;
        s_instance.m_prevSpeed = 0;
        s_instance.meterPerSecond = 0;
        s_instance.m_timerDT = 0;
        s_instance.currMeterRan = 0;
        s_instance.m_startAnimDT = 0;
        s_instance.m_gameOverDT = 0;
        s_instance.m_gameOverSec = 0;

        MainCharacterEffect.activateEffect(EffectTypes.EFX_NONE);
        MainCharacterPower.activatePower(PowerTypes.POW_NONE, 0);

        // auraEffect
        if (s_instance.m_auraAnimPausedSpeed > 0.0f) {
            s_instance.m_auraEffect.GetComponentInChildren<Animator>().speed = s_instance.m_auraAnimPausedSpeed;
            s_instance.m_auraAnimPausedSpeed = 0.0f;
        }

        // normal dash trail
        if (s_instance.m_normalDashAnimPausedSpeed > 0.0f) {
            s_instance.m_normDashTrail.GetComponentInChildren<Animator>().speed = s_instance.m_normalDashAnimPausedSpeed;
            s_instance.m_normalDashAnimPausedSpeed = 0.0f;
        }

        // mega dash trail
        if (s_instance.m_megaDashAnimPausedSpeed > 0.0f) {
            s_instance.m_megaDashTrail.GetComponentInChildren<Animator>().speed = s_instance.m_megaDashAnimPausedSpeed;
            s_instance.m_megaDashAnimPausedSpeed = 0.0f;
        }

        // rush trail
        if (s_instance.m_rushTrailAnimSpeed > 0.0f) {
            s_instance.m_rushTrail.GetComponentInChildren<Animator>().speed = s_instance.m_rushTrailAnimSpeed;
            s_instance.m_rushTrailAnimSpeed = 0.0f;
        }

        enableAuraEffect(false);
        enableRushTrail(false);
        enableNormalDashTrail(false);
        enableMegaDashTrail(false);
        MainCharacterPower.reset();
        enableKinematics(false);
        s_instance.m_currSpeed = s_instance.m_prevSpeed;
        s_instance.m_prevSpeed = 0.0f;
        MainCharacterAnimationController.reset();
        s_instance.transform.position = new Vector2(s_instance.transform.position.x, s_instance.m_groundY);
        MainCharacterBottomCollider.resetCollidingObject();
    }

    public static float getGroundY() {
        return s_instance.m_groundY;
    }

    public static float getBeforeJumpY() {
        return s_instance.m_beforeJumpLastY;
    }

    /// <summary>
    /// Makes jumpHeight and jumpSpeed non-negative and caps jumpAcceleration at jumpSpeed; for
    /// example jumpSpeed -400 becomes 400, and an acceleration of 500 is then cut to 400. The
    /// current height becomes the ground height for the rest of the session.
    /// </summary>
    void Awake() {
        this.jumpHeight = this.jumpHeight < 0 ? -jumpHeight : jumpHeight;
        this.jumpSpeed = this.jumpSpeed < 0 ? -jumpSpeed : jumpSpeed;
        this.jumpAcceleration = this.jumpAcceleration > this.jumpSpeed ? this.jumpSpeed : this.jumpAcceleration;
        this.m_groundY = this.transform.position.y;
        this.m_currSpeed = 0;

        if (s_instance == null) {
            s_instance = this;
        }
        // Iterating a Transform visits only direct children, so the effect objects must sit one
        // level below the character.
        foreach (Transform child in this.transform) {
            if (child.name == AURA_EFFECT) {
                this.m_auraEffect = child.gameObject;
            }
            if (child.name == MEGA_DASH_TRAIL) {
                this.m_megaDashTrail = child.gameObject;
            }
            if (child.name == NORMAL_DASH_TRAIL) {
                this.m_normDashTrail = child.gameObject;
            }
            if (child.name == RUSH_TRAIL) {
                this.m_rushTrail = child.gameObject;
            }
        }
    }

    /// <summary>
    /// Keeps the character from sinking below ground in the initial and action phases and while
    /// paused; after game over no clamp is applied.
    /// </summary>
    void Update() {
        if (GameManager.getIsPaused() == false) {
            switch (GameManager.getCurrentPhase()) {
                case MainScreenPhases.MSP_INITIAL:
                case MainScreenPhases.MSP_ACTION:
                    if (this.transform.position.y <= this.m_groundY) {
                        this.transform.position = new Vector2(this.transform.position.x, this.m_groundY);
                    }
                    break;
            }
        }
        else {
            if (this.transform.position.y <= this.m_groundY) {
                this.transform.position = new Vector2(this.transform.position.x, this.m_groundY);
            }
        }
    }

    /// <summary>
    /// Only the action phase moves the character, and only while no paused speed is stored in
    /// m_prevSpeed; the initial phase runs just the state logic so the start animation can play
    /// out.
    /// </summary>
    void FixedUpdate() {
        if (GameManager.getIsPaused() == false) {
            if (GameManager.getCurrentPhase() == MainScreenPhases.MSP_ACTION) {
                if (this.m_prevSpeed <= 0) {
                    if (this.transform.position.y <= this.m_groundY) {
                        this.transform.position = new Vector2(this.transform.position.x, this.m_groundY);
                    }
                    updateDistanceTravelled(Time.fixedDeltaTime);
                    updateState(Time.fixedDeltaTime);
                    updateSpeed(Time.fixedDeltaTime);
                }
            }
            else if (GameManager.getCurrentPhase() == MainScreenPhases.MSP_INITIAL) {
                updateState(Time.fixedDeltaTime);
            }
        }
    }

    public float getMainCharSpeed() {
        return this.m_currSpeed;
    }

    /// <summary>
    /// meterPerSecond is the speed divided by the GameManager's scale, and it is added to the total
    /// once per second of fixed steps; at speed 600 and scale 100, for example, each second adds 6.
    /// The timer resets to zero rather than subtracting one, so any part of a step past the second
    /// is dropped, and while speed is zero the timer does not advance.
    /// </summary>
    private void updateDistanceTravelled(float p_time = 0.0f) {
        if (GameManager.getCurrentPhase() != MainScreenPhases.MSP_OVER) {
            if (m_currSpeed > 0) {
                this.meterPerSecond = this.m_currSpeed / GameManager.getInstance().meterPerSecond;
                this.m_timerDT += p_time;
                if (this.m_timerDT >= 1) {
                    this.m_timerDT = 0.0f;
                    this.currMeterRan += this.meterPerSecond;
                }
            }
        }
    }

    private void updateState(float p_time = 0.0f) {
        switch (this.currState) {
            // Waits until elapsed time passes the animation's normalized length plus 1.75 seconds
            // and Startled has finished, then lets the bull fall behind and plays Run; the state
            // itself stays START.
            case MainCharacterStates.MCS_START:
                this.m_startAnimDT += p_time;
                if (this.m_startAnimDT > MainCharacterAnimationController.getCurrentAnimationFramesLengthNormalizedTime() + 1.75f) {
                    if (MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Startled") == true) {
                        this.m_startAnimDT = 0;
                        RagingBull.setIsLeftBehind(true);
                        MainCharacterAnimationController.playAnimation("Run");
                    }
                }
                break;
            case MainCharacterStates.MCS_IDLE:
                break;
            case MainCharacterStates.MCS_RUN:
                running();
                break;
            case MainCharacterStates.MCS_JUMP:
                // During rush the jump holds at its current height.
                if (MainCharacterEffect.getCurrentEffect() != EffectTypes.EFX_RUSH) {
                    jumping();
                }
                break;
            case MainCharacterStates.MCS_DROP:
                dropping();
                break;
            case MainCharacterStates.MCS_FALL:
                falling();
                break;
            case MainCharacterStates.MCS_BUMP:
            case MainCharacterStates.MCS_TRIP:
                bool animFinished = false;
                if (s_instance.currState == MainCharacterStates.MCS_TRIP) {
                    animFinished = MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Trip");
                }
                else if (s_instance.currState == MainCharacterStates.MCS_BUMP) {
                    animFinished = MainCharacterAnimationController.getIsCurrentAnimationFinishedByName("Bump");
                }
                // Plays Trip again if another animation replaced it during the trip.
                if (currState == MainCharacterStates.MCS_TRIP) {
                    if (MainCharacterAnimationController.getCurrentAnimation() != "Trip") {
                        MainCharacterAnimationController.playAnimation("Trip");
                    }
                }
                // Each full second adds one to m_gameOverSec; from the third second on, the phase
                // switches to over at the first whole second where the collision animation has
                // finished.
                this.m_gameOverDT += p_time;
                if (this.m_gameOverDT >= 1) {
                    this.m_gameOverDT = 0;
                    this.m_gameOverSec += 1;
                    if (this.m_gameOverSec >= 3) {
                        if (animFinished) {
                            this.m_gameOverSec = 0;
                            GameManager.setCurrentPhase(MainScreenPhases.MSP_OVER, false);
                            enableKinematics(false);
                        }
                    }
                }
                break;
            case MainCharacterStates.MCS_BULL_RAN_OVER:
                enableKinematics(false);
                // Ends the game once the bull's x passes half the screen's pixel width, for
                // example 960 on a 1920-wide display.
                if (RagingBull.getCurrentX() > Screen.currentResolution.width * 0.5f) {
                    GameManager.setCurrentPhase(MainScreenPhases.MSP_OVER, false);
                }
                break;
        }
    }

    /// <summary>
    /// Adds runSpeedAdditionalPerSecond once per second of fixed steps outside the collision
    /// states. The limit is checked before adding, so speed can pass runSpeedMax by up to one
    /// increment: with a max of 1000, a speed of 980 and an increment of 50, it reaches 1030 and
    /// then stops growing.
    /// </summary>
    private void updateSpeed(float p_time = 0.0f) {
        if ((s_instance.currState != MainCharacterStates.MCS_TRIP
            && s_instance.currState != MainCharacterStates.MCS_BUMP
            && s_instance.currState != MainCharacterStates.MCS_BULL_RAN_OVER)) {
            if (m_currSpeed <= runSpeedMax) {
                m_speedDT += p_time;
                if (m_speedDT >= 1) {
                    m_speedDT = 0;
                    m_currSpeed += runSpeedAdditionalPerSecond;
                }
            }
        }
    }

    /// <summary>
    /// Inside FixedUpdate Time.deltaTime equals the fixed step. Jump speed grows by
    /// jumpAcceleration each time jumpAccelerationTime seconds have passed, and the position moves
    /// only on those steps; with jumpSpeed 300, jumpAcceleration 10 and a 0.02 step, the first move
    /// raises y by 310 × 0.02 = 6.2. Once y passes the target, fall takes over.
    /// </summary>
    private void jumping() {
        if (this.transform.position.y > this.m_jumpTargetY) {
            this.m_jumpDT = 0.0f;
            this.m_currJumpSpeed = 0.0f;
            this.m_jumpTargetY = 0.0f;
            fall();
        }
        else {
            this.m_jumpDT += Time.deltaTime;
            if (this.m_jumpDT >= this.jumpAccelerationTime) {
                this.m_jumpDT = 0;
                this.m_currJumpSpeed += this.jumpAcceleration;
                this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + (this.m_currJumpSpeed * Time.deltaTime));
            }
        }
    }

    /// <summary>
    /// Detects walking off a raised surface: with the stepped height above ground, a character more
    /// than 30 units above ground but less than 30 above the stepped height starts falling. For
    /// example, with ground 0 and steppedY 200, y 150 falls while y 210 keeps running. Kinematics
    /// are released each step so physics carries the body.
    /// </summary>
    private void running() {
        if (MainCharacterEffect.getCurrentEffect() != EffectTypes.EFX_RUSH) {
            enableKinematics(false);
            if (this.m_steppedY > this.m_groundY) {
                if (this.transform.position.y > this.m_groundY + 30) {
                    if (this.transform.position.y < this.m_steppedY + 30) {
                        fall();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Physics carries the body down; on reaching ground height it is snapped there and run resumes
    /// with the ground as the stepped surface. Nothing happens during rush.
    /// </summary>
    private void falling() {
        if (MainCharacterEffect.getCurrentEffect() != EffectTypes.EFX_RUSH) {
            if (this.transform.position.y <= this.m_groundY) {
                this.transform.position = new Vector2(this.transform.position.x, this.m_groundY);
                run(this.m_groundY);
            }
            else {
                enableKinematics(false);
            }
        }
    }

    /// <summary>
    /// Moves down dropSpeed units per second by hand with the body kinematic, then resumes running
    /// at ground height. Unlike falling it does not snap to the ground first; the clamps in Update
    /// and FixedUpdate correct any overshoot.
    /// </summary>
    private void dropping() {
        if (MainCharacterEffect.getCurrentEffect() != EffectTypes.EFX_RUSH) {
            if (this.transform.position.y <= this.m_groundY) {
                run(this.m_groundY);
            }
            else {
                this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y - (this.dropSpeed * Time.deltaTime));
                enableKinematics(true);
            }
        }
    }
}
