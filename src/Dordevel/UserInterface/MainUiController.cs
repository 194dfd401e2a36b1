using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.UserInterface
{
    /// <summary>
    /// Switches between the main menu, gameplay and result panels and tells the game which one is
    /// shown.
    /// </summary>
    public class MainUiController : MonoBehaviour
    {
        public static event MainMenuUiControllerEventHandler OnShowMainMenuEvent;
        public static event MainMenuUiControllerEventHandler OnShowGameplayEvent;
        public static event MainMenuUiControllerEventHandler OnShowResultMenuEvent;
        public static event MainMenuUiControllerEventHandler OnHideResultMenuEvent;

        [Header("Panels")]
        [SerializeField]
        private GameObject mainMenuPanel;
        [SerializeField]
        private GameObject gameplayPanel;
        [SerializeField]
        private GameObject resultPanel;

        [Header("Buttons")]
        [SerializeField]
        private Button playButton;
        [SerializeField]
        private Button continueButton;
        [SerializeField]
        private Button soundButton;

        [Header("Result screen")]
        [SerializeField]
        private Text scoreText;
        [SerializeField]
        private Text bestScoreText;

        void Start()
        {
            ShowMainMenu();
        }

        void OnEnable()
        {
            playButton?.onClick.AddListener(Play);
            continueButton?.onClick.AddListener(Continue);
            soundButton?.onClick.AddListener(SwitchSound);
            GameState.GameOverEvent += GameState_GameOverEvent;
            UserProperties.HighscoreUpdatedEvent += UserProperties_HighscoreUpdatedEvent;
        }

        void OnDisable()
        {
            playButton?.onClick.RemoveListener(Play);
            continueButton?.onClick.RemoveListener(Continue);
            soundButton?.onClick.RemoveListener(SwitchSound);
            GameState.GameOverEvent -= GameState_GameOverEvent;
            UserProperties.HighscoreUpdatedEvent -= UserProperties_HighscoreUpdatedEvent;
        }

        private void ShowPanel(GameObject panel)
        {
            mainMenuPanel.SetActive(panel == mainMenuPanel);
            gameplayPanel.SetActive(panel == gameplayPanel);
            resultPanel.SetActive(panel == resultPanel);
        }

        private void ShowMainMenu()
        {
            ShowPanel(mainMenuPanel);
            OnShowMainMenuEvent?.Invoke(this);
        }

        private void Play()
        {
            ShowPanel(gameplayPanel);
            OnShowGameplayEvent?.Invoke(this);
            Singleton<GameState>.Instance.ResumeGameprocess();
        }

        private void Continue()
        {
            OnHideResultMenuEvent?.Invoke(this);
            ShowMainMenu();
        }

        private void SwitchSound()
        {
            var settings = PlayerProfile.Instance.CurrentSettings;
            settings.SoundsAreEnabled = !settings.SoundsAreEnabled;
        }

        private void GameState_GameOverEvent(object aSender)
        {
            ShowPanel(resultPanel);
            scoreText.text = ((GameState)aSender).TotalGameScore.ToString();
            OnShowResultMenuEvent?.Invoke(this);
        }

        private void UserProperties_HighscoreUpdatedEvent(object aSender)
        {
            bestScoreText.text = ((UserProperties)aSender).BestScore.ToString();
        }
    }
}
