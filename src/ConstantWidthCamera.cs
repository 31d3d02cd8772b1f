/*
 * Sets the orthographic size to 320 scaled by the camera's pixel height over width, in edit and
 * play mode, and draws a red wire box of twice that size as a gizmo.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstantWidthCamera : MonoBehaviour 
{
    void Awake()
    {
        camera.orthographicSize = 320 * (camera.pixelHeight / camera.pixelWidth);
    }

    void OnDrawGizmos()
    {
        if (camera != null)
        {
            var size = new Vector3 (320, 320 * (camera.pixelHeight / camera.pixelWidth), 1);
            size *= 2;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(transform.position, size);
        }
        
    }
}
