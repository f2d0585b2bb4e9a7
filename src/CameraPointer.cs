/*
 * Every frame sets this object's rotation to the pointer's yaw minus the main camera's yaw,
 * pitched 90 degrees, and the camera pointer object is shown only while this component is enabled.
 */
using UnityEngine;

public class CameraPointer : MonoBehaviour {
    public Transform pointer;
    public Transform playerCamera;
    public Transform cameraPointer;
    Pointer point;

    void OnEnable() {
        cameraPointer.gameObject.SetActive(true);
    }

    void OnDisable() {
        cameraPointer.gameObject.SetActive(false);
    }

    void Start() {
        point = pointer.GetComponent<Pointer>();
        playerCamera = Camera.main.transform;
    }

    void Update() {
        var euler = pointer.transform.rotation.eulerAngles;

        euler.y -= playerCamera.rotation.eulerAngles.y;
        euler.x = 90;

        transform.rotation = Quaternion.Euler(euler);
    }
}
