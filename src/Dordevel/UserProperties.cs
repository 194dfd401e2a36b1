/*
 * Holds per-player counters and the experiment name, persisted as JSON in PlayerPrefs under its
 * own key and mirrored to Amplitude user properties. Init copies a loaded instance or falls back
 * to defaults. Each mutator changes a field and then calls AcceptValuesForAmplitudeSDK, which
 * sends the session count, game-over count and experiment name and saves. The best score is kept
 * and announced through a static event but is not among the values sent.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    [Serializable]
    public class UserProperties
    {
        [Header("General settings")]
        [SerializeField] private int sessionNumber;

        [SerializeField] private int gameoverCount;

        [SerializeField] private int bestScore;

        [SerializeField] private string currentExperiment = string.Empty;

        public static event UserPropertyEventHeader HighscoreUpdatedEvent;

        #region Properties

        /// <summary>
        /// Set by every UpdateScore call, so it describes only the latest score offered.
        /// </summary>
        public bool NewHighScoreReached { get; private set; }
        
        public int SessionNumber => sessionNumber;

        public int BestScore => bestScore;

        public string ActiveExperiment => currentExperiment;
        
        public int GameoverCount => gameoverCount;

        #endregion

        #region Other methods

        public void Init()
        {
            UserProperties saveObject = Load();

            if (saveObject == null)
            {
                SetDefaultValues();
            }
            else
            {
                sessionNumber = saveObject.SessionNumber;
                bestScore = saveObject.BestScore;
                gameoverCount = saveObject.GameoverCount;
                currentExperiment = saveObject.ActiveExperiment;
            }
        }

        public void IncrementSessionNumber()
        {
            sessionNumber++;
            AcceptValuesForAmplitudeSDK();
            Save();
        }
        
        public void IncrementGameoverCount()
        {
            gameoverCount++;

            AcceptValuesForAmplitudeSDK();
            Save();
        }

        public void UpdateScore(int aNewValue)
        {
            // Strictly greater: a score equal to the best does not count as a new high score.
            NewHighScoreReached = aNewValue > bestScore;

            // Clamping with bestScore as the lower bound keeps the larger value: with a best of
            // 40, a new score of 30 leaves 40 and a score of 55 stores 55.
            bestScore = Mathf.Clamp(aNewValue, bestScore, int.MaxValue);
            // Raised on every call, even when the best score did not change.
            HighscoreUpdatedEvent?.Invoke(this);

            AcceptValuesForAmplitudeSDK();
        }

        public void UpdateActiveExperiment(string aNewExperiment)
        {
            // Null or empty names are ignored, so a stored experiment cannot be cleared through
            // this method.
            if(string.IsNullOrEmpty(aNewExperiment))
            {
                return;
            }

            currentExperiment = aNewExperiment;

            AcceptValuesForAmplitudeSDK();
        }

        private UserProperties Load()
        {
            var result = new UserProperties();
            // GetString returns an empty string when the key is missing, which leads to the
            // defaults branch.
            string serializedValue = PlayerPrefs.GetString("UserProperty");

            if (!string.IsNullOrEmpty(serializedValue))
            {
                result = JsonUtility.FromJson<UserProperties>(serializedValue);
            }
            else
            {
                // The temporary object pushes its defaults to Amplitude and saves them before Init
                // copies them.
                result.SetDefaultValues();
            }

            return result;
        }

        public void Save()
        {
            var serializedValue = JsonUtility.ToJson(this);
            PlayerPrefs.SetString("UserProperty", serializedValue);
            PlayerPrefs.Save();
        }

        public void SetDefaultValues()
        {
            sessionNumber = 0;
            gameoverCount = 0;
            bestScore = 0;
            currentExperiment = string.Empty;

            AcceptValuesForAmplitudeSDK();
        }

        public void AcceptValuesForAmplitudeSDK()
        {
            Amplitude.Instance.setUserProperty("session_number", SessionNumber);
            Amplitude.Instance.setUserProperty("gameover_count", GameoverCount);
            Amplitude.Instance.setUserProperty("active_exp", ActiveExperiment);

            // Every mutator reaches this method, so each change is persisted here.
            Save();
        }

        #endregion
    }
}
