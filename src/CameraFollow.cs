/*
 * Eases the camera toward a target's position and rotation each frame. It also tweens the field of
 * view between its starting value and a bonus-stage value. The bonus methods move the target
 * forward or back by the same offset, so calling them in pairs returns the target to where it
 * began.
 */
using GarnoNo;
using UnityEngine;

public class CameraFollow : RGMonoBehaviour
{
    private Camera mainCam;
    [SerializeField]
    private float followSpeed;
    [SerializeField]
    private Transform followTarget;
    [SerializeField]
    private float bonusStageFOV;
    [SerializeField]
    private float bonusStageCameraZOffset;
    private float originalFOV;

    private void Start()
    {
        mainCam = GetComponent<Camera>();
        originalFOV = GetComponent<Camera>().fieldOfView;
    }

    void Update()
    {
        if (followTarget == null)
        {
            Debug.LogError("No camera follow target is assigned!");
            return;
        }

        // Each frame the camera covers a fraction of the remaining gap equal to delta time times
        // speed, so it trails behind the target.
        transform.position = Vector3.Lerp(transform.position, followTarget.position, TimeManager.DeltaTime * followSpeed);
        transform.rotation = Quaternion.Slerp(transform.rotation, followTarget.rotation, TimeManager.DeltaTime * followSpeed);
    }

    public void IncreaseFOV()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", mainCam.fieldOfView, "to", bonusStageFOV, "time", 1f, "onupdatetarget", gameObject, "onupdate", "tweenFOVCallBack", "easetype", iTween.EaseType.easeOutQuad));
        followTarget.Translate(Vector3.forward * bonusStageCameraZOffset);
    }

    public void DecreaseFOV()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", mainCam.fieldOfView, "to", originalFOV, "time", 1f, "onupdatetarget", gameObject, "onupdate", "tweenFOVCallBack", "easetype", iTween.EaseType.easeOutQuad));
        followTarget.Translate(Vector3.forward * -bonusStageCameraZOffset);
    }

    /// <summary>
    /// iTween calls this by name through its onupdate message with each tweened value, so renaming
    /// it stops both tweens from changing the field of view.
    /// </summary>
    private void tweenFOVCallBack(float newValue)
    {
        mainCam.fieldOfView = newValue;
    }
}
