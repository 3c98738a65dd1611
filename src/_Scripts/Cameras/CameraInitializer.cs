using UnityEngine;

// marks the scene's first GameCamera (CameraManager.useCameraInitializer)
public class CameraInitializer : MonoBehaviour
{
	public CameraInitializer() {}
}
