/*
 * Tracks one run's progress and score for the scene as a singleton, and starts and ends runs. It
 * listens to static events from track segments, star pickups, the player's collisions and the main
 * menu, counting passed segments and stars. Each count change raises ScoreUpdatedEvent, and
 * GameState's own handler for it recomputes the total. Passing the first segment zeroes the
 * fixed-step timer. Reaching the final segment or colliding ends the run and raises GameOverEvent.
 * ResumeGameprocess respawns the player, reinitialises the managers, clears the counters and
 * raises RestartGameProccessEvent.
 */
using UnityEngine;
using Dordevel.Environments;
using Dordevel.Player;
using Dordevel.UserInterface;

namespace Dordevel
{
    public class GameState : Singleton<GameState>
    {
        [Header("General settings")]
        [SerializeField] bool inProccess;

        [SerializeField] bool isFirstSegmentPassed;

        [SerializeField] bool isFinalSegmentPassed;

        [SerializeField] int pointsPerCollectible = 5;

        [SerializeField] int pointsPerSegment = 1;

        [Header("Player settings")]
        [SerializeField] Transform playerStartPosition = null;

        [SerializeField] Transform playerEndPosition = null;

        [Header("Debug info:")]
        [SerializeField] int totalPoints;

        [SerializeField] int totalCollectibles;

        [SerializeField] int totalSegmentsPassed;
        [SerializeField] int totalSegments;

        public static event GameStateEventHandler RestartGameProccessEvent;

        public static event GameStateEventHandler GameOverEvent;

        /// <summary>
        /// Unlike the two static events, this one is per instance; GameState subscribes to it in
        /// Awake to recompute totalPoints.
        /// </summary>
        public event GameStateEventHandler ScoreUpdatedEvent;

        /// <summary>
        /// Accumulated in FixedUpdate and set back to zero only when the first segment reports
        /// being passed; Clear leaves it unchanged.
        /// </summary>
        float timerValue;

        TrackManager trackManager;

        #region Properties
        
        public bool IsGameCyrcleInProcess
        {
            get => inProccess;
            private set => inProccess = value;
        }

        /// <summary>
        /// Music is tied to the same flag that restarts the timer.
        /// </summary>
        public bool IsMusicEnabled => isFirstSegmentPassed;

        /// <summary>
        /// A collision clears the final flag, so a win needs both segment events without a later
        /// collision.
        /// </summary>
        public bool IsPlayerWon => isFirstSegmentPassed && isFinalSegmentPassed;

        public int TotalGameScore
        {
            get => totalPoints;
            private set => totalPoints = value;
        }

        public float TotalSessionLenght => timerValue;

        public int StarsCollected
        {
            get => totalCollectibles;
            private set => totalCollectibles = value;
        }

        public int SegmentsPassed
        {
            get => totalSegmentsPassed;
            private set => totalSegmentsPassed = value;
        }

        /// <summary>
        /// For example, 3 of 12 segments gives 25. totalSegments stays zero until Start reads it,
        /// and the float division then yields NaN or infinity.
        /// </summary>
        public float LevelProgressInPercentage => ((float)totalSegmentsPassed / totalSegments) * 100F;

        public Transform PlayerStartPosition => playerStartPosition;

        public Transform PlayerEndPosition => playerEndPosition;

        public string LastSegmentName { get; private set; }
        #endregion

        #region Unity events

        protected override void Awake()
        {
            base.Awake();

            Init();
            // Init runs before the handler below is attached, so the score event it raises does
            // not reach UpdateTotalScoreEventHandle; Clear then zeroes totalPoints.
            Clear();

            ScoreUpdatedEvent += UpdateTotalScoreEventHandle;
        }

        private void Start()
        {
            // Instances are null in Awake method. So logic must be moved to the Start
            trackManager = GameInstance.Instance.TrackManager;
            totalSegments = trackManager.SegmentsCount;
        }

        private void OnEnable()
        {
            FirstPathSegment.PassedEvent += BeginMusicTrigger_BeginMusicEvent;
            PathSegment.PassedEvent += PathSegment_PassedEventHandle;
            FinalPathSegment.PassedEvent += PlayerIsWin_EventHandle;
            StarCollectible.PickedUpEvent += StarCollectible_PickedUpEventHandle;
            PlayerController.OnCollisionEvent += PlayerIsDead_EventHandle;
            MainUiController.OnShowMainMenuEvent += MainUiController_OnShowMainMenuEventHandle;
        }

        private void OnDisable()
        {
            FirstPathSegment.PassedEvent -= BeginMusicTrigger_BeginMusicEvent;
            PathSegment.PassedEvent -= PathSegment_PassedEventHandle;
            FinalPathSegment.PassedEvent -= PlayerIsWin_EventHandle;
            StarCollectible.PickedUpEvent -= StarCollectible_PickedUpEventHandle;
            PlayerController.OnCollisionEvent -= PlayerIsDead_EventHandle;
            MainUiController.OnShowMainMenuEvent -= MainUiController_OnShowMainMenuEventHandle;
        }

        private void FixedUpdate()
        {
            // Adds one fixed timestep per physics step, so the value counts simulated seconds.
            timerValue += Time.fixedDeltaTime;
        }

        #endregion

        #region Other methods

        public void Init()
        {
            // The null-conditional calls skip missing managers; reading Player may trigger a scene
            // search.
            GameInstance.Instance.CollectiblesManager?.Init();
            GameInstance.Instance.Player?.Init();
            GameInstance.Instance.EnvironmentManager?.Init();

            ScoreUpdatedEvent?.Invoke(this);
        }

        public void RespawnPlayer()
        {
            GameInstance.Instance.Player.transform.position = playerStartPosition.position;
            GameInstance.Instance.Player.transform.rotation = playerStartPosition.rotation;
            GameInstance.Instance.Player.Init();
        }

        public void ResumeGameprocess()
        {
            // Return if game process is already running
            if(IsGameCyrcleInProcess)
            {
                return;
            }

            // Respawn, then Init, then Clear. Init raises the score event while the old counts are
            // still in place, and Clear then zeroes them.
            RespawnPlayer();
            Init();
            Clear();

            // Must come after Clear, which sets this flag to false.
            IsGameCyrcleInProcess = true;
            RestartGameProccessEvent?.Invoke(this);
        }

        public void Clear()
        {
            isFirstSegmentPassed = false;
            isFinalSegmentPassed = false;
            IsGameCyrcleInProcess = false;

            totalPoints = 0;
            totalCollectibles = 0;
            totalSegmentsPassed = 0;
        }

        private void PlayerIsDead_EventHandle(string segmentName)
        {
            // Keeps the segment name passed by the collision event, readable through
            // LastSegmentName.
            LastSegmentName = segmentName;

            isFinalSegmentPassed = false;
            IsGameCyrcleInProcess = false;
            GameOverEvent?.Invoke(this);
        }

        private void PlayerIsWin_EventHandle(object aSender)
        {
            Debug.Log("SUCCESS!");

            isFinalSegmentPassed = true;
            IsGameCyrcleInProcess = false;

            GameOverEvent?.Invoke(this);
        }

        private void StarCollectible_PickedUpEventHandle(object sender)
        {
            // Logs before incrementing, so the first star logs TimeSpikes[0].
            Debug.LogFormat("StarNumber: {0}, CurrentTime: {1:0.000}, TimeSpikeValue: {2:0.000}",
                totalCollectibles, timerValue, trackManager.TimeSpikes[totalCollectibles]);

            totalCollectibles++;
            ScoreUpdatedEvent?.Invoke(this);
        }

        private void PathSegment_PassedEventHandle(object aSender)
        {
            totalSegmentsPassed++;
            ScoreUpdatedEvent?.Invoke(this);
        }

        private void UpdateTotalScoreEventHandle(object aSender)
        {
            // With the defaults of 5 per star and 1 per segment, 4 stars and 10 segments give 4*5
            // + 10*1 = 30.
            totalPoints = (totalCollectibles * pointsPerCollectible) + (totalSegmentsPassed * pointsPerSegment);
        }
        private void BeginMusicTrigger_BeginMusicEvent(object aSender)
        {
            isFirstSegmentPassed = true;
            timerValue = 0F;
        }

        private void MainUiController_OnShowMainMenuEventHandle(object aSender)
        {
            // Returning to the main menu only moves and reinitialises the player; the counters and
            // flags are left unchanged.
            RespawnPlayer();
        }

        #endregion
    }
}
