/*
 * Shows one car model at a time from a configured list and keeps the choice in the player's saved
 * settings. Start reads the saved index from PlayerProfile and activates that car. While the
 * component is enabled, the UI's static next and previous events step the index with wraparound.
 * Both routes end in EnableByIndex, which toggles the car objects and saves the index. The two
 * public setters only hide or show the current car or the child trails, without changing the
 * selection.
 */
using UnityEngine;
using Dordevel.UserInterface;

namespace Dordevel
{
    public class CarSelectionController : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField] private int currentCarIndex;

        [SerializeField] private GameObject[] avaliableCars;

        [Header("Debug info:")]
        [SerializeField] private TrailRenderer[] trailRendererArray;

        #region Unity events

        private void Awake()
        {
            // Collected once here, so trail renderers on children that are inactive at this point
            // or added later are not in the array.
            trailRendererArray = GetComponentsInChildren<TrailRenderer>();  
        }

        private void Start()
        {
            // Without a profile the serialized inspector value of currentCarIndex is used as the
            // starting car.
            if(PlayerProfile.Instance != null)
            {
                currentCarIndex = PlayerProfile.Instance.CurrentSettings.SelectedCarID;
            }
                
            EnableByIndex(currentCarIndex);
        }

        private void OnEnable()
        {
            // These events are static, so unsubscribing in OnDisable is what stops a disabled or
            // destroyed controller from still reacting to presses.
            CarSelectionUiController.NextPressedEvent += SelectNextCarEventHandle;
            CarSelectionUiController.PreviousPressedEvent += SelectPreviousCarEventHandle;
        }

        private void OnDisable()
        {
            CarSelectionUiController.NextPressedEvent -= SelectNextCarEventHandle;
            CarSelectionUiController.PreviousPressedEvent -= SelectPreviousCarEventHandle;
        }

        #endregion

        #region Other methods

        private void SelectNextCarEventHandle(object aSender) => SelectNext();

        private void SelectPreviousCarEventHandle(object aSender) => SelectPrevious();

        private void SelectNext()
        {
            currentCarIndex++;

            // Wraps past the end: with 3 cars, index 2 becomes 3 and then 0.
            if(currentCarIndex >= avaliableCars.Length)
            {
                currentCarIndex = 0;
            }

            EnableByIndex(currentCarIndex);
        }

        private void SelectPrevious()
        {
            currentCarIndex--;

            if (currentCarIndex < 0)
            {
                // Wraps below zero: with 3 cars, index 0 becomes -1 and then 2.
                currentCarIndex = avaliableCars.Length - 1;
            }

            EnableByIndex(currentCarIndex);
        }

        private void EnableByIndex(int index)
        {
            // Enable/disable only selected object
            for (int i = 0; i < avaliableCars.Length; i++)
            {
                // Every car except the one at index is deactivated, so an index outside the array
                // leaves all cars inactive.
                avaliableCars[i].SetActive(index == i);
            }

            if (PlayerProfile.Instance != null)
            {
                // Each change of selection, including the first one in Start, is written to the
                // persisted settings at once.
                PlayerProfile.Instance.CurrentSettings.SaveSelectedCarID(index);
            }
            else
            {
                Debug.LogError("PlayerProfile not found. Chandges was not saved");
            }
        }

        public void SetCurrentCarEnabled(bool isEnabled)
        {
            if(avaliableCars == null || avaliableCars.Length == 0)
            {
                return;
            }

            // Acts on whichever car Start or the next and previous handlers last selected.
            avaliableCars[currentCarIndex].SetActive(isEnabled);
        }

        public void SetTrailRendererEnabled(bool isEnabled)
        {
            for (int i = 0; i < trailRendererArray.Length; i++)
            {
                // Skips entries whose renderer was destroyed after Awake cached the array.
                if(trailRendererArray[i] != null)
                {
                    trailRendererArray[i].enabled = isEnabled;
                }
            }
        }

        #endregion
    }
}
