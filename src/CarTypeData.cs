/*
 * Holds camera settings for one car type: in-game chase, character and garage cameras.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "CarTypeConfiguration/CarType")]
public class CarTypeData : ScriptableObject {
	[Header("IN GAME CAMERA")]
	public float _pitchAngle = -.5f;
	public float _height = 1.3f;
	public float _yawAngle_side_initial = 160;
	public float _inGameFOV = 45;
	public float _distance = 6.0f;

    [Header("Character Camera")]
    public float _charactercampitchAngle = -1.3f;
    public float _charactercamheight = 1.5f;
    public float _characteryawangle = 110;
    public float _characterdistance = 6.0f;

    [Header("GARAGE CAMERA")]
	public Vector3 _camTargetPositon = new Vector3( -0.43f, -2.06f, -11.95f);
	public float _garageFOV = 45;

    /// <summary>
    /// Restores the field initializer values, except _distance, _characteryawangle and
    /// _characterdistance, which keep their current values.
    /// </summary>
    public void Init()
    {
        _pitchAngle = -.5f;
        _height = 1.3f;
        _charactercampitchAngle = -1.3f;
        _charactercamheight = 1.5f;
        _yawAngle_side_initial = 160;
        _inGameFOV = 45;
        _camTargetPositon = new Vector3(-0.43f, -2.06f, -11.95f);
        _garageFOV = 45;
    }
}
