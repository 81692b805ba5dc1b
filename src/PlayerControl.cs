/*
 * Drives the player character as a physics body through a state machine kept in
 * player_state_change. FixedUpdate switches on that state each physics step to steer from the
 * joypad, cap speed, keep the camera following, count falls below a height and run down the combo
 * timer. Trigger contacts with panels pick a jump impulse from the panel kind and the current jump
 * and speed levels, update combo, lives and effects, and store the impulse in jumpVector.
 * ReserveJump then starts a coroutine that applies that impulse a moment later. Public methods
 * called from outside move the state forward (PreStartPlayGame, StartPlayGame, GameOver, Continue)
 * or pass in coins and time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    // Member Variables
    private PLAYER_STATE player_state_change;
    /// <summary>
    /// Seconds a combo stays alive after its last increment; IncrementCombo restarts the countdown
    /// at this value and MonitorCombo subtracts elapsed time from it.
    /// </summary>
    private readonly float TIME_OF_COMBO_CHAINABLE = 5.0f;
    /// <summary>
    /// IsPrecipitate only counts a drop below the fall height while this is true; Initialize and
    /// Precipitate set it back to true.
    /// </summary>
    public bool fall_flag;
    /// <summary>
    /// Respawn point: Precipitate places the player 3 units above it. Within this class it is only
    /// zeroed in Initialize and read in Precipitate.
    /// </summary>
    public Vector3 recoveryPanelPosition;
    /// <summary>
    /// Position of the last panel handled; the RETURN panel aims its arc back at this point.
    /// </summary>
    private Vector3 previousPanelPosition;

    /// <summary>
    /// Upward impulse per jumpLevel (index 0 to 6); level 3 gives 210. Every change to jumpLevel in
    /// this class is clamped to 0..6, which keeps the index in range.
    /// </summary>
    private readonly float[] JUMP_POWER = new float[]
    { 190.0f, 200.0f, 205.0f, 210.0f, 220.0f, 240.0f, 260.0f };
    /// <summary>
    /// Force multiplier per speedLevel, used by CutoutSpeed as 100 × axis × value; at level 3 with
    /// a stick tilt of 0.5 the push is 100 × 0.5 × 4.0 = 200.
    /// </summary>
    private readonly float[] ACCELERATING_POWER = new float[]
    { 2.5f, 3.0f, 3.5f, 4.0f, 4.5f, 5.0f, 5.5f };
    /// <summary>
    /// Top horizontal speed per speedLevel before it is scaled by stick tilt in CutoutSpeed.
    /// </summary>
    private readonly float[] NORMAL_MOVE_SPEED_LIMIT = new float[]
    { 3.0f,4.0f, 5.0f, 6.0f, 7.0f, 8.0f, 9.0f };
    /// <summary>
    /// Impulse per jumpLevel for the left arrow panel: sideways part fixed at -200 on x, upward
    /// part rising with the level, e.g. level 3 gives (-200, 250, 0).
    /// </summary>
    private readonly Vector3[] LEFT_MOVE = {
        new Vector3(-200.0f,180.0f,0.0f), new Vector3(-200.0f,200.0f,0.0f),
        new Vector3(-200.0f,220.0f,0.0f), new Vector3(-200.0f,250.0f,0.0f),
        new Vector3(-200.0f,280.0f,0.0f), new Vector3(-200.0f,310.0f,0.0f),
        new Vector3(-200.0f,350.0f,0.0f), };
    /// <summary>
    /// Same as LEFT_MOVE but pushing +200 along z.
    /// </summary>
    private readonly Vector3[] UP_MOVE = {
        new Vector3(0.0f,180.0f,200.0f), new Vector3(0.0f,200.0f,200.0f),
        new Vector3(0.0f,220.0f,200.0f), new Vector3(0.0f,250.0f,200.0f),
        new Vector3(0.0f,280.0f,200.0f), new Vector3(0.0f,310.0f,200.0f),
        new Vector3(0.0f,350.0f,200.0f), };
    /// <summary>
    /// Same as LEFT_MOVE but pushing -200 along z.
    /// </summary>
    private readonly Vector3[] DOWN_MOVE = {
        new Vector3(0.0f,180.0f,-200.0f), new Vector3(0.0f,200.0f,-200.0f),
        new Vector3(0.0f,220.0f,-200.0f), new Vector3(0.0f,250.0f,-200.0f),
        new Vector3(0.0f,280.0f,-200.0f), new Vector3(0.0f,310.0f,-200.0f),
        new Vector3(0.0f,350.0f,-200.0f), };
    /// <summary>
    /// Same as LEFT_MOVE but pushing +200 along x.
    /// </summary>
    private readonly Vector3[] RIGHT_MOVE = {
        new Vector3(200.0f,180.0f,0.0f), new Vector3(200.0f,200.0f,0.0f),
        new Vector3(200.0f,220.0f,0.0f), new Vector3(200.0f,250.0f,0.0f),
        new Vector3(200.0f,280.0f,0.0f), new Vector3(200.0f,310.0f,0.0f),
        new Vector3(200.0f,350.0f,0.0f), };
    /// <summary>
    /// Like UP_MOVE but with a 500 push along z, so the player travels farther in the same jump.
    /// </summary>
    private readonly Vector3[] DOUBLE_UP_MOVE = {
        new Vector3(0.0f,180.0f,500.0f), new Vector3(0.0f,200.0f,500.0f),
        new Vector3(0.0f,220.0f,500.0f), new Vector3(0.0f,250.0f,500.0f),
        new Vector3(0.0f,280.0f,500.0f), new Vector3(0.0f,310.0f,500.0f),
        new Vector3(0.0f,350.0f,500.0f), };

    /// <summary>
    /// Fixed upward impulse for special panels; it ignores jumpLevel, so a level change made on
    /// that panel only shows on later jumps.
    /// </summary>
    private readonly Vector3 SP_PANEL_JUMP = new Vector3(0.0f, 230.0f, 0.0f);
    private readonly Vector3 BROOM_PANEL_JUMP = new Vector3(0.0f, 250.0f, 0.0f);
    /// <summary>
    /// Impulse chosen by the trigger handlers and read later by the Jump or ForcedlyFall coroutine,
    /// so the coroutine uses whatever value was last stored.
    /// </summary>
    private Vector3 jumpVector;

    public int currentCombo;
    /// <summary>
    /// Countdown in seconds until the combo is cut; zero means no countdown is running.
    /// </summary>
    private float timeOfComboChainable = 0.0f;

    /// <summary>
    /// Smoothed stick values written by JoystickControl and read by CutoutSpeed; ClearMoveAxis and
    /// several states zero them.
    /// </summary>
    private float axis_x;
    private float axis_z;
    /// <summary>
    /// True from ReserveJump until the Jump coroutine ends; while set, panel contacts are ignored
    /// so a single landing cannot trigger two jumps.
    /// </summary>
    private bool isReservedJump;

    /// <summary>
    /// Index into JUMP_POWER and the arrow tables; Initialize and PlayerStateReset put it back to 3
    /// and override any value set in the inspector.
    /// </summary>
    [SerializeField][Range(0, 6)]
    private int jumpLevel = 3;
    /// <summary>
    /// Index into ACCELERATING_POWER and NORMAL_MOVE_SPEED_LIMIT, reset to 3 the same way as
    /// jumpLevel.
    /// </summary>
    [SerializeField][Range(0, 6)]
    private int speedLevel = 3;

    /// <summary>
    /// Set by ReserveFinishPoseAnimation; the next contact after the goal then plays the finish
    /// pose rather than another bounce.
    /// </summary>
    private bool isReservedFinishPose = false;

    /// <summary>
    /// Only the y value is read: IsPrecipitate counts a fall once the player drops below -30.
    /// </summary>
    private Vector3 fall_judge_position = new Vector3(0.0f, -30.0f, 0.0f);
    /// <summary>
    /// Snapshot of IsFalling taken in FixedUpdate; the panel handlers ignore contacts made while it
    /// is false, so a panel touched on the way up does nothing.
    /// </summary>
    private bool falling;

    /// <summary>
    /// Starts as STAY, the enum's first member, and is only moved to FINISH by the after-goal
    /// handler.
    /// </summary>
    private GOAL_STEP goalStep;

    // Reference
    private HoppingJoypad joypad;
    /// <summary>
    /// Lerp factors in JoystickControl: 0.04 per step while touched, so a full tilt builds slowly
    /// (0 → 0.04 → about 0.078), and 0.5 while untouched, so the axis settles fast.
    /// </summary>
    private readonly float joypadSensitivityPositive = 0.04f;
    private readonly float joypadSensitivityNegative = 0.5f;

    /// <summary>
    /// Selects the speed cap in CutoutSpeed and the path in ReserveJump; a landing resets it to
    /// NORMAL before the new panel is handled.
    /// </summary>
    private JUMP_TYPE jump_type;

    private KohaneModelSwitcher model;
    private KohaneVoiceManager voice;
    private KohaneSeSpeaker se;
    private ChainingComboCount chainingComboCount;
    /// <summary>
    /// Animator trigger name for each panel kind, also passed to hopControl.Action; a kind missing
    /// from this table makes the indexer throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<Panel.KIND, string> dictionaryOfJumpAnimation = new Dictionary<Panel.KIND, string>()
    {
        {Panel.KIND.NORMAL, "Jump"},
        {Panel.KIND.JUMP_UP, "Spin"},
        {Panel.KIND.JUMP_DOWN, "Spin"},
        {Panel.KIND.SPEED_UP, "Spin"},
        {Panel.KIND.SPEED_DOWN, "Spin"},
        {Panel.KIND.ARROW_RANDOM, "Jump"},
        {Panel.KIND.ARROW_LEFT, "Leftflip"},
        {Panel.KIND.ARROW_UP, "Frontflip"},
        {Panel.KIND.ARROW_DOWN, "Backflip"},
        {Panel.KIND.ARROW_RIGHT, "Rightflip"},
        {Panel.KIND.ARROW_DOUBLE_UP, "DoubleForward"},
        {Panel.KIND.TIME_UP, "Spin"},
        {Panel.KIND.TIME_DOWN, "Spin"},
        {Panel.KIND.LIFE, "Spin"},
        {Panel.KIND.DOKURO, "Damage"},
        {Panel.KIND.Ice, "Ice"},
        {Panel.KIND.COIN, "Spin"},
        {Panel.KIND.LV_UP, "Spin"},
        {Panel.KIND.MIDIUM_BOSS, "Jump"},
        {Panel.KIND.BIG_BOSS, "Jump"},
        {Panel.KIND.BROOM, "Warp"},
        {Panel.KIND.RETURN, "Jump"},
        {Panel.KIND.BATU, "Jump"},
        {Panel.KIND.START, "Jump"},
        {Panel.KIND.BLANK, "Damage"},
        {Panel.KIND.PITFALL, "Damage"},
        {Panel.KIND.GOAL, "Jump"},
    };

    private HopControl hopControl;
    private WithCamera withCamera;
    [SerializeField] Score score;
    private Rigidbody rd;
    private MyLife myLife;
    public PlayingUi playingUi;
    public TimeValue timeValue;
    GameMain gameMain;
    [SerializeField] CoinDisplay coinDisplay;
    /// <summary>
    /// Times a life was lost; CountUpDead stops at uint.MaxValue instead of wrapping.
    /// </summary>
    private uint countOfDead;
    /// <summary>
    /// Panel sounds are skipped until OnFinishLoadStage sets this, so contacts made during stage
    /// setup stay silent.
    /// </summary>
    private bool isFinishedLoadStage;
    [SerializeField] KohaneEffectController effect;

    // Enum
    private enum GOAL_STEP
    {
        /// <summary>
        /// Player bounces in place after the goal.
        /// </summary>
        STAY,
        /// <summary>
        /// Finish pose is playing; the player is pinned and the camera eases in.
        /// </summary>
        FINISH
    }
    /// <summary>
    /// Set on every life loss and read from outside through the causeOfDeath property.
    /// </summary>
    public enum CauseOfDeath
    {
        Fall,
        SkullPanel,
        TimeUp
    }

    // Properties
    public int longestCombo { get; private set; }
    /// <summary>
    /// Last cause recorded; it is only overwritten when a new death is registered.
    /// </summary>
    public CauseOfDeath causeOfDeath { get; private set; }

    // Unity Method
    void Start()
    {
        // Joypad input lives on the same object as GameMain, so GameMain has to be found first.
        gameMain = GameObject.FindObjectOfType<GameMain>();
        joypad = gameMain.GetComponent<HoppingJoypad>();
        voice = GetComponent<KohaneVoiceManager>();
        se = GetComponentInChildren<KohaneSeSpeaker>();
        rd = GetComponent<Rigidbody>();
        chainingComboCount = GameObject.FindObjectOfType<ChainingComboCount>();
        
        // Initialize only assigns fields, so calling it before the remaining references are
        // fetched is enough.
        Initialize();

        model = this.gameObject.GetComponent<KohaneModelSwitcher>();
        hopControl = this.gameObject.GetComponentInChildren<HopControl>();
        withCamera = GameObject.Find("WithCamera").GetComponent<WithCamera>();
        myLife = GameObject.FindObjectOfType<MyLife>();

        // Death count and the load flag start fresh on every Start.
        countOfDead = 0;
        isFinishedLoadStage = false;
    }
    
    void FixedUpdate()
    {
        // Every branch runs once per physics step; state changes made inside a branch take effect
        // on the next step.
        switch (player_state_change)
        {
            // ゲーム開始前
            case PLAYER_STATE.STANDBY:
                // Before play starts, the camera follows and falling is tracked, but there is no
                // stick input or fall penalty.
                StalkingPlayer();
                falling = IsFalling();
                AvertOutleapGoal();
                break;

            // Runs the same body as PLAYINGGAME.
            case PLAYER_STATE.PRE_PLAYINGGAME:
                JoystickControl();
                CutoutSpeed();
                StalkingPlayer();

                // The switch to TIMEOUT does not stop the rest of this step, so the fall check
                // below still runs once more.
                if (timeValue.leftTime <= 0.0f)
                {
                    player_state_change = PLAYER_STATE.TIMEOUT;
                }

                // 落下
                if (IsPrecipitate() == true)
                {
                    // Losing the last life calls GameOver on GameMain, but the state still becomes
                    // FALL, so the next step's Precipitate handles the empty-life case.
                    myLife.LostLife();
                    if (myLife.IsZero())
                    {
                        gameMain.GameOver();
                    }

                    causeOfDeath = CauseOfDeath.Fall;
                    CountUpDead();
                    player_state_change = PLAYER_STATE.FALL;
                }

                // Sampled after steering and the fall check; the trigger handlers read this value
                // on later contacts.
                falling = IsFalling();
                MonitorCombo();
                AvertOutleapGoal();
                break;

            // Normal play; same sequence as PRE_PLAYINGGAME.
            case PLAYER_STATE.PLAYINGGAME:
                JoystickControl();
                CutoutSpeed();
                StalkingPlayer();

                // The switch to TIMEOUT does not stop the rest of this step, so the fall check
                // below still runs once more.
                if (timeValue.leftTime <= 0.0f)
                {
                    player_state_change = PLAYER_STATE.TIMEOUT;
                }

                // 落下
                if (IsPrecipitate() == true)
                {
                    // Losing the last life calls GameOver on GameMain, but the state still becomes
                    // FALL, so the next step's Precipitate handles the empty-life case.
                    myLife.LostLife();
                    if (myLife.IsZero())
                    {
                        gameMain.GameOver();
                    }

                    causeOfDeath = CauseOfDeath.Fall;
                    CountUpDead();
                    player_state_change = PLAYER_STATE.FALL;
                }

                falling = IsFalling();
                MonitorCombo();
                AvertOutleapGoal();
                break;

            // ゴールエリアに入った
            case PLAYER_STATE.IN_GOAL_AREA:
                // Stick input is dropped and FloatUpAfterGoal keeps the player from sinking below
                // 1.5 while the goal sequence runs.
                axis_x = 0.0f;
                axis_z = 0.0f;

                falling = IsFalling();
                StalkingPlayer();
                FloatUpAfterGoal();
                MonitorCombo();
                AvertOutleapGoal();
                break;

            // ゴールしました
            case PLAYER_STATE.GOAL:
                switch (goalStep)
                {
                    case GOAL_STEP.STAY:
                        // Horizontal movement is frozen while vertical movement stays free, so the
                        // player bounces in place on contacts handled by
                        // OnTriggerEnterPanelAfterGoal.
                        rd.constraints = RigidbodyConstraints.FreezeRotation
                            | RigidbodyConstraints.FreezePositionX
                            | RigidbodyConstraints.FreezePositionZ;

                        axis_x = 0.0f;
                        axis_z = 0.0f;

                        falling = IsFalling();
                        FloatUpAfterGoal();
                        break;

                    case GOAL_STEP.FINISH:
                        // Everything is frozen and the height is pinned at 1.5 for the finish
                        // pose.
                        rd.constraints = RigidbodyConstraints.FreezeRotation
                            | RigidbodyConstraints.FreezePositionX
                            | RigidbodyConstraints.FreezePositionZ
                            | RigidbodyConstraints.FreezePositionY;

                        transform.position = new Vector3(transform.position.x,
                            1.5f, transform.position.z);

                        // Each step moves the camera 5% of the remaining way toward height 2.3 and
                        // 1.65 behind the player on z, so it eases in over many steps.
                        Camera.main.transform.position = Vector3.Lerp(
                            Camera.main.transform.position,
                            new Vector3(Camera.main.transform.position.x,
                                2.3f, transform.position.z - 1.65f),
                            0.05f);

                        // Eases the camera pitch toward 3.24 degrees by the same 5% per step while
                        // keeping yaw and roll.
                        Camera.main.transform.eulerAngles = Vector3.Lerp(
                            Camera.main.transform.eulerAngles,
                            new Vector3(3.24f, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z),
                            0.05f);
                        break;

                    default:
                        break;
                }

                AvertOutleapGoal();
                break;

            case PLAYER_STATE.GAME_OVER:
                // The player is frozen in place at height 1.5.
                rd.constraints = RigidbodyConstraints.FreezeRotation
                    | RigidbodyConstraints.FreezePositionX
                    | RigidbodyConstraints.FreezePositionZ
                    | RigidbodyConstraints.FreezePositionY;

                transform.position = new Vector3(transform.position.x,
                    1.5f, transform.position.z);
                break;

            // タイムアップ
            case PLAYER_STATE.TIMEOUT:
                // Stick input is dropped and |= adds the X/Z freeze to the existing flags, so the
                // player can only move vertically until a fall or a panel contact ends the game.
                axis_x = 0.0f;
                axis_z = 0.0f;

                rd.constraints |= RigidbodyConstraints.FreezePositionX
                    | RigidbodyConstraints.FreezePositionZ;
                StalkingPlayer();

                // 落下
                if (IsPrecipitate() == true)
                {
                    myLife.LostLife();
                    if (myLife.IsZero()) { gameMain.GameOver(); }
                    causeOfDeath = CauseOfDeath.Fall;
                    CountUpDead();
                    player_state_change = PLAYER_STATE.FALL;
                }
                falling = IsFalling();
                MonitorCombo();
                break;

            case PLAYER_STATE.FALL:
                // A single step of this state: Precipitate either respawns (state PLAYINGGAME) or
                // deactivates the object (state GAME_OVER), and in both cases the combo is cut and
                // the levels go back to 3.
                Precipitate();
                CutCombo();
                PlayerStateReset();
                break;

            case PLAYER_STATE.BROOM:
                // While the Brooming coroutine holds the height, steering still works; falling
                // must be refreshed here because the coroutine waits on it.
                falling = IsFalling();
                JoystickControl();
                CutoutSpeed();
                StalkingPlayer();
                MonitorCombo();

                if (timeValue.leftTime <= 0.0f)
                {
                    // The coroutine was started by its string name, which lets it be stopped by
                    // name. TIMEOUT is set after FinishBrooming because FinishBrooming would
                    // otherwise set the state back to PLAYINGGAME.
                    StopCoroutine("Brooming");
                    FinishBrooming();
                    player_state_change = PLAYER_STATE.TIMEOUT;
                }

                // 落下
                if (IsPrecipitate() == true)
                {
                    myLife.LostLife();
                    if (myLife.IsZero()) { gameMain.GameOver(); }
                    causeOfDeath = CauseOfDeath.Fall;
                    CountUpDead();
                    player_state_change = PLAYER_STATE.FALL;
                }
                AvertOutleapGoal();
                break;

            case PLAYER_STATE.DOKURO_DAMAGE:
                // The player stays frozen horizontally until the next panel contact, where
                // OnTriggerEnterPanel sets PLAYINGGAME and clears the freeze.
                axis_x = 0.0f;
                axis_z = 0.0f;

                rd.constraints |= RigidbodyConstraints.FreezePositionX 
                    | RigidbodyConstraints.FreezePositionZ;
                StalkingPlayer();

                falling = IsFalling();
                MonitorCombo();
                break;

            default:
                break;
        }
    }

    // パネルを踏んだら実行
    void OnTriggerEnterPanel(Collider floor)
    {
        // ジャンプ予約がされてたら(ジャンプ中ならば)処理しない。
        if (isReservedJump) { return; }

        // 落下中じゃなければ処理しない。
        if (falling == false) { return; }

        // ジャンプの種類がフォースドリードじゃあなくなる。
        if (jump_type != JUMP_TYPE.JUMP_TYPE_NORMAL)
        {
            // Any special jump type from the last panel ends on landing; the panel handled below
            // may set a new one.
            jump_type = JUMP_TYPE.JUMP_TYPE_NORMAL;
        }

        // A skull hit is cleared on the next contact; setting the constraints to rotation only
        // also drops the X/Z freeze added in DOKURO_DAMAGE.
        if (player_state_change == PLAYER_STATE.DOKURO_DAMAGE)
        {
            player_state_change = PLAYER_STATE.PLAYINGGAME;
            rd.constraints = RigidbodyConstraints.FreezeRotation;
        }

        // Goal-tagged objects can lack a Panel component; a null result takes the plain-jump
        // branch below.
        Panel panel = floor.gameObject.GetComponent<Panel>();

        if (panel != null)
        {
            // フィニッシュ or ゲームオーバーのパネルだったら
            if (player_state_change == PLAYER_STATE.TIMEOUT
                || (myLife.nokori_life <= 0))
            {
                switch (panel.GetKind())
                {
                    case Panel.KIND.BLANK:
                        ClearMoveAxis();
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCEDLY_FALL;
                        jumpVector = new Vector3(0.0f, -800.0f, 0.0f);
                        break;
                    default:
                        ClearMoveAxis();
                        jumpVector = Vector3.zero;
                        jump_type = JUMP_TYPE.JUMP_TYPE_NORMAL;
                        // TimeUp is only recorded when time ran out; with zero lives the cause
                        // stays as last set.
                        if (player_state_change == PLAYER_STATE.TIMEOUT) causeOfDeath = CauseOfDeath.TimeUp;
                        gameMain.GameOver();

                        return;
                }
            }
            else
            {
                // Default upward impulse from the current jumpLevel; cases that don't assign
                // jumpVector jump with this value.
                jumpVector = Vector3.up * JUMP_POWER[jumpLevel];
                
                switch (panel.GetKind())
                {
                    // 通常パネル
                    case Panel.KIND.NORMAL:
                        previousPanelPosition = floor.gameObject.transform.position;
                        voice.Jump();
                        break;

                    // アップ系ターボ
                    case Panel.KIND.JUMP_UP:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // 強さを上げる
                        if (jumpLevel < 6)
                        {
                            // Raises the level only up to 6; this jump uses SP_PANEL_JUMP, so the
                            // higher power applies from the next normal jump.
                            jumpLevel += 1;
                        }

                        // パネル情報読み取りフラグを仕様不能にする
                        jump_type = JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL;

                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.PowerUp();
                        effect.PlayEffect(KohaneEffectController.EffectType.JumpUp);
                        break;

                    // ダウン系ターボ
                    case Panel.KIND.JUMP_DOWN:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // 強さを下げる
                        if (jumpLevel > 0)
                        {
                            // Lowers the level only down to 0. jumpVector was already computed
                            // from the old level at the default assignment, so level 3 still jumps
                            // with 210 here and only later jumps use 205. There is no combo and
                            // jump_type stays NORMAL.
                            jumpLevel -= 1;
                        }

                        voice.PanelNegative();
                        effect.PlayEffect(KohaneEffectController.EffectType.JumpDown);
                        break;

                    // 加速系ターボ
                    case Panel.KIND.SPEED_UP:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // 強さを上げる
                        if (speedLevel < 6)
                        {
                            // Raises the level only up to 6; this changes both the speed cap and
                            // the acceleration in CutoutSpeed.
                            speedLevel += 1;
                        }

                        // パネル情報読み取りフラグを仕様不能にする
                        jump_type = JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL;

                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.PowerUp();
                        effect.PlayEffect(KohaneEffectController.EffectType.SpeedUp);
                        break;

                    // 減速系ターボ
                    case Panel.KIND.SPEED_DOWN:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // 強さを下げる
                        if (speedLevel > 0)
                        {
                            // Lowers the level only down to 0; unlike SPEED_UP, it adds no combo
                            // and jump_type stays NORMAL.
                            speedLevel -= 1;
                        }

                        jumpVector = SP_PANEL_JUMP;
                        voice.PanelNegative();
                        effect.PlayEffect(KohaneEffectController.EffectType.SpeedDown);
                        break;

                    // ランダム矢印パネル
                    case Panel.KIND.ARROW_RANDOM:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        // No jumpVector is assigned, so the default upward impulse is used;
                        // velocity is zeroed and FORCED caps horizontal speed at 4.
                        ClearMoveAxis();
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.ArrowRandom();
                        break;

                    // 左矢印パネル
                    case Panel.KIND.ARROW_LEFT:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        ClearMoveAxis();
                        // Velocity is zeroed so the impulse alone sets the direction of travel; at
                        // jumpLevel 3 the impulse is (-200, 250, 0).
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        jumpVector = LEFT_MOVE[jumpLevel];
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.Arrow();
                        break;

                    // 上矢印パネル
                    case Panel.KIND.ARROW_UP:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        ClearMoveAxis();
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        // At jumpLevel 3 the impulse is (0, 250, 200).
                        jumpVector = UP_MOVE[jumpLevel];
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.Arrow();
                        break;

                    // 下矢印パネル
                    case Panel.KIND.ARROW_DOWN:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        ClearMoveAxis();
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        // At jumpLevel 3 the impulse is (0, 250, -200).
                        jumpVector = DOWN_MOVE[jumpLevel];
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.Jump();
                        break;

                    // 右矢印パネル
                    case Panel.KIND.ARROW_RIGHT:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        ClearMoveAxis();
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        // At jumpLevel 3 the impulse is (200, 250, 0).
                        jumpVector = RIGHT_MOVE[jumpLevel];
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.Arrow();
                        break;

                    // 二重上矢印パネル
                    case Panel.KIND.ARROW_DOUBLE_UP:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        ClearMoveAxis();
                        rd.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                        // At jumpLevel 0 the impulse is (0, 180, 500), two and a half times the
                        // forward push of a single up arrow.
                        jumpVector = DOUBLE_UP_MOVE[jumpLevel];
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCED;

                        IncrementCombo();
                        voice.Dash();
                        effect.PlayEffect(KohaneEffectController.EffectType.DoubleArrow);
                        break;

                    // アップ系タイムパネル
                    case Panel.KIND.TIME_UP:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // パネル情報読み取りフラグを仕様不能にする
                        jump_type = JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL;

                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.PowerUp();
                        effect.PlayEffect(KohaneEffectController.EffectType.TimeUp);
                        break;

                    // ダウン系タイムパネル
                    case Panel.KIND.TIME_DOWN:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.PanelNegative();
                        effect.PlayEffect(KohaneEffectController.EffectType.TimeDown);
                        break;

                    // 残機パネル
                    case Panel.KIND.LIFE:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // 移動量をゼロに
                        ClearMoveAxis();

                        // パネル情報読み取りフラグを仕様不能にする
                        jump_type = JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL;

                        // 残機を増やす
                        myLife.PlusLife();

                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.PanelLifeUp();
                        break;

                    // ドクロパネル
                    case Panel.KIND.DOKURO:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        ClearMoveAxis();
                        // The player is frozen horizontally until the next contact. No zero-life
                        // check is made here; a later contact sees nokori_life <= 0 and takes the
                        // end-of-game branch.
                        player_state_change = PLAYER_STATE.DOKURO_DAMAGE;
                        myLife.LostLife();
                        causeOfDeath = CauseOfDeath.SkullPanel;
                        CountUpDead();

                        // Levels are reset after jumpVector was already taken from the old
                        // jumpLevel, so this bounce still uses the pre-reset power.
                        CutCombo();
                        PlayerStateReset();

                        voice.PanelSkull();
                        break;

                    // 氷パネル
                    case Panel.KIND.Ice:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        // Adds combo but keeps the default upward jump and the NORMAL jump type.
                        ClearMoveAxis();
                        IncrementCombo();
                        voice.PanelIce();
                        break;

                    // 薄いパネル
                    case Panel.KIND.BATU:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;
                        // A plain jump with the default vector and no combo.
                        voice.Jump();
                        break;

                    // ほうきパネル
                    case Panel.KIND.BROOM:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        ClearMoveAxis();
                        // BROOM state keeps steering active; the coroutine is started by string
                        // name so StopCoroutine("Brooming") in other handlers can stop it.
                        player_state_change = PLAYER_STATE.BROOM;
                        jump_type = JUMP_TYPE.JUMP_TYPE_BROOM_PANEL;

                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = BROOM_PANEL_JUMP;
                        
                        StartCoroutine("Brooming");
                        voice.Jump();
                        break;

                    // コインパネル
                    case Panel.KIND.COIN:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        ClearMoveAxis();

                        jump_type = JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL;
                        
                        IncrementCombo();

                        // 上にジャンプさせる。
                        jumpVector = SP_PANEL_JUMP;
                        voice.Jump();
                        break;

                    // 戻るパネル(ワープの場所も同じ)
                    case Panel.KIND.RETURN:
                        // Builds an arc back toward previousPanelPosition, then records this panel
                        // as the new previous position.
                        ClearMoveAxis();

                        rd.velocity = Vector3.zero;
                        jump_type = JUMP_TYPE.JUMP_TYPE_NORMAL;

                        IncrementCombo();

                        float g = Mathf.Abs(Physics.gravity.y);

                        float degree = 60.0f;   // 60°でやるよ
                        float v = 0.0f;
                        float h = 0.0f;
                        float distance = 0.0f;

                        Vector3 playerPoint = this.transform.position;
                        playerPoint.y = 1.5f;
                        // Straight-line distance measured with the player's height set to 1.5. If
                        // it is 0, 4h/0 is infinite, the angle becomes 90 degrees, and the
                        // normalized direction is zero, so the player hops straight up.
                        float distanceX_Z = Vector3.Distance(playerPoint, previousPanelPosition);
                        h = 1.0f;

                        // Launch angle in radians from the apex height h and the distance: with a
                        // distance of 4 and h = 1 it is atan(1) ≈ 0.785 (45 degrees), replacing
                        // the initial 60.
                        degree = Mathf.Atan((4.0f * h) / distanceX_Z);

                        // Launch speed that reaches height h at that angle: with gravity 9.81,
                        // sqrt(19.62) ≈ 4.43 / sin(0.785) ≈ 6.26.
                        v = Mathf.Sqrt(2.0f * g * h) / Mathf.Sin(degree);

                        distance = 2.0f * Mathf.Sqrt(2.0f * h / g);

                        Vector3 moveVec = Vector3.zero;
                        moveVec.x = previousPanelPosition.x - playerPoint.x;
                        moveVec.z = previousPanelPosition.z - playerPoint.z;
                        moveVec.y = 0.0f;

                        moveVec = moveVec.normalized;

                        // Scales the horizontal push to land short of the target's centre; at 2
                        // units or less it drops to 0.5 so short hops don't overshoot.
                        float moveInPanel = 0.8f;   // オフセットみたいなもの。
                                                   // 半分くらいでいいかも
                        
                        // 2メートル以下なら落ちないように移動量を半分にする
                        if (distanceX_Z <= 2.0f)
                        {
                            moveInPanel = 0.5f;
                        }

                        // Force values are scaled by mass for the impulse; with mass 1 and the
                        // example above, horizontal ≈ 6.26 × 0.8 ≈ 5.0 and vertical = 9.81.
                        moveVec.x *= rd.mass * v * moveInPanel;
                        moveVec.z *= rd.mass * v * moveInPanel;
                        moveVec.y = rd.mass * g * h;

                        jumpVector = moveVec;
                        // Updated after the arc is computed, so a later RETURN panel aims back at
                        // this one.
                        previousPanelPosition = floor.gameObject.transform.position;
                        voice.Jump();

                        break;
                    
                    // ゴールパネル
                    case Panel.KIND.GOAL:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        // The goal panel jumps with the default vector and plays no voice line;
                        // goal handling itself happens in OnTriggerEnter.
                        jump_type = JUMP_TYPE.JUMP_TYPE_NORMAL;

                        break;

                    // 落下パネル
                    case Panel.KIND.PITFALL:
                        // 踏んだパネルを記録
                        previousPanelPosition = floor.gameObject.transform.position;

                        ClearMoveAxis();
                        // Forced fall: ReserveJump sends this to ForcedlyFall, which holds the
                        // player and then drives them down with the -800 impulse.
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCEDLY_FALL;
                        jumpVector = new Vector3(0.0f, -800.0f, 0.0f);
                        voice.ForcedlyFall();
                        break;

                    // ブランクパネル
                    case Panel.KIND.BLANK:
                        // Unlike PITFALL, this does not record the panel position.
                        ClearMoveAxis();
                        jump_type = JUMP_TYPE.JUMP_TYPE_FORCEDLY_FALL;
                        jumpVector = new Vector3(0.0f, -800.0f, 0.0f);
                        voice.ForcedlyFall();
                        break;

                    // 通常パネル
                    default:
                        previousPanelPosition = floor.gameObject.transform.position;
                        voice.Jump();
                        break;
                }

                // Panel sounds play only after stage loading has finished.
                if (isFinishedLoadStage)
                {
                    se.Jump(panel.GetKind());
                }
                // Called for every panel kind handled in this branch, after its own effects.
                panel.OnRidden(this.gameObject);
            }
        }

        // パネルじゃなかったら通常ジャンプ
        else
        {
            // A colliding object without a Panel component gets a plain jump at the current level;
            // its sound plays even before stage loading finishes.
            jumpVector = Vector3.up * JUMP_POWER[jumpLevel];
            se.Jump(Panel.KIND.NORMAL);
            voice.Jump();
        }

        GameObject floorG = floor.gameObject;
        Vector3 posG = this.transform.position;
        // Snap only when the player is at or above the floor's bottom face (centre minus half its
        // world height); the snap moves halfway toward the floor's y.
        if (floorG.transform.position.y - floorG.transform.lossyScale.y / 2.0f <= posG.y)
        {
            posG.y = floorG.transform.localPosition.y;
            this.transform.localPosition = Vector3.Lerp(
                this.transform.position, posG, 0.5f);

            // Cleared so further contacts before the next FixedUpdate sample are ignored.
            falling = false;
            Panel p = floor.gameObject.GetComponent<Panel>();
            if (p == null)
            {
                model.animator.SetTrigger("Jump");
                hopControl.Action("Jump");
            }
            else
            {
                // Animation name from the panel kind; kinds missing from the table throw here.
                string key = dictionaryOfJumpAnimation[p.GetKind()];
                model.animator.SetTrigger(key);
                hopControl.Action(key);
            }
        }
        
        // Runs even when the snap condition fails, so every handled contact reserves a jump except
        // the end-of-game return.
        ReserveJump();
    }

    // ゴールした後に踏んだパネルの処理
    void OnTriggerEnterPanelAfterGoal(Collider floor)
    {
        // Handles every collider after the goal without a tag check; in STAY each contact cuts the
        // combo, and FINISH ignores contacts.
        switch (goalStep)
        {
            case GOAL_STEP.STAY:
                // コンボを切る
                CutCombo();

                // Once the pose is reserved, the next contact plays it and sets FINISH, which
                // makes FixedUpdate pin the player and move the camera.
                if (isReservedFinishPose == true)
                {
                    model.animator.SetTrigger("Goal");
                    hopControl.Action("Goal");
                    goalStep = GOAL_STEP.FINISH;
                    playingUi.Hide();
                    voice.FinishPose();
                }

                else
                {
                    // ジャンプ予約がされてたら(ジャンプ中ならば)処理しない。
                    if (isReservedJump) { return; }

                    // 落下中じゃなければ処理しない。
                    if (falling == false) { return; }

                    // Otherwise the player makes a small bounce with JUMP_POWER[1] (200), under
                    // the same guards as the panel handler.
                    jump_type = JUMP_TYPE.JUMP_TYPE_NORMAL;
                    jumpVector = Vector3.up * JUMP_POWER[1];
                    ClearMoveAxis();

                    GameObject floorG = floor.gameObject;
                    Vector3 posG = this.transform.position;
                    posG.y = floorG.transform.localPosition.y;
                    this.transform.localPosition = Vector3.Lerp(
                        this.transform.position, posG, 0.5f);

                    model.animator.SetTrigger("Jump");
                    hopControl.Action("Jump");

                    ReserveJump();
                }
                break;

            case GOAL_STEP.FINISH:
                break;

            default:
                break;
        }
    }

    // パネルにあたった時の処理
    void OnTriggerEnter(Collider c)
    {
        // In the GOAL state all contacts go to the after-goal handler; every other state uses the
        // panel and goal tags.
        switch (player_state_change)
        {
            // ゲーム終了後
            case PLAYER_STATE.GOAL:
                OnTriggerEnterPanelAfterGoal(c);
                break;

            // ゲーム中
            default:
                // A Goal-tagged object first gets normal landing handling, so a jump is reserved
                // before the goal state begins.
                if (c.gameObject.CompareTag("Panel") || c.gameObject.CompareTag("Goal"))
                {
                    OnTriggerEnterPanel(c);
                }

                if (c.gameObject.CompareTag("Goal"))
                {
                    // Both GameMain calls come before the state changes to GOAL, after which
                    // contacts are handled by OnTriggerEnterPanelAfterGoal.
                    gameMain.OnEnterGoalArea();
                    gameMain.Goal();
                    withCamera.cameraState = CAMERASTATE.ROTATE;
                    player_state_change = PLAYER_STATE.GOAL;
                }

                else if (c.gameObject.CompareTag("Finish"))
                {
                    // Entering the Finish volume stops horizontal motion and any broom hover;
                    // IN_GOAL_AREA then drops stick input.
                    rd.velocity = Vector3.zero;
                    rd.constraints |= RigidbodyConstraints.FreezePositionX
                        | RigidbodyConstraints.FreezePositionZ;

                    StopCoroutine("Brooming");
                    FinishBrooming();

                    player_state_change = PLAYER_STATE.IN_GOAL_AREA;
                    gameMain.OnEnterGoalArea();
                }
                break;
        }
    }
    
    void OnTriggerExit(Collider c)
    {
        // Exits are ignored once the goal sequence has started.
        switch (player_state_change)
        {
            case PLAYER_STATE.IN_GOAL_AREA:
            case PLAYER_STATE.GOAL:
                break;

            default:
                if (c.gameObject.CompareTag("Finish"))
                {
                    // Leaving a Finish volume in any other state puts the player on the volume's x
                    // and z at the current height and enters IN_GOAL_AREA, so the player can't
                    // slip past it.
                    Vector3 finishPos = c.gameObject.transform.position;
                    finishPos.y = this.transform.position.y;
                    this.transform.position = finishPos;

                    rd.velocity = Vector3.zero;
                    rd.constraints |= RigidbodyConstraints.FreezePositionX
                        | RigidbodyConstraints.FreezePositionZ;

                    StopCoroutine("Brooming");
                    FinishBrooming();

                    player_state_change = PLAYER_STATE.IN_GOAL_AREA;
                }
                break;
        }
    }

    // Method

    // 初期化(代入)
    void Initialize()
    {
        // Called from Start; puts the state back to STANDBY and the levels to 3, overriding
        // inspector values.
        player_state_change = PLAYER_STATE.STANDBY;
        fall_flag = true;
        recoveryPanelPosition = Vector3.zero;
        previousPanelPosition = Vector3.zero;
        jumpLevel = 3;
        speedLevel = 3;
        currentCombo = 0;
        timeOfComboChainable = 0.0f;
        longestCombo = 0;
        isReservedJump = false;
    }

    // カメラをプレイヤーについていかせる。
    void StalkingPlayer()
    {
        withCamera.Stalk(this.gameObject.transform);
    }

    // ジョイパッドで操作
    void JoystickControl()
    {
        // The joypad's 2D value maps x to world x and y to world z.
        Vector3 joypadAxis = new Vector3(joypad.value.x, 0.0f, joypad.value.y);
        Vector3 currentAxis = new Vector3(axis_x, 0.0f, axis_z);

        // Moves the stored axis part of the way toward the stick each step, with the factor picked
        // by whether the pad is touched.
        Vector3 resultAxis = Vector3.Lerp(
            currentAxis, joypadAxis,
            (joypad.touched) == true ? joypadSensitivityPositive : joypadSensitivityNegative
            );

        axis_x = resultAxis.x;
        axis_z = resultAxis.z;
    }
    
    // 上限速度を上げる
    void CutoutSpeed()
    {
        // The cap scales with stick tilt: speedLevel 3 and axis_x 0.5 give 6.0 × 0.5 = 3.0.
        float speed_x = NORMAL_MOVE_SPEED_LIMIT[speedLevel] * Mathf.Abs(axis_x);
        float speed_z = NORMAL_MOVE_SPEED_LIMIT[speedLevel] * Mathf.Abs(axis_z);
        // Force is only added while velocity in the pushed direction is below the cap, so nothing
        // brakes a player who is already faster.
        Vector3 real_speed = new Vector3(rd.velocity.x, rd.velocity.y, rd.velocity.z);

        switch (jump_type)
        {
            case JUMP_TYPE.JUMP_TYPE_NORMAL:
                break;

            case JUMP_TYPE.JUMP_TYPE_FORCED:
                // Arrow jumps use a fixed cap of 4 regardless of tilt or level.
                speed_x = 4.0f;
                speed_z = 4.0f;
                break;

            case JUMP_TYPE.JUMP_TYPE_SPECIAL_PANEL:
                break;

            case JUMP_TYPE.JUMP_TYPE_BROOM_PANEL:
                break;

            case JUMP_TYPE.JUMP_TYPE_FORCEDLY_FALL:
                // A cap of 0 means force is only added when it opposes the current horizontal
                // motion.
                speed_x = 0.0f;
                speed_z = 0.0f;
                break;

            default:
                // An unknown type is logged but still uses the tilt-scaled caps computed above.
                Debug.LogError("Unknown Jump Type: " + jump_type);
                break;
        }

        // X軸
        if ((real_speed.x < speed_x) && (axis_x > 0.0f))
        {
            // Each direction of each axis is tested on its own, so x and z are capped separately.
            rd.AddForce(Vector3.right * 100.0f * axis_x * ACCELERATING_POWER[speedLevel]);
        }
        if ((real_speed.x > -speed_x) && (axis_x < 0.0f))
        {
            rd.AddForce(Vector3.right * 100.0f * axis_x * ACCELERATING_POWER[speedLevel]);
        }
        
        // Z軸
        if ((real_speed.z < speed_z) && (axis_z > 0.0f))
        {
            rd.AddForce(Vector3.forward * 100.0f * axis_z * ACCELERATING_POWER[speedLevel]);
        }
        if ((real_speed.z > -speed_z) && (axis_z < 0.0f))
        {
            rd.AddForce(Vector3.forward * 100.0f * axis_z * ACCELERATING_POWER[speedLevel]);
        }
    }

    // 移動量をゼロにする。
    void ClearMoveAxis()
    {
        axis_x = 0.0f;
        axis_z = 0.0f;
    }

    // ジャンプ(コルーチン)
    IEnumerator Jump()
    {
        // このWaitをけずると(WaitForSeconds(0.0f)にしても)
        // ジャンプがキャンセルされる。
        yield return new WaitForSeconds(0.001f);

        // ReserveJump froze Y; it is unfrozen just before the impulse, and one frame is waited so
        // the constraint change is in effect when the force is added.
        rd.constraints = RigidbodyConstraints.FreezeRotation;
        yield return null;
        rd.AddForce(jumpVector, ForceMode.Impulse);

        // このWaitをけずると(WaitForSeconds(0.0f)にしても)
        // ジャンプがキャンセルされる。
        yield return new WaitForSeconds(0.25f);

        // Clearing the flag 0.25 s after the impulse ignores contacts in that window, so the panel
        // just left cannot retrigger.
        isReservedJump = false;
        yield return null;
    }

    // ジャンプ予約
    void ReserveJump()
    {
        // Forced falls skip the jump flag: the player is fully frozen and collisions are turned
        // off, so no panel can trigger during the fall.
        if (jump_type == JUMP_TYPE.JUMP_TYPE_FORCEDLY_FALL)
        {
            rd.constraints = RigidbodyConstraints.FreezeRotation
                | RigidbodyConstraints.FreezePositionX
                | RigidbodyConstraints.FreezePositionY
                | RigidbodyConstraints.FreezePositionZ;
            rd.detectCollisions = false;
            StartCoroutine(ForcedlyFall());
        }
        else
        {
            // Y is frozen until the Jump coroutine releases it, which holds the player on the
            // panel for the short wait.
            isReservedJump = true;
            rd.constraints = RigidbodyConstraints.FreezeRotation
                | RigidbodyConstraints.FreezePositionY;
            StartCoroutine(Jump());
        }
    }

    /// <summary>
    /// Plays the damage animation and holds the player still for 0.5 s. It then releases Y and
    /// applies jumpVector, normally the -800 downward push. After 0.3 s it unfreezes positions and
    /// turns collisions back on, so the player falls freely and the height check in FixedUpdate can
    /// count it as a fall.
    /// </summary>
    IEnumerator ForcedlyFall()
    {
        model.animator.SetTrigger("Damage");
        hopControl.Action("Damage");
        yield return new WaitForSeconds(0.5f);
        rd.constraints = RigidbodyConstraints.FreezePositionX
            | RigidbodyConstraints.FreezePositionZ
            | RigidbodyConstraints.FreezeRotation;
        rd.AddForce(jumpVector, ForceMode.Impulse);
        yield return new WaitForSeconds(0.3f);
        rd.constraints = RigidbodyConstraints.FreezeRotationX
            | RigidbodyConstraints.FreezeRotationY
            | RigidbodyConstraints.FreezeRotationZ;
        rd.detectCollisions = true;
    }

    // 落下演出
    void Precipitate()
    {
        // With no lives left the object is deactivated, which stops its FixedUpdate, and the state
        // becomes GAME_OVER; otherwise the player respawns in PLAYINGGAME.
        if (myLife.nokori_life <= 0)
        {
            this.gameObject.SetActive(false);
            player_state_change = PLAYER_STATE.GAME_OVER;
        }
        else
        {
            // Velocity is cleared so the respawned player starts at rest.
            rd.velocity = Vector3.zero;
            rd.useGravity = true;
            fall_flag = true;
            player_state_change = PLAYER_STATE.PLAYINGGAME;

            // Respawns 3 units above the recovery point, e.g. a point at (2, 1.5, -10) gives (2,
            // 4.5, -10).
            Vector3 nextPos = new Vector3(recoveryPanelPosition.x,
                recoveryPanelPosition.y + 3.0f, recoveryPanelPosition.z);

            this.transform.position = nextPos;
        }
    }

    /// <summary>
    /// Cuts the combo, freezes every position and rotation axis, and plays the die animation; the
    /// GAME_OVER state then pins the height each step.
    /// </summary>
    public void GameOver()
    {
        CutCombo();
        player_state_change = PLAYER_STATE.GAME_OVER;

        rd.constraints = RigidbodyConstraints.FreezePositionX
            | RigidbodyConstraints.FreezePositionY
            | RigidbodyConstraints.FreezePositionZ
            | RigidbodyConstraints.FreezeRotationX
            | RigidbodyConstraints.FreezeRotationY
            | RigidbodyConstraints.FreezeRotationZ;
        model.animator.SetTrigger("Die");
        hopControl.Action("Die");
    }

    // 状態遷移の現在の状態を取得
    public PLAYER_STATE getState()
    {
        return player_state_change;
    }

    // 状態を初期化
    void PlayerStateReset()
    {
        // Only the levels are reset here; combo and position are handled by the callers.
        jumpLevel = 3;
        speedLevel = 3;
    }

    // 落下中か
    bool IsFalling()
    {
        bool fallingFlag = false;

        // Strictly negative vertical velocity; at the top of a jump (0) this is false.
        if (rd.velocity.y < 0.0f)
        {
            fallingFlag = true;
        }

        return fallingFlag;
    }
    
    // ほうきパネルを踏んだ時の(3秒間の)処理
    IEnumerator Brooming()
    {
        // The 0.001 s waits end on the next frame, so this checks once per frame: first until the
        // player rises above 2, then until FixedUpdate reports falling.
        while (this.transform.position.y < 2.0f)
        {
            yield return new WaitForSeconds(0.001f);
        }

        while (!falling)
        {
            yield return new WaitForSeconds(0.001f);
        }
        // At the top of the arc Y is frozen to hover for 3 s, then FinishBrooming releases it.
        rd.constraints |= RigidbodyConstraints.FreezePositionY;
        model.animator.SetTrigger("WarpLoop");
        hopControl.Action("WarpLoop");
        effect.PlayEffect(KohaneEffectController.EffectType.Broom);
        yield return new WaitForSeconds(3.0f);
        FinishBrooming();

        yield return null;
    }
    
    /// <summary>
    /// Only acts while still in BROOM, so calling it after a state change does nothing; it clears
    /// just the Y freeze bit and keeps the other constraints.
    /// </summary>
    void FinishBrooming()
    {
        if (player_state_change == PLAYER_STATE.BROOM)
        {
            player_state_change = PLAYER_STATE.PLAYINGGAME;
            rd.constraints &= ~RigidbodyConstraints.FreezePositionY;
            model.animator.SetTrigger("WarpEnd");
            hopControl.Action("WarpEnd");
        }
    }

    // ゲーム開始のイベントが始まる前実行
    public void PreStartPlayGame()
    {
        player_state_change = PLAYER_STATE.PRE_PLAYINGGAME;
    }

    // ゲーム開始のイベント終了後実行
    public void StartPlayGame()
    {
        player_state_change = PLAYER_STATE.PLAYINGGAME;
    }

    // コインをもらう
    public void GiveCoin(int coin)
    {
        // The coin count goes both to the score and to the coin display.
        score.AddScorePointByCoin(coin);
        coinDisplay.AddCoin(coin);
        return;
    }

    // フィニッシュのポーズを予約する
    public void ReserveFinishPoseAnimation()
    {
        isReservedFinishPose = true;
    }
    
    // 時間を追加
    public void AddTime(float time)
    {
        timeValue.AddTime(time);
    }

    /// <summary>
    /// Raises the combo, restarts the 5 s window and tracks the best; e.g. combo 4 becomes 5, and
    /// longestCombo becomes 5 if it was lower.
    /// </summary>
    void IncrementCombo()
    {
        currentCombo++;
        timeOfComboChainable = TIME_OF_COMBO_CHAINABLE;

        if (currentCombo > longestCombo) { longestCombo = currentCombo; }

        score.AdjustScore(currentCombo);
        chainingComboCount.CountUp(currentCombo);
    }

    /// <summary>
    /// Resets the combo and stops the countdown, so MonitorCombo does nothing until the next
    /// increment.
    /// </summary>
    void CutCombo()
    {
        currentCombo = 0;
        timeOfComboChainable = 0.0f;
        chainingComboCount.Hide();
    }

    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime is the fixed step; at 0.02 s a 5 s window
    /// lasts 250 steps.
    /// </summary>
    void MonitorCombo()
    {
        if (timeOfComboChainable > 0.0f)
        {
            timeOfComboChainable -= Time.deltaTime;
            if (timeOfComboChainable <= 0.0f)
            {
                CutCombo();
            }
        }
    }

    /// <summary>
    /// A fall counts only below -30 and while fall_flag is set.
    /// </summary>
    bool IsPrecipitate()
    {
        return (transform.position.y < fall_judge_position.y && fall_flag == true);
    }

    void FloatUpAfterGoal()
    {
        // Lifts the player to 1.51 when below 1.5; the 0.01 margin puts them just above the test
        // so it stops firing.
        if (transform.position.y < 1.5f)
        {
            Vector3 floatUpPos = this.transform.position;
            floatUpPos.y = 1.51f;
            this.transform.position = floatUpPos;
        }
    }
    
    public void Continue()
    {
        // Only allowed from GAME_OVER. Lives are restored, then the FALL state makes the next
        // FixedUpdate respawn the player through Precipitate.
        if (player_state_change != PLAYER_STATE.GAME_OVER) { return; }

        myLife.Continue();
        player_state_change = PLAYER_STATE.FALL;
        
        // The child named "Model" is destroyed before model.Recreate, and the object is
        // reactivated so FixedUpdate runs again.
        Destroy(transform.FindChild("Model").gameObject);
        model.Recreate();
        this.gameObject.SetActive(true);
        rd.constraints = RigidbodyConstraints.FreezeRotation;
        model.animator.SetTrigger("Jump");
        hopControl.Action("Jump");
    }

    /// <summary>
    /// Saturates at uint.MaxValue instead of wrapping to zero.
    /// </summary>
    void CountUpDead()
    {
        if (countOfDead < uint.MaxValue)
        {
            countOfDead++;
        }
        return;
    }
    
    public uint CountOfDead()
    {
        return countOfDead;
    }

    public void OnFinishLoadStage()
    {
        isFinishedLoadStage = true;
    }

    /// <summary>
    /// Keeps z at or below 0: a position with z 0.3 is moved back to z 0.
    /// </summary>
    void AvertOutleapGoal()
    {
        if (transform.position.z > 0.0f)
        {
            Vector3 resultPos = transform.position;
            resultPos.z = 0.0f;
            transform.position = resultPos;
        }
    }
}
