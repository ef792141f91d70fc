/*
 * Turns the camera with the device gyroscope: Start wraps the camera in a new parent object, which
 * then takes the yaw each frame while the camera itself takes the pitch, so the two axes stay
 * apart.
 */
using UnityEngine;

public class CamGyro : MonoBehaviour {

    private GameObject camParent;

	void Start ()
    {
        camParent = new GameObject("CamParent");
        camParent.transform.position = transform.position;
        transform.parent = camParent.transform;

        Input.gyro.enabled = true;
    }
	
	void Update ()
    {
        UseGyro();
	}

    void UseGyro()
    {
        camParent.transform.Rotate(0f, -Input.gyro.rotationRateUnbiased.y * Mathf.Rad2Deg * Time.deltaTime, 0f);
        transform.Rotate(-Input.gyro.rotationRateUnbiased.x * Mathf.Rad2Deg * Time.deltaTime, 0f, 0f);
    }
}
