/*
 * Drives an orbiting camera: a pivot transform turns under pointer drags and keeps turning after
 * release, while its child camera-position transform sits at an offset that is pulled in when a
 * sphere cast from the pivot hits something. Drags set the pivot angle directly and blend a
 * velocity; on release, Update decays the pitch velocity to zero and eases the yaw velocity toward
 * rotateSpeed, so the view keeps slowly spinning. Presets in positions are tweened in with DOTween
 * and can lock rotation. Awake finds the transforms by tag, then Start stores the base offset and
 * the static instance and selects the Center preset.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Dordevel.Utility;

public class HungarCamera : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [HeaderAttribute("General settings")]
    [SerializeField][TagSelector]
    private string cameraRotateTag = "CameraRotate";
    [SerializeField][TagSelector]
    private string cameraPositionTag = "CameraPosition";
    
    [HeaderAttribute("Rotation settings")]
    [SerializeField] 
    private float acceleration = .01f;
    [SerializeField] 
    private float maxSpeed = 20f;
    [SerializeField] 
    private float rotateSpeed = 2f;
    [SerializeField]
    private float minAngleX = -20f;
    [SerializeField]
    private float maxAngleX = 20f;
    [SerializeField]
    private float dragKoef = .1f;

    [SerializeField]
    private float cameraSize = .2f;
    [SerializeField]
    private float minDistance = 2f;
    
    [SerializeField]
    private Transform cameraRotateTransform = null;
    public Camera Camera { get; private set; } = null;
    [SerializeField]
    private Transform cameraPositionTransform = null;

    /// <summary>
    /// Degrees per second per Euler axis: x is pitch, y is yaw, and z stays zero because drags
    /// never set it.
    /// </summary>
    private Vector3 rotateVelocity = Vector3.zero;
    /// <summary>
    /// True from pointer down until pointer up or exit; while true, Update leaves the rotation to
    /// OnDrag.
    /// </summary>
    private bool isUse = false;
    private float rotateVelocitySign;
    private float cameraDistance;
    
    /// <summary>
    /// Unobstructed local offset of the camera from the pivot; CollisionCheck derives the actual
    /// offset from it every time it runs.
    /// </summary>
    private Vector3 cameraBasePosition;

    public enum CameraPositionType
    {
        Center,
        TopLeft,
        TopRight,
        MainGun,
        Tower,
        Track,
        Armor,
        Engine,
        Top,
        Right
    }
    
    [Serializable]
    public class CameraPositionParams
    {
        public string Name;
        public CameraPositionType Type;
        public Vector3 CameraPosition;
        public Vector3 CameraRotation;
        public Vector3 PointPosition;
        public Vector3 PointRotation;
        public bool LockRotation = false;
    }

    [HeaderAttribute("Positions settings")]
    [SerializeField] 
    private CameraPositionType currentPositionType;
    [SerializeField] 
    private CameraPositionParams[] positions;
    
    private Sequence movePositionSequence;

    /// <summary>
    /// Lets MovePositionStatic reach the live camera; it is set in Start and cleared in OnDestroy.
    /// </summary>
    private static HungarCamera instance;

    private CameraPositionParams currentCameraPositionParams;
    
    private void Awake()
    {
        if(cameraRotateTransform == null)
        {
            var found = GameObject.FindGameObjectWithTag(cameraRotateTag);
            if(found != null)
            {
                cameraRotateTransform = found.transform;
            }
        }
        
        if(cameraPositionTransform == null)
        {
            var found = GameObject.FindGameObjectWithTag(cameraPositionTag);
            if(found != null)
            {
                cameraPositionTransform = found.transform;
                Camera = cameraPositionTransform.GetComponentInChildren<Camera>();
            }
        }
    }

    private void Start()
    {
        // CollisionCheck measures the distance from this base offset and divides by it, so the pivot
        // and the camera must not start at the same point.
        cameraBasePosition = cameraPositionTransform.localPosition;
        instance = this;
        dragged = false;
        
        MovePositionStatic(CameraPositionType.Center);
    }

    private Vector3 cameraRotateSpeed;
    private Vector3 cameraPositionSpeed;

    private void Update()
    {
        // A locked preset zeroes the velocity so unlocking starts from rest, yet collision is
        // still checked because the preset tween keeps moving the base offset.
        if(currentCameraPositionParams.LockRotation)
        {
            rotateVelocity = Vector3.zero;
            CollisionCheck();
            return;
        }
        
        if (!isUse)
        {
            // The pitch velocity, clamped to 1..30, scales the braking: at 10 deg/s with
            // acceleration 0.01 it loses 0.1 per frame.
            float accelerationBuff = Mathf.Max(1, Mathf.Min(30, Mathf.Abs(rotateVelocity.x)));
            if (Mathf.Abs(rotateVelocity.x) > acceleration)
            {
                rotateVelocity.x -= acceleration * accelerationBuff * Mathf.Sign(rotateVelocity.x);
            }
            else
            {
                // Snapping to zero keeps the next subtraction from overshooting past zero.
                rotateVelocity.x = 0;
            }
            
            // Mathf.Sign returns 1 for zero, so a stopped yaw resumes in the positive direction.
            rotateVelocitySign = Mathf.Sign(rotateVelocity.y);
            float speedDifference = (rotateVelocity.y - rotateSpeed * rotateVelocitySign);
            if (Mathf.Abs(speedDifference) > acceleration)
            {
                // Example: y velocity 4, rotateSpeed 2 gives speedDifference 2 and buff 4, so it
                // loses 0.04 per frame.
                accelerationBuff = Mathf.Max(1, Mathf.Min(10, speedDifference * speedDifference));
                rotateVelocity.y -= acceleration * accelerationBuff * Mathf.Sign(speedDifference);
            }
            else
            {
                // Close enough to the idle speed, so it is set exactly to avoid jitter around the
                // target.
                rotateVelocity.y = rotateSpeed * rotateVelocitySign;
            }
            
            cameraRotateTransform.localEulerAngles += rotateVelocity * Time.deltaTime;

            CheckAngle();
            CollisionCheck();
        }
        else
        {
            // While held, a frame with no drag event halves the velocity, so holding still bleeds
            // off the throw; the flag is cleared so the next frame counts as still unless another
            // drag arrives.
            if (dragged == false)
            {
                rotateVelocity *= 0.5f;
            }
            else
            {
                dragged = false;
            }
        }
    }

    private bool dragged = false;
    public void OnDrag(PointerEventData eventData)
    {
        // Locked presets ignore drags entirely.
        if(currentCameraPositionParams.LockRotation)
        {
            return;
        }
        // Vertical drag pitches and horizontal drag yaws; with dragKoef 0.1 and a screen 1000
        // pixels wide, a 100-pixel horizontal drag yaws by 0.01 degrees.
        Vector3 delta = new Vector3(-eventData.delta.y, eventData.delta.x) * dragKoef / Screen.width;
        if (delta.magnitude > maxSpeed)
        {
            delta *= maxSpeed / delta.magnitude;
        }
        cameraRotateTransform.localEulerAngles += delta;

        CheckAngle();
        CollisionCheck();
        // Averages the old velocity with this drag's rate in degrees per second, which becomes the
        // spin kept after release.
        rotateVelocity = rotateVelocity * 0.5f + delta * 0.5f  / Time.deltaTime;
        // With rotateSpeed 2 the throw is capped at 20 degrees per second.
        if(rotateVelocity.magnitude > rotateSpeed * 10)
        {
            rotateVelocity *= rotateSpeed * 10 / rotateVelocity.magnitude;
        }
        dragged = true;
    }

    private void CheckAngle()
    {
        var eulerAngles = cameraRotateTransform.localEulerAngles;
        // Euler angles read 0..360, so a pitch of -10 reads 350 and is turned back into -10.
        if (eulerAngles.x > 180)
            eulerAngles.x -= 360;
        if (eulerAngles.x < minAngleX)
        {
            eulerAngles.x = minAngleX;
        }
        else if (eulerAngles.x > maxAngleX)
        {
            eulerAngles.x = maxAngleX;
        }

        cameraRotateTransform.localEulerAngles = eulerAngles;
    }

    private void CollisionCheck()
    {
        // A preset move changes the base offset, so the distance follows it.
        cameraDistance = cameraBasePosition.magnitude;
        if(Physics.SphereCast(cameraRotateTransform.position, cameraSize, cameraPositionTransform.position - cameraRotateTransform.position,
            out RaycastHit hit, cameraDistance))
        {
            // Example: base length 5, hit at 3 and cameraSize 0.2 give a factor of 2.9 / 5 = 0.58;
            // any hit nearer than minDistance is treated as minDistance.
            cameraPositionTransform.localPosition = cameraBasePosition * ((Mathf.Max(hit.distance, minDistance) - cameraSize / 2) / cameraDistance) ;
        }
        else
        {
            // With no hit the camera still sits half the radius in: a base length of 5 gives 4.9.
            cameraPositionTransform.localPosition = cameraBasePosition * (1 - cameraSize / 2 / cameraDistance);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isUse = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isUse = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the area also ends the drag, so the idle spin resumes.
        isUse = false;
    }
    
    public static void MovePositionStatic(CameraPositionType positionType)
    {
        // Calls made before Start or after destroy do nothing.
        if(instance == null)
        {
            return;
        }
        instance.MovePosition(positionType);
    }
    
    public void MovePosition(CameraPositionType positionType)
    {
        // The previous preset's tweens are stopped so two sequences don't fight over the same
        // values.
        if(movePositionSequence != null)
            movePositionSequence.Kill();
        // The first preset with the given type wins; with no match, the old sequence is already
        // killed and the current preset stays.
        for (int i = 0; i < positions.Length; i++)
        {
            if (positions[i].Type == positionType)
            {
                movePositionSequence = DOTween.Sequence();
                // The base offset field is tweened rather than the transform, because
                // CollisionCheck rewrites localPosition from it.
                movePositionSequence.Append(DOTween.To(()=> cameraBasePosition, x=> cameraBasePosition = x, positions[i].CameraPosition, 1f));
                movePositionSequence.Join(cameraPositionTransform.DOLocalRotate(positions[i].CameraRotation, 1f));
                movePositionSequence.Join(cameraRotateTransform.DOLocalMove(positions[i].PointPosition, 1f));
                // Free presets keep the user's pivot orientation; only locked ones rotate the
                // pivot.
                if (positions[i].LockRotation)
                {
                    movePositionSequence.Join(cameraRotateTransform.DOLocalRotate(positions[i].PointRotation, 1f));
                }
                movePositionSequence.Play();
                // The preset takes effect at once, so a lock applies while the tween is still
                // running.
                currentCameraPositionParams = positions[i];
                currentPositionType = positions[i].Type;
                return;
            }
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
