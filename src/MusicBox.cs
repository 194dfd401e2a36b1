/*
 * Fades between menu music and track music on one AudioSource using DOTween sequences. It starts
 * silent and fades in the menu music. It switches to the track clip when the player enters a
 * FirstPathSegment and back to the menu music when the main menu shows. It fades to silence on
 * game over or when the gameplay screen shows. Every change kills the previous mainSequence before
 * building a new one, so only one fade runs at a time.
 */
using DG.Tweening;
using UnityEngine;
using Dordevel.UserInterface;
using Dordevel;

[RequireComponent(typeof(AudioSource))]
public class MusicBox: MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    private AudioClip mainMenuMusic;
    [SerializeField]
    private AudioClip trackMusic;

    private AudioSource audioSource;

    private Coroutine volumeCoroutine;
    private Sequence mainSequence;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Volume starts at 0 so the first fade-in rises from silence.
        audioSource.volume = 0;

        BeginEnablingCoroutine(mainMenuMusic);
    }

    private void OnEnable()
    {
        FirstPathSegment.PassedEvent += EnableGameplayMusic_EventHandle;
        MainUiController.OnShowMainMenuEvent += EnableMainMenuMusic_EventHandle;
        GameState.GameOverEvent += DisablingMusic_EventHandle;
        MainUiController.OnShowGameplayEvent += DisablingMusic_EventHandle;
    }

    private void OnDisable()
    {
        FirstPathSegment.PassedEvent -= EnableGameplayMusic_EventHandle;
        MainUiController.OnShowMainMenuEvent -= EnableMainMenuMusic_EventHandle;
        GameState.GameOverEvent -= DisablingMusic_EventHandle;
        MainUiController.OnShowGameplayEvent -= DisablingMusic_EventHandle;
    }

    public void SetMusicEnabled(bool isEnabled)
    {
        // Play or Stop is called only when it would change the current playing state.
        if (audioSource == null || audioSource.isPlaying == isEnabled)
            return;

        if (isEnabled)
        {
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
        }
    }

    private void EnableGameplayMusic_EventHandle(object aSender)
    {
        BeginEnablingCoroutine(trackMusic);
    }

    private void EnableMainMenuMusic_EventHandle(object aSender)
    {
        BeginEnablingCoroutine(mainMenuMusic);
    }

    private void DisablingMusic_EventHandle(object aSender)
    {
        BeginDisablingCoroutine();
    }

    private void BeginEnablingCoroutine(AudioClip targetClip)
    {
        // Asking for the clip that is already set and fully up does nothing, so repeated menu
        // events don't restart the song; a clip that was faded out fades in again.
        if (audioSource.clip == targetClip && audioSource.volume >= 1)
            return;

        // A sequence takes no steps once it has played or been killed, so each change gets a new one.
        if (mainSequence != null)
        {
            mainSequence.Kill();
        }

        mainSequence = DOTween.Sequence();

        // If a different clip is playing, it fades out over 2 s first; if the same clip or nothing
        // is playing, the fade-in starts at once.
        if (audioSource.isPlaying)
        {
            if (audioSource.clip != targetClip)
            {
                mainSequence.Append(audioSource.DOFade(0, 2.0f));
            }
        }

        mainSequence.Append(
            audioSource.DOFade(1, 3.0f).OnStart(() =>
            {
                // The clip is swapped only when the fade-in starts, after any fade-out, so the old
                // song is not cut off at full volume.
                audioSource.clip = targetClip;
                audioSource.Play();
            })
        );
    }

    private void BeginDisablingCoroutine()
    {
        if (mainSequence != null)
        {
            // Kill(false) stops the sequence without completing it, leaving the volume where it
            // was, so the fade-out starts from there.
            mainSequence.Kill(false);
        }

        mainSequence = DOTween.Sequence();
        mainSequence.Append(audioSource.DOFade(0.0f, 2.0f));
    }
}
