/*
 * Rotates this object by mouse drag. A drag starts on a button press only in the car-select scene,
 * or when the click lands on the object's own collider (OnMouseDown), and ends on release. Each
 * frame, the mouse movement since the last frame becomes a rotation change. ResetCam loads scene
 * index 1 after 1.1 s.
 */
using UnityEngine;




public class DragMouseOrbit : MonoBehaviour
{

    public float _sensitivity;

    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;

    public float minCameraLimit;
    public Transform cam;

    public Vector3 originalPos;
    public Quaternion originalRot;
    bool reset;


    public float smoothing = 10.0f;

    void Start()
    {
        _rotation = Vector3.zero;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (GameConstants.constants.currentScene == Scenes.CAR_SELECT)
            {
                _isRotating = true;
            }
            _mouseReference = Input.mousePosition;
        }
        if (_isRotating)
        {
            _mouseOffset = (Input.mousePosition - _mouseReference);

            // Horizontal movement turns about Y and vertical movement about X with the sign
            // flipped; for example, 20 px to the right at sensitivity 0.5 gives a target yaw of
            // +10°.
            _rotation.y = _mouseOffset.x * _sensitivity;
            _rotation.x = -_mouseOffset.y * _sensitivity;

            Vector3 euler = transform.eulerAngles;
            euler = euler + _rotation;

            // Pitch is held to 0–30°, and Lerp closes only smoothing × deltaTime of the gap each
            // frame.
            euler.x = Mathf.Clamp(euler.x, 0, 30);

            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, euler, smoothing * Time.deltaTime);


            _mouseReference = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            _isRotating = false;

        }
    }

    void OnMouseDown()
    {
        _isRotating = true;
        _mouseReference = Input.mousePosition;
    }

    void OnMouseUp()
    {
        _isRotating = false;
    }

    public void ResetCam()
    {
        reset = true;
        Invoke("Back", 1.1f);
    }

    void Back()
    {
        Application.LoadLevel(1);
    }


}
