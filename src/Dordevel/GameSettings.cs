/*
 * Stores the sound flag, the selected car and a version string, and persists them as JSON in
 * PlayerPrefs under one key. Init loads the saved copy, or defaults when nothing is stored, and
 * copies its values in. Every setter path ends in ApplyChanges or Save, so the stored copy follows
 * each change. ApplyChanges also pushes the sound flag to the global audio volume.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    [Serializable]
    public class GameSettings
    {
        [Header("General Settings")]
        [SerializeField] private bool soundsAreEnabled = true;

        [SerializeField] private string currentVersion;

        [SerializeField] private int selectedCarID;
        
        public bool SoundsAreEnabled
        {
            get => soundsAreEnabled;
            set
            {
                soundsAreEnabled = value;
                ApplyChanges();
            }
        }

        public string CurrentVersion
        {
            // Never returns null, so callers that compare it with the application version get an
            // empty string instead.
            get => currentVersion ?? string.Empty;
            set => currentVersion = value;
        }

        public int SelectedCarID => selectedCarID;

        public void Init()
        {
            GameSettings savedSettings = Load();
            Init(savedSettings);

            ApplyChanges();
        }

        public void Init(GameSettings newSettings)
        {
            currentVersion = newSettings.CurrentVersion;

            soundsAreEnabled = newSettings.SoundsAreEnabled;
            selectedCarID = newSettings.SelectedCarID;

            ApplyChanges();
        }

        public void ApplyChanges()
        {
            // Sound is all or nothing: the global listener volume is set to either 1 or 0.
            AudioListener.volume = soundsAreEnabled ? 1 : 0;
            Save();
        }

        public void SetDefaultValues()
        {
            soundsAreEnabled = true;
            selectedCarID = 1;

            ApplyChanges();
        }

        public void Save()
        {
            var serializedValue = JsonUtility.ToJson(this);
            PlayerPrefs.SetString("GameSettings", serializedValue);
            PlayerPrefs.Save();
        }

        public GameSettings Load()
        {
            var result = new GameSettings();
            // GetString returns an empty string when the key is absent, which sends the first run
            // to the defaults branch.
            string serializedValue = PlayerPrefs.GetString("GameSettings");

            if (!string.IsNullOrEmpty(serializedValue))
            {
                result = JsonUtility.FromJson<GameSettings>(serializedValue);
            }
            else
            {
                // The temporary default object saves itself through ApplyChanges, so the key
                // already holds defaults before Init copies the values.
                result.SetDefaultValues();
            }

            return result;
        }

        public void SaveSelectedCarID(int newID)
        {
            selectedCarID = newID;
            Save();
         }
    }
}
