/*
 * Moves the gameplay camera between the player-follow view and a fixed main menu view, using
 * DOTween. When the result menu hides, SwitchToMainMenu parents the camera to the player, tweens
 * it to the menu camera's pose, and then hands rendering over to the menu camera. On a game
 * restart, SwitchToGameplay snaps the camera back to the menu pose. A coroutine then eases it
 * toward the follower offset and re-enables TargetFollower and TargetFollowerRotation. Both
 * switches first kill the running sequence and stop the coroutine, so each switch cancels one that
 * is still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Dordevel.UserInterface;
using Dordevel.Utility;
using Dordevel;

[RequireComponent(typeof(TargetFollower), typeof(Camera))]
public class GameplayCameraController : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    [TagSelector]
    private string mainMenuCameraPositionTag = "CameraPosition";

    [Header("Swithing settings")]
    [SerializeField]
    private float toMainMenuTime = 1.0f;
    [SerializeField]
    private float toGameplayTime = 2.0f;

    private Camera camera;
    private Camera mainMenuCamera;

    private TargetFollower myFollower;
    private TargetFollowerRotation followerRotation;

    private Transform mainMenuCameraTransform;
    private Transform playerTransform;

    private Rigidbody rigidbody;

    private Sequence currentSequence;
    private Coroutine switchingToGameplayCoroutine;

    private void Awake()
    {
        myFollower = GetComponent<TargetFollower>();
        followerRotation = GetComponent<TargetFollowerRotation>();

        camera = GetComponent<Camera>();
        rigidbody = GetComponent<Rigidbody>();

        // The menu view is found by tag. Its transform and a Camera among its children set the
        // pose that the camera tweens to.
        var cameraCurrentPostion = GameObject.FindGameObjectWithTag(mainMenuCameraPositionTag);

        if (cameraCurrentPostion != null)
        {
            mainMenuCameraTransform = cameraCurrentPostion.transform;
        }
        mainMenuCamera = mainMenuCameraTransform.GetComponentInChildren<Camera>();
    }

    private void Start()
    {
        // Looked up in Start, which Unity calls after every Awake, so the GameInstance singleton
        // is ready by then.
        playerTransform = Singleton<GameInstance>.Instance.Player.transform;
    }

    private void OnEnable()
    {
        MainUiController.OnHideResultMenuEvent += SwitchToMainMenuModeEventHandle;
        GameState.RestartGameProccessEvent += SwitchToGameplayModeEventHandle;
    }

    private void OnDisable()
    {
        MainUiController.OnHideResultMenuEvent -= SwitchToMainMenuModeEventHandle;
        GameState.RestartGameProccessEvent -= SwitchToGameplayModeEventHandle;
    }

    private void SwitchToGameplayModeEventHandle(object aSender)
    {
        SwitchToGameplay();
    }

    private void SwitchToMainMenuModeEventHandle(object aSender)
    {
        SwitchToMainMenu();
    }

    private void SwitchToMainMenu()
    {
        if (currentSequence != null)
        {
            currentSequence.Kill();
        }

        if (switchingToGameplayCoroutine != null)
        {
            StopCoroutine(switchingToGameplayCoroutine);
        }

        // Parenting to the player makes the target a local position, so the tween stays correct
        // while the player moves.
        transform.SetParent(playerTransform);

        var targetPosition = playerTransform.InverseTransformPoint(mainMenuCamera.transform.position);

        camera.enabled = true;
        mainMenuCamera.enabled = false;
        // The follower is turned off for the tween so it doesn't fight the DOLocalMove.
        myFollower.enabled = false;

        currentSequence = DOTween.Sequence();
        currentSequence.Append(transform.DOLocalMove(targetPosition, toMainMenuTime).OnComplete(() =>
        {
            // When the move ends, the menu camera takes over rendering and the gameplay camera is
            // detached.
            camera.enabled = false;
            mainMenuCamera.enabled = true;

            transform.SetParent(null);
        }));

        // Inserting at time 0 runs the rotation in parallel with the move, both over
        // toMainMenuTime.
        currentSequence.Insert(0, transform.DORotateQuaternion(Quaternion.LookRotation(mainMenuCameraTransform.forward), toMainMenuTime));
    }

    private void SwitchToGameplay()
    {
        if (currentSequence != null)
        {
            currentSequence.Kill();
        }

        if (switchingToGameplayCoroutine != null)
        {
            StopCoroutine(switchingToGameplayCoroutine);
        }

        currentSequence = DOTween.Sequence();
        // The field of view tweens to 60 over toGameplayTime while the coroutine moves the camera.
        currentSequence.Append(camera.DOFieldOfView(60, toGameplayTime));

        switchingToGameplayCoroutine = StartCoroutine(SwitchingToGameplayRoutine());
    }

    private IEnumerator SwitchingToGameplayRoutine()
    {
        transform.SetParent(playerTransform);

        // To prevent marker error of delaying
        transform.position = mainMenuCameraTransform.position;
        transform.rotation = mainMenuCameraTransform.rotation;

        mainMenuCamera.enabled = false;
        camera.enabled = true;
        followerRotation.enabled = false;
        myFollower.enabled = false;

        // Each fixed step covers a fraction Time.fixedDeltaTime of the remaining gap; with 0.02 s
        // that is 2% per step, so the gap shrinks geometrically until it is within 0.05 units.
        while (Mathf.Abs((transform.localPosition - myFollower.MainPositionOffset).magnitude) > 0.05f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, myFollower.MainPositionOffset, Time.fixedDeltaTime);
            // Keeps the camera aimed at the follow target for the whole approach.
            transform.LookAt(myFollower.TargetToFollow);

            yield return new WaitForFixedUpdate();
        }

        // Control returns to the follower components only once the offset has been reached.
        transform.SetParent(null);
        myFollower.enabled = true;
        followerRotation.enabled = true;
    }
}
