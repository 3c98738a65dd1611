/*
 * Lazily finds and caches the CameraMainMenu component on the scene object named "CameraMainMenu".
 */
using UnityEngine;

public class CameraMainMenu : GameCamera
{
    private static CameraMainMenu instance = null;
    private CameraMainMenu() { }
    public static CameraMainMenu Instance
    {
        get
        {
            if (instance == null)
            {
                // Throws if no active object has that name.
                instance = GameObject.Find("CameraMainMenu").GetComponent<CameraMainMenu>();
            }
            return instance;
        }
    }
}
