/*
 * Drives the stepmother enemy with two lazily built state machines that Update advances every
 * frame. A general one picks the mode (entering, patrolling, attacking, checking a noise, going to
 * a hiding place, killing), and a simple one runs the concrete walk, run, wait and speak steps.
 * Entering a general state points the simple machine at a starting step, and simple states report
 * back through flags and Model fields that the general links read. Outside code forces transitions
 * through HearSomeThingAt, ConfirmAboutPlayerHiddingAt and the PrepareTo methods. The agent moves
 * her, rotation is applied by hand, and FixedUpdate opens or closes doors ahead.
 */
using System.Collections;
using Config;
using Controllers;
using Controllers.Model;
using Managers;
using Misc;
using Unity;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

public class StepmotherController : CreatureController<Stepmother>
{
    /// <summary>
    /// Invoked by MakeHit with the hit number; the null-conditional call skips it when nothing is
    /// assigned.
    /// </summary>
    public AnimationController.PlayerOnHit onHitDelegate;

    /// <summary>
    /// Although public, Start overwrites it with the NavMeshAgent on this GameObject, so any
    /// Inspector value is replaced.
    /// </summary>
    public UnityEngine.AI.NavMeshAgent _navMeshAgent;

    public IDestinationPoint DestinationPoint;

    [Inject] private PlayerController _playerController;
    [Inject] private StepmotherConfig _stepmotherConfig;
    [Inject] private PatrolPointsManager _patrolPointsManager;
    [Inject] public AnimationController _animationController;

    [SerializeField] private StMotherSpeach speachPhrase;

    /// <summary>
    /// Placeholder pose until Awake copies the placed pose; stWaitForEnter and PutToStartPos
    /// teleport back to it.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Quaternion startRot = Quaternion.Euler(0, 0, 0);

    public PlaySound playSound;
    public AudioMixer stepsMixer;
    public AudioMixer speachMixer;

    [SerializeField] private StepsImitation stepsImitation;

    /// <summary>
    /// Set true in the entrance coroutine; NonSerialized keeps it out of scene data, so it starts
    /// false.
    /// </summary>
    [System.NonSerialized] public bool canFeel;
    [SerializeField] AudioClip _panKillAudio;
    /// <summary>
    /// Subtitle keys passed to SubtitlesManager.ShowRandom by the patrol, visibility and action
    /// phrase methods.
    /// </summary>
    [SerializeField] string _waypointKey;
    [SerializeField] string _visibilityKey;
    [SerializeField] string _actionKey;

    StateMachine _generalStates;
    StateMachine _simpleStates;

    /// <summary>
    /// Both machines are built on first access; when that access comes from Update, Start has
    /// already fetched the agent that the entry states stop and restart.
    /// </summary>
    StateMachine generalStates { get { if (_generalStates == null) { _generalStates = CreateGeneralStates(); } return _generalStates; } }
    StateMachine simpleStates { get { if (_simpleStates == null) { _simpleStates = CreateSimpleStates(); } return _simpleStates; } }

    /// <summary>
    /// Registers seven states, each bound to its OnEnter, Update and OnExit trio, links them with
    /// conditions and starts in stEntering. stKilling and stKillingInHiddingPlace have no outgoing
    /// link, and stGotoHidingPlace only leads to stAttacking, so leaving them needs an outside
    /// SwitchStateTo such as Enterrogate or PrepareToAttack.
    /// </summary>
    protected virtual StateMachine CreateGeneralStates()
    {
        var sm = new StateMachine();
        var stEntering = new StateMachine.State("stEntering");
        stEntering.OnEnter = StEntering_OnEnter;
        stEntering.Update = StEntering_Update;
        stEntering.OnExit = StEntering_OnExit;
        sm.AddState(stEntering);
        var stPatroling = new StateMachine.State("stPatroling");
        stPatroling.OnEnter = StPatrolling_OnEnter;
        stPatroling.Update = StPatrolling_Update;
        stPatroling.OnExit = StPatrolling_OnExit;
        sm.AddState(stPatroling);
        var stAttacking = new StateMachine.State("stAttacking");
        stAttacking.OnEnter = StAttacking_OnEnter;
        stAttacking.Update = StAttacking_Update;
        stAttacking.OnExit = StAttacking_OnExit;
        sm.AddState(stAttacking);
        var stKilling = new StateMachine.State("stKilling");
        stKilling.OnEnter = StKilling_OnEnter;
        stKilling.Update = StKilling_Update;
        stKilling.OnExit = StKilling_OnExit;
        sm.AddState(stKilling);
        var stKillingInHiddingPlace = new StateMachine.State("stKillingInHiddingPlace");
        stKillingInHiddingPlace.OnEnter = StKillingInHiddingPlace_OnEnter;
        stKillingInHiddingPlace.Update = StKillingInHiddingPlace_Update;
        stKillingInHiddingPlace.OnExit = StKillingInHiddingPlace_OnExit;
        sm.AddState(stKillingInHiddingPlace);
        var stGotoHidingPlace = new StateMachine.State("stGotoHidingPlace");
        stGotoHidingPlace.OnEnter = StGotoHidingPlace_OnEnter;
        stGotoHidingPlace.Update = StGotoHidingPlace_Update;
        stGotoHidingPlace.OnExit = StGotoHidingPlace_OnExit;
        sm.AddState(stGotoHidingPlace);
        var stChecking = new StateMachine.State("stChecking");
        stChecking.OnEnter = StChecking_OnEnter;
        stChecking.Update = StChecking_Update;
        stChecking.OnExit = StChecking_OnExit;
        sm.AddState(stChecking);
        //stEntering -> stPatroling
        //stChecking -> stPatroling
        //stChecking -> stAttacking
        //stPatroling -> stAttacking
        //stAttacking -> stPatroling
        //stAttacking -> stKilling
        sm.AddLink("stEntering", "stPatroling", () => StEntering_isEntered);
        sm.AddLink("stChecking", "stPatroling", () => StChecking_isPointChecked);
        sm.AddLink("stChecking", "stAttacking", Link_IsSeePlayer);
        sm.AddLink("stPatroling", "stAttacking", Link_IsSeePlayer);
        sm.AddLink("stAttacking", "stPatroling", () => StAttacking_isPlayerLosed);
        sm.AddLink("stAttacking", "stKilling", () => Model.IsPlayerCathced);
        sm.AddLink("stGotoHidingPlace", "stAttacking", Link_IsSeePlayer);

        sm.SwitchStateTo(stEntering);
        sm.logName = "GeneralSM";
        sm.isLoggingEnabled = true;
        return sm;
    }

    /// <summary>
    /// stEmpty has no handlers and is the idle step that the verify, chase and entry-wait sequences
    /// end in. The other eight states form a patrol loop (walk, speak, repeat), a noise check
    /// (walk, speak), a chase (run to player, run to last seen point, speak) and the timed wait
    /// before entering.
    /// </summary>
    protected virtual StateMachine CreateSimpleStates() {
        var sm = new StateMachine();
        var stEmpty                     = new StateMachine.State("stEmpty");
        sm.AddState(stEmpty);

        var stWalkToPP                  = new StateMachine.State("stWalkToPP");
        stWalkToPP.OnEnter              = StWalkToPP_OnEnter;
        stWalkToPP.Update               = StWalkToPP_Update;
        stWalkToPP.OnExit               = StWalkToPP_OnExit;
        sm.AddState(stWalkToPP);

        var stSayPatrolPhrase           = new StateMachine.State("stSayPatrolPhrase");
        stSayPatrolPhrase.OnEnter       = StSayPatrolPhrase_OnEnter;
        stSayPatrolPhrase.Update        = StSayPatrolPhrase_Update;
        stSayPatrolPhrase.OnExit        = StSayPatrolPhrase_OnExit;
        sm.AddState(stSayPatrolPhrase);

        var stRunToPlayer               = new StateMachine.State("stRunToPlayer");
        stRunToPlayer.OnEnter           = StRunToPlayer_OnEnter;
        stRunToPlayer.Update            = StRunToPlayer_Update;
        stRunToPlayer.OnExit            = StRunToPlayer_OnExit;
        sm.AddState(stRunToPlayer);

        var stRunToLastSawPlayerPoint       = new StateMachine.State("stRunToLastSawPlayerPoint");
        stRunToLastSawPlayerPoint.OnEnter   = StRunToLSPP_OnEnter;
        stRunToLastSawPlayerPoint.Update    = StRunToLSPP_Update;
        stRunToLastSawPlayerPoint.OnExit    = StRunToLSPP_OnExit;
        sm.AddState(stRunToLastSawPlayerPoint);
        
        var stSayLosePhrase             = new StateMachine.State("stSayLosePhrase");
        stSayLosePhrase.OnEnter         = StSayLosePhrase_OnEnter;
        stSayLosePhrase.Update          = StSayLosePhrase_Update;
        stSayLosePhrase.OnExit          = StSayLosePhrase_OnExit;
        sm.AddState(stSayLosePhrase);

        var stWaitForEnter              = new StateMachine.State("stWaitForEnter");
        stWaitForEnter.OnEnter          = StWaitForEnter_OnEnter;
        stWaitForEnter.Update           = StWaitForEnter_Update;
        stWaitForEnter.OnExit           = StWaitForEnter_OnExit;
        sm.AddState(stWaitForEnter);

        var stVerifyPoint               = new StateMachine.State("stVerifyPoint");
        stVerifyPoint.OnEnter           = StVerifyPoint_OnEnter;
        stVerifyPoint.Update            = StVerifyPoint_Update;
        stVerifyPoint.OnExit            = StVerifyPoint_OnExit;
        sm.AddState(stVerifyPoint);

        var stSayVerifyPhrase           = new StateMachine.State("stSayVerifyPhrase");
        stSayVerifyPhrase.OnEnter       = StSayVerifyPhrase_OnEnter;
        stSayVerifyPhrase.Update        = StSayVerifyPhrase_Update;
        stSayVerifyPhrase.OnExit        = StSayVerifyPhrase_OnExit;
        sm.AddState(stSayVerifyPhrase);

        // The wait-based links share one timer (waitStart and waitDelay), so it belongs to
        // whichever wait state was entered last; arrival links compare against the shared
        // StMoveToPoint_dest.
        sm.AddLink("stWaitForEnter"                 , "stEmpty"                     , Link_WaitTimeEnded);
        sm.AddLink("stWalkToPP"                     , "stSayPatrolPhrase"           , Link_AriveAtDP);
        sm.AddLink("stSayPatrolPhrase"              , "stWalkToPP"                  , Link_WaitTimeEnded);
        sm.AddLink("stVerifyPoint"                  , "stSayVerifyPhrase"           , Link_AriveAtDP);
        sm.AddLink("stSayVerifyPhrase"              , "stEmpty"                     , Link_WaitTimeEnded);
        // When sight is lost, lastSawPlayerPoint from the final stRunToPlayer update becomes the
        // target; seeing the player again from either later chase state returns to stRunToPlayer.
        sm.AddLink("stRunToPlayer"                  , "stRunToLastSawPlayerPoint"   , Link_IsNotSeePlayer);
        sm.AddLink("stRunToLastSawPlayerPoint"      , "stSayLosePhrase"             , Link_AriveAtDP);
        sm.AddLink("stRunToLastSawPlayerPoint"      , "stRunToPlayer"      , Link_IsSeePlayer);
        sm.AddLink("stSayLosePhrase"                , "stEmpty"                     , Link_WaitTimeEnded);
        sm.AddLink("stSayLosePhrase"                , "stRunToPlayer"               , Link_IsSeePlayer);

        sm.SwitchStateTo(stEmpty);
        sm.logName = "SimpleSM";
        sm.isLoggingEnabled = true;
        return sm;
    }

    #region STATES
    bool StEntering_isEntered;
    void StEntering_OnEnter() {
        // Cleared first so a re-entry through Enterrogate waits for a fresh entrance instead of
        // patrolling at once.
        StEntering_isEntered = false;
        // Before the player's first move of a new game, or on the Ghost difficulty, she does not
        // enter: the simple machine stays idle, so the general machine stays in stEntering.
        if (GlobalVariables.GameJustStarted || Difficulty.Get() is Difficulty.Ghost) {
            simpleStates.SwitchStateTo("stEmpty");
            HideStepmother();
            return;
        }
        // Otherwise the entrance is delayed by the five-second wait in stWaitForEnter.
        simpleStates.SwitchStateTo("stWaitForEnter");
    } void StEntering_Update() { } void StEntering_OnExit() { }
    #endregion

    #region STATES
    void StPatrolling_OnEnter() {
        // Patrol only kicks off the walk; the simple machine then loops between walking to a point
        // and speaking with no further general involvement.
        simpleStates.SwitchStateTo("stWalkToPP");
    } void StPatrolling_Update() { } void StPatrolling_OnExit() { }
    #endregion

    #region STATES
    bool StAttacking_isPlayerLosed;
    void StAttacking_OnEnter() {
        // Reset on each attack so a loss left over from an earlier chase cannot send the general
        // machine straight back to patrolling.
        StAttacking_isPlayerLosed = false;
        simpleStates.SwitchStateTo("stRunToPlayer");
        SayVisibilityPhrase();
    } void StAttacking_Update() { }
        void StAttacking_OnExit() { }
    #endregion
    #region STATES
    void StKilling_OnEnter() {
        simpleStates.SwitchStateTo("stEmpty");
        // Stopping the agent and idling the simple machine keeps any step from setting a new
        // destination while the catch animation plays.
        _navMeshAgent.isStopped = true;
        _animationController.CatchPlayer();
    } void StKilling_Update() { } void StKilling_OnExit() { }
    #endregion

    #region STATES
    void StKillingInHiddingPlace_OnEnter() {
        simpleStates.SwitchStateTo("stEmpty");
        // Same halt as stKilling, without the catch animation.
        _navMeshAgent.isStopped = true;
    } void StKillingInHiddingPlace_Update() { } void StKillingInHiddingPlace_OnExit() { }
    #endregion

    #region STATES
    /// <summary>
    /// Filled by ConfirmAboutPlayerHiddingAt before the switch into this state, because OnEnter
    /// copies it into the shared move target.
    /// </summary>
    Vector3 StGotoHidingPlace_dest;
    void StGotoHidingPlace_OnEnter() {
        // The simple machine is idled so none of its steps overwrite StMoveToPoint_dest; this
        // general state drives the move itself through the shared StMoveToPoint helpers.
        simpleStates.SwitchStateTo("stEmpty");
        StMoveToPoint_dest = StGotoHidingPlace_dest;
        StMoveToPoint_OnEnter();
    }
    void StGotoHidingPlace_Update() {
        StMoveToPoint_Update();
    }
    void StGotoHidingPlace_OnExit() {
        StMoveToPoint_OnExit();
    }
    #endregion

    #region STATES
    /// <summary>
    /// Point recorded by HearSomeThingAt and walked to by stVerifyPoint.
    /// </summary>
    Vector3 StChecking_hearPoint;
    bool StChecking_isPointChecked;
    void StChecking_OnEnter() {
            // Cleared on every check; only StSayVerifyPhrase_OnExit sets it, after a full wait.
            StChecking_isPointChecked = false;
    }
    void StChecking_Update() { }
    void StChecking_OnExit() { }
    #endregion

    #region STATES
        /// <summary>
        /// ConfirmAboutPlayerHiddingAt clears Model.IsPlayerDetectingNow, which keeps these links
        /// from turning a move to a hiding place into an attack.
        /// </summary>
        bool Link_IsSeePlayer() => Model.IsPlayerDetectingNow;
        bool Link_IsNotSeePlayer() => !Model.IsPlayerDetectingNow;

        /// <summary>
        /// Shared target for every walk-to-point step (patrol point, heard point, last seen point,
        /// hiding place); each caller sets it before calling StMoveToPoint_OnEnter.
        /// </summary>
        Vector3 StMoveToPoint_dest;
        void StMoveToPoint_OnEnter() {
            // Resets the step sounds to walking cadence and the agent to walking speed, and marks
            // her as moving before handing over the target.
            stepsImitation.SetWalkDelay();
            SetStartSpeed();
            Model.IsMoving = true;
            _navMeshAgent.destination = StMoveToPoint_dest; 
        }void StMoveToPoint_Update() 
        {
            _navMeshAgent.destination = StMoveToPoint_dest;
        }void StMoveToPoint_OnExit() { }
        /// <summary>
        /// Arrival is a straight-line distance under 0.7 units from the target, independent of the
        /// agent's own stopping distance; at 0.5 units away the link fires.
        /// </summary>
        bool Link_AriveAtDP() => Vector3.Distance(StMoveToPoint_dest, transform.position) < 0.7f;
        float waitStart;
        float waitDelay;
        void StWaitTime_OnEnter() { waitStart = Time.time; }
        void StWaitTime_Update() { }
        void StWaitTime_OnExit() { }
        /// <summary>
        /// Strictly after the delay: entered at Time.time 12.0 with waitDelay 5, it fires once the
        /// time exceeds 17.0.
        /// </summary>
        bool Link_WaitTimeEnded() => Time.time > (waitStart + waitDelay);
        void StWalkToPP_OnEnter() {
            // A new random point is drawn on every entry, so each lap of the patrol loop picks
            // again.
            var patrolPoint = _patrolPointsManager.GetRandomPatrolPoint();
            StMoveToPoint_dest = patrolPoint.PointPosition;
            StMoveToPoint_OnEnter();
        }void StWalkToPP_Update() {
            StMoveToPoint_Update();
        }void StWalkToPP_OnExit() {
            StMoveToPoint_OnExit();
        }void StSayPatrolPhrase_OnEnter() {
            waitDelay = 5f;
            // Steps are silenced while she stands and speaks; the next walk step restarts them
            // through SetWalkDelay.
            StopStepsSound();
            SayWaypointPhrase();
            Model.IsMoving = false;
            StWaitTime_OnEnter();
        }void StSayPatrolPhrase_Update() {
            StWaitTime_Update();
        }void StSayPatrolPhrase_OnExit() {
            StWaitTime_OnExit();
        }
        Vector3 lastSawPlayerPoint;
        void StRunToPlayer_OnEnter() {
            stepsImitation.SetWalkDelay();
            Model.IsMoving = true;
            // Running uses the player-in-vision speed instead of StMoveToPoint's walking speed.
            SetPlayerInVisionSpeed();
            lastSawPlayerPoint = _playerController.GroundCheckerPosition;
            _navMeshAgent.destination = lastSawPlayerPoint;
        }void StRunToPlayer_Update() {
            // Refreshed every frame, so when sight is lost the next step heads to where the player
            // stood on the last chased frame.
            lastSawPlayerPoint = _playerController.GroundCheckerPosition;
            _navMeshAgent.destination = lastSawPlayerPoint;
            // A catch needs catching enabled (set in StWaitForEnter_OnExit), an active player and
            // a gap below DistanceToKill; with DistanceToKill 1.5, a gap of 1.2 sets the flag that
            // moves the general machine to stKilling.
            Model.IsPlayerCathced = Model.CanCatchPlayer && _playerController.Active && Vector3.Distance(transform.position, _playerController.transform.position) < _stepmotherConfig.DistanceToKill;
        }void StRunToPlayer_OnExit() {
        }
        void StRunToLSPP_OnEnter() {
            StMoveToPoint_dest = lastSawPlayerPoint;
            StMoveToPoint_OnEnter();
        }
        void StRunToLSPP_Update() {
            StMoveToPoint_Update();
        }
        void StRunToLSPP_OnExit() {
            StMoveToPoint_OnExit();
        }

        void StSayLosePhrase_OnEnter() {
            waitDelay = 5f;
            StopStepsSound();
            SayWaypointPhrase();
            Model.IsMoving = false;
            StWaitTime_OnEnter();
        }void StSayLosePhrase_Update() {
            StWaitTime_Update();
        }void StSayLosePhrase_OnExit() {
            StWaitTime_OnExit();
            // This step can also be left because she sees the player again; only an exit with the
            // player unseen counts as lost, which lets stAttacking fall back to patrolling.
            if (Link_IsNotSeePlayer()) {
                StAttacking_isPlayerLosed = true;
            }
        }
        void StWaitForEnter_OnEnter() {
            waitDelay = 5f;
            // She is held at the start pose with the agent stopped and steps silent for the
            // five-second wait.
            transform.position = startPos;
            transform.rotation = startRot;
            _navMeshAgent.isStopped = true;
            stepsImitation.Stop();
            StWaitTime_OnEnter();
        }void StWaitForEnter_Update() {
            StWaitTime_Update();
        }void StWaitForEnter_OnExit() {
            StWaitTime_OnExit();
            // On exit the agent resumes, the pose is set again, the entrance opens and catching
            // becomes possible; isEntered then lets the general machine start patrolling.
            _navMeshAgent.isStopped = false;
            transform.position = startPos;
            transform.rotation = startRot;
            _enterence.OpenEnterance();
            Model.CanCatchPlayer = true;
            StEntering_isEntered = true;
        }

        void StVerifyPoint_OnEnter() {
            StMoveToPoint_dest = StChecking_hearPoint;
            StMoveToPoint_OnEnter();
        }void StVerifyPoint_Update() {
            StMoveToPoint_Update();
        }void StVerifyPoint_OnExit() {
            StMoveToPoint_OnExit();
        }void StSayVerifyPhrase_OnEnter() {
            waitDelay = 5f;
            StopStepsSound();
            SayWaypointPhrase();
            Model.IsMoving = false;
            StWaitTime_OnEnter();
        }void StSayVerifyPhrase_Update() {
            StWaitTime_Update();
        }void StSayVerifyPhrase_OnExit() {
            StWaitTime_OnExit();
            // A switch forced from outside, such as an attack or a new noise, can end this step
            // early; only an exit after the full wait marks the point checked.
            if (Link_WaitTimeEnded()) {
                StChecking_isPointChecked = true;
            }
        }
        void StVerifyDoor_OnEnter() {
            StMoveToPoint_dest = StChecking_hearPoint;
            StMoveToPoint_OnEnter();
        }void StVerifyDoor_Update() {
            StMoveToPoint_Update();
        }void StVerifyDoor_OnExit() {
            StMoveToPoint_OnExit();
        }void StGoToNearestPP_OnEnter() {
            var npp = _patrolPointsManager.GetNearestPatrollPoint(Location.FirstFloor, StChecking_hearPoint);
            if (npp == null) { throw new System.Exception("npp == null"); }
            StMoveToPoint_dest = npp.PointPosition;
            StMoveToPoint_OnEnter();
        }void StGoToNearestPP_Update() {
            StMoveToPoint_Update();
        }void StGoToNearestPP_OnExit() {
            StMoveToPoint_OnExit();
        }
    #endregion

    /// <summary>
    /// Ignored while entering or killing, and during an attack except while she stands saying the
    /// lose phrase; in patrol, checking or going to a hiding place, the noise takes over.
    /// </summary>
    public void HearSomeThingAt(Vector3 pos) {
        var generalState = generalStates.GetCurrState().id;
        var simpleState = simpleStates.GetCurrState().id;
        if (generalState == "stAttacking" && simpleState != "stSayLosePhrase") { return; }
        if(generalState == "stEntering") { return; }
        if (generalState == "stKilling") { return; }
        if (generalState == "stKillingInHiddingPlace") { return; }
        // Stored before the switches because StVerifyPoint_OnEnter copies it into the move target.
        StChecking_hearPoint = pos;
        generalStates.SwitchStateTo("stChecking");
        simpleStates.SwitchStateTo("stVerifyPoint");
    }

    public void ConfirmAboutPlayerHiddingAt(Vector3 pos) {
        // Cleared first so the link from stGotoHidingPlace to stAttacking does not fire on stale
        // detection.
        Model.IsPlayerDetectingNow = false;
        StGotoHidingPlace_dest = pos;
        generalStates.SwitchStateTo("stGotoHidingPlace");

    }

    public void PrepareToHidenPlaceKilling() {
        generalStates.SwitchStateTo("stKillingInHiddingPlace");
    }

    public void PrepareToAttack() {
        generalStates.SwitchStateTo("stAttacking");
    }

    void Awake()
    {
        // Captured before any state runs, so the entry steps and PutToStartPos return to the
        // placed pose.
        startPos = transform.position;
        startRot = transform.rotation;
    }

    void Start()
    {
        DetectMan.inst.Init(this, _playerController);
        _navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Agent rotation is off because InstantlyTurn rotates toward the agent's steering target
        // itself in every Update.
        _navMeshAgent.updateRotation = false;
    }

    void Update()
    {
        InstantlyTurn(_navMeshAgent.steeringTarget);
        DetectMan.inst.Check();

        // The general machine runs before the simple one, so a step it selects this frame is the
        // one the simple machine then updates.
        generalStates.Update();
        simpleStates.Update();
    }

    void FixedUpdate()
    {
        // Door handling pauses before the first move of a game and after the game ends.
        if (GlobalVariables.GameEnded) { return; }
        if (GlobalVariables.GameJustStarted) { return; }

        HandleDoors();
    }

    [SerializeField]
    private float _enteranceDelay;
    IEnumerator ImmitationOfStepmotherEnterance()
    {
        stepsImitation.Stop();
        yield return new WaitForSeconds(_enteranceDelay);
        transform.position = startPos;
        stepsImitation.SetWalkDelay();
        _enterence.OpenEnterance();
        JackUtils.ControllEnabled(_navMeshAgent, true);
        UpdateDestinationPointRandom();
        canFeel = true;
    }


    [SerializeField]
    Controllers.EnterenceController _enterence;

    public void PrepareToWalkOnLastSawPoint(IDestinationPoint point)
    {
        if (GlobalVariables.GameJustStarted) { return; }
        Debug.Log("StopWayPointPhrase()");
        // A pending delayed patrol update is cancelled first, so it cannot later replace the point
        // set here.
        if (delayedDestinationUpdate != null) {
            StopCoroutine(delayedDestinationUpdate);
        }
        DestinationPoint = point;
        stepsImitation.SetWalkDelay();
        Model.IsMoving = true;
        SayActionPhrase();
    }

    /// <summary>
    /// Kept so PrepareToWalkOnLastSawPoint can stop it; the coroutine sets it back to null when it
    /// finishes.
    /// </summary>
    IEnumerator delayedDestinationUpdate;
    public void UpdateDestinationPointAndMoveDelayed()
    {
        // Waits Model.PatrolPointWaitTime seconds after speaking before choosing the next point.
        delayedDestinationUpdate = UpdateDestinationPointRandom(Model.PatrolPointWaitTime);
        StartCoroutine(delayedDestinationUpdate);
    }

    public IEnumerator UpdateDestinationPointRandom(float delay)
    {
        StopStepsSound();
        SayWaypointPhrase();
        Debug.Log("bef Wait");
        yield return new WaitForSeconds(delay);
        Debug.Log("aft Wait");
        UpdateDestinationPointRandom();
        delayedDestinationUpdate = null;
    }

    public void UpdateDestinationPointRandom()
    {
        // After a detection she avoids points in her current Location, otherwise any point can
        // come up; WasDetectPlayer is then cleared, so the exclusion applies to one pick only.
        var nextPointController = Model.WasDetectPlayer ? _patrolPointsManager.GetRandomPatrolPointExcept(this.Location) : _patrolPointsManager.GetRandomPatrolPoint();
        stepsImitation.SetWalkDelay();
        nextPointController.EnableTrigger();
        Debug.Log("DestinationPoint = nextPointController;");
        DestinationPoint = nextPointController;
        Model.IsMoving = true;
        Model.WasDetectPlayer = false;
    }

    void InstantlyTurn(Vector3 destination)
    {
        // Targets closer than 0.1 units are skipped, since the direction toward them is nearly
        // zero and gives LookRotation nothing to face.
        if ((destination - this.transform.position).magnitude < 0.1f) { return; }
        Quaternion lookRotation = Quaternion.LookRotation((destination - this.transform.position).normalized);

        // The turn is gradual: each frame covers Time.deltaTime times RotatingSpeed of the
        // remaining angle, so a speed of 5 at 60 fps covers about 8 percent; Slerp caps the factor
        // at 1.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * Model.RotatingSpeed);
    }

    public bool IsPlayerInViewRadius(float angle)
    {
        // Compared with half the vision angle, so a VisionAngle of 120 accepts angles under 60.
        return angle < Model.VisionAngle / 2;
    }

    void HandleDoors()
    {
        // Doors are handled only while the agent is enabled, on the NavMesh and not stopped.
        if (!_navMeshAgent.enabled) { return; }
        if(!_navMeshAgent.isOnNavMesh) { return; }
        if (_navMeshAgent.isStopped) { return; }
        Debug.DrawRay(_viewPoint.position, this.transform.forward.normalized, Color.blue);
        RaycastHit hit;
        // A one-unit ray from the view point along her facing finds a door directly in front of
        // her.
        if (Physics.Raycast(_viewPoint.position, this.transform.forward.normalized, out hit, 1f))
        {
            if (hit.collider.tag != "Door") { return; }
            var doorScript = hit.collider.GetComponent<DoorScript>();
            if (doorScript == null) { return; }
            // An open door ahead is closed; a closed one is opened from her position unless it
            // also carries an EnterenceController, in which case it is left shut.
            if (doorScript.IsOpen)
            {
                doorScript.CloseDoor();
            }
            else
            {
                var gotEnterence = hit.collider.GetComponent<EnterenceController>();
                if (gotEnterence != null)
                {
                    return;
                }
                doorScript.OpenDoor(transform.position);
            }
        }
    }

    public void KillPlayer()
    {
    }

    public void MakeHit(int num)
    {
        onHitDelegate?.Invoke(num);
    }

    public void StopStepsSound()
    {
        stepsImitation.Stop();
    }

    public void DisableAudioSource()
    {
    }

    public void SayWaypointPhrase()
    {
        // Plays a patrol voice line and shows a random subtitle for the waypoint key; the lose and
        // verify steps call it as well.
        speachPhrase.Speach("patrol");
        SubtitlesManager.ShowRandom(_waypointKey);
    }

    public void SayVisibilityPhrase()
    {
        speachPhrase.Speach("visibility");
        SubtitlesManager.ShowRandom(_visibilityKey);
    }

    public void SayKillingPhrase()
    {
        // Voice only, with no subtitle.
        speachPhrase.Speach("killing");
    }

    public void SayActionPhrase()
    {
        // Subtitle only, with no voice line.
        SubtitlesManager.ShowRandom(_actionKey);
    }

    public void SetSpeachVolume(float vol)
    {
        if (speachMixer == null) { return; }
        // vol from 0 to 1 maps linearly to -30 to 0 dB and a 10 to 22000 Hz cutoff, so 0.5 gives
        // -15 dB and 11005 Hz; Mathf.Lerp clamps vol into that range, and the mixer has to expose
        // parameters named vol and cut.
        float lerpVol = Mathf.Lerp(-30f, 0f, vol);
        float cutVal = Mathf.Lerp(10f, 22000f, vol);
        speachMixer.SetFloat("vol", lerpVol);
        speachMixer.SetFloat("cut", cutVal);
    }

    public void SetStepsVolume(float vol)
    {
        if (stepsMixer == null) { return; }
        // Same -30 to 0 dB mapping, leaving the cutoff unchanged.
        float lerpVol = Mathf.Lerp(-30f, 0f, vol);
        stepsMixer.SetFloat("vol", lerpVol);
    }

    public void SetSpeachCut(float vol)
    {
        if (speachMixer == null) { return; }
        // Cutoff only: 0.25 gives 10 + 0.25 * 21990 = 5507.5 Hz.
        float cutVal = Mathf.Lerp(10f, 22000f, vol);
        speachMixer.SetFloat("cut", cutVal);
    }

    public void SetStepsCut(float vol)
    {
        if (stepsMixer == null) { return; }
        float cutVal = Mathf.Lerp(10f, 22000f, vol);
        stepsMixer.SetFloat("cut", cutVal);
    }

    void HideStepmother() {
        // Only the step sound stops; position and rendering are left unchanged.
        stepsImitation.Stop();
    }

    public void SetStartSpeed() {
        // Both speeds are the base config value times the difficulty's motherSpd factor times
        // SlowStepmother (the SMspd toggle: 1, or 0.25 when slowed), so 2 * 1.5 * 1 gives 3.
        _navMeshAgent.speed = _stepmotherConfig.StartSpeed * Difficulty.Get().motherSpd * _stepmotherConfig.SlowStepmother;
    }

    public void SetPlayerInVisionSpeed()
    {
        // Same factor chain as SetStartSpeed, applied to the chase speed.
        _navMeshAgent.speed = _stepmotherConfig.PlayerInVisionSpeed * Difficulty.Get().motherSpd * _stepmotherConfig.SlowStepmother;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Door"))
        {
            var script = other.transform.GetComponent<DoorScript>();
            // A door she walks into is closed only when it is open and reports that it is in a
            // position she may close.
            if (script.IsOpen && script.InPositionToMotherClose)
            {
                script.CloseDoor();
            }
        }
    }

    public void LookTo(Vector3 wrldPos)
    {
        Vector3 lookAtVec = wrldPos - this.transform.position;
        // y is zeroed so she turns only about the vertical axis and never tilts.
        lookAtVec.y = 0f;
        this.transform.rotation = Quaternion.LookRotation(lookAtVec);
    }

    public bool AtFeelDistance(float distanceForCheck) {
        // Strict comparison: a distance exactly equal to DistanceToFeel is not felt.
        return distanceForCheck < _stepmotherConfig.DistanceToFeel;
    }

    [ContextMenu("PutToStartPos()")]
    public void PutToStartPos()
    {
        Debug.Log("PutToStartPos()");
        this.transform.position = startPos;
        this.transform.rotation = startRot;
        Model.IsMoving = false;
        Model.CanCatchPlayer = false;
        Model.IsPlayerCathced = false;
    }

    [ContextMenu("Enterrogate()")]
    public void Enterrogate() {
        // Restarts the entrance sequence from any general state, including the killing states that
        // have no link out.
        generalStates.SwitchStateTo("stEntering");
    }
}
