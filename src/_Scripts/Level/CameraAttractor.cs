using UnityEngine;

// Marks (with tag "cameraAttractor") a point that pulls the play camera when the player is near it; CameraPlay reads its position
public class CameraAttractor : MonoBehaviour
{
}
