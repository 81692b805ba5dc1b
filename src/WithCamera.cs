/*
 * Moves the main camera to follow the player. In NORMAL, Stalk places it camera_pos_Y above ground
 * level and camera_pos_Z behind the player on z, tilted by defaultCameraAngle. In ROTATE, each
 * call orbits the camera 0.1 degrees around the player's ground point, about this object's up
 * axis.
 */
using UnityEngine;

public class WithCamera : MonoBehaviour
{
  public GameObject mainCamera;
  [SerializeField]
  private float camera_pos_Y = 5f;
  [SerializeField]
  private float camera_pos_Z = 2f;
  [SerializeField]
  private float defaultCameraAngle = 35f;
  private Vector3 normal_camera_pos = new Vector3(0f, 0.0f, 0.0f);

  public CAMERASTATE cameraState { get; set; }

  private void Start()
  {
    this.cameraState = CAMERASTATE.NORMAL;
  }

  public void Stalk(Transform player)
  {
    Vector3 position = player.position;
    // Flattening y keeps camera height independent of the player's height. With the defaults, a
    // player at (3, 2, 10) puts the camera at (3, 5, 8).
    position.y = 0.0f;
    Vector3 localEulerAngles = this.mainCamera.transform.localRotation.eulerAngles;
    // Only the pitch is forced; yaw and roll keep the camera's current values.
    localEulerAngles.x = this.defaultCameraAngle;
    switch (this.cameraState)
    {
      case CAMERASTATE.NORMAL:
        this.normal_camera_pos.y = position.y + this.camera_pos_Y;
        this.normal_camera_pos.z = position.z - this.camera_pos_Z;
        this.normal_camera_pos.x = position.x;
        this.mainCamera.transform.position = this.normal_camera_pos;
        this.mainCamera.transform.localRotation = Quaternion.Euler(localEulerAngles);
        break;
      case CAMERASTATE.ROTATE:
        this.mainCamera.transform.RotateAround(position, this.transform.up, 0.1f);
        break;
    }
  }
}
