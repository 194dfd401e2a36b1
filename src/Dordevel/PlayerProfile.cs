/*
 * Persistent singleton that owns the saved GameSettings and UserProperties and assigns the player
 * to an experiment. Awake loads both objects from PlayerPrefs. Start checks whether the saved
 * version differs from the running application version or no experiment is stored. If so, it asks
 * ExperimentNetworkManager for a list of experiments, applies one chosen at random, and falls back
 * to a default name when the list is empty. The analytics session starts only after that step.
 * GameState's static events bump the session count on restart and offer the score on game over,
 * and everything is saved on destroy.
 */
using System;
using UnityEngine;
using Dordevel.Utility;

namespace Dordevel
{
    [RequireComponent(typeof(ExperimentNetworkManager))]
    public class PlayerProfile : Singleton<PlayerProfile>
    {
        [Header("General Settings")]
        [SerializeField] private UserProperties userProperties = null;

        [SerializeField] private GameSettings gameSettings = null;

        /// <summary>
        /// Only recorded as the experiment name when the downloaded list is null or empty; no
        /// settings are loaded from it here.
        /// </summary>
        [SerializeField] [Tooltip("In case, we can't load settings")] string defaultSettingsName = "DefaultSettings";

        private ExperimentNetworkManager experimentNetworkManager;

        #region Properties

        public UserProperties UserProperties => userProperties;

        public GameSettings CurrentSettings => gameSettings;

        public int BestScore => userProperties == null ? 0 : userProperties.BestScore;

        #endregion

        #region Unity events

        protected override void Awake()
        {
            base.Awake();

            experimentNetworkManager = GetComponent<ExperimentNetworkManager>();

            gameSettings = new GameSettings();
            gameSettings.Init();

            userProperties = new UserProperties();
            userProperties.Init();
        }

        private void Start()
        {
            // Either condition is enough, so after an application update even a player who already
            // has an experiment is assigned one again.
            if (gameSettings.CurrentVersion != Application.version || string.IsNullOrEmpty(userProperties.ActiveExperiment))
            {
                Debug.Log("The Player without experiment was detected. Time to load Experiment settings!");

                experimentNetworkManager.BeginLoading(() =>
                {
                    ExperimentParametersContainer[] experiments = JsonArrayUtility.FromJson<ExperimentParametersContainer>(experimentNetworkManager.RequstResult);

                    if (experiments == null || experiments.Length == 0)
                    {
                        userProperties.UpdateActiveExperiment(defaultSettingsName);
                    }
                    else
                    {
                        // The integer overload of Random.Range excludes its upper bound, so 3
                        // experiments give an index from 0 to 2.
                        var experimentSettings = experiments[UnityEngine.Random.Range(0, experiments.Length)];

                        // The version is stamped before Init copies and saves it, so the next
                        // launch takes the else branch unless an experiment name is missing.
                        experimentSettings.CustomGameSettings.CurrentVersion = Application.version;
                        gameSettings.Init(experimentSettings.CustomGameSettings);

                        userProperties.UpdateActiveExperiment(experimentSettings.ExperimentName);
                    }

                    // On this path the session starts inside the callback, after the response has
                    // been handled.
                    AcceptAnalytics.Instance.SessionStart();
                });
            }
            else
            {
                AcceptAnalytics.Instance.SessionStart();
            }
        }

        private void OnEnable()
        {
            GameState.RestartGameProccessEvent += UpdateSessionCounter;
            GameState.GameOverEvent += UpdateUserProperties;
        }

        private void OnDisable()
        {
            GameState.RestartGameProccessEvent -= UpdateSessionCounter;
            GameState.GameOverEvent -= UpdateUserProperties;
        }

        private void OnDestroy()
        {
            Save();
        }

        #endregion

        #region Other methods

        public void Save()
        {
            userProperties?.Save();
            gameSettings?.Save();
        }

        private void UpdateUserProperties(object aSender)
        {
            var gameState = (aSender as GameState);

            if (gameState != null)
            {
                userProperties.UpdateScore(gameState.TotalGameScore);
            }
        }

        private void UpdateSessionCounter(object aSender)
        {
            // Events raised with any sender other than a GameState are ignored.
            if((aSender as GameState) != null)
            {
                userProperties.IncrementSessionNumber();
            }
        }  
        #endregion
    }
}
