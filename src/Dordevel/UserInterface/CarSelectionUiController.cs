using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.UserInterface
{
    /// <summary>
    /// The next and previous buttons of the car choice; CarSelectionController listens to them.
    /// </summary>
    public class CarSelectionUiController : MonoBehaviour
    {
        public static event CarSelectionUiControllerEventHandler NextPressedEvent;
        public static event CarSelectionUiControllerEventHandler PreviousPressedEvent;

        [Header("General settings")]
        [SerializeField]
        private Button nextButton;
        [SerializeField]
        private Button previousButton;

        void OnEnable()
        {
            nextButton?.onClick.AddListener(NextPressed);
            previousButton?.onClick.AddListener(PreviousPressed);
        }

        void OnDisable()
        {
            nextButton?.onClick.RemoveListener(NextPressed);
            previousButton?.onClick.RemoveListener(PreviousPressed);
        }

        private void NextPressed()
        {
            NextPressedEvent?.Invoke(this);
        }

        private void PreviousPressed()
        {
            PreviousPressedEvent?.Invoke(this);
        }
    }
}
