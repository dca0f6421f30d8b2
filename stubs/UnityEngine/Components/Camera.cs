// Stand-in for UnityEngine.Camera (Unity engine): screen/world conversions of an orthographic or perspective camera; nothing is rendered.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The camera sits at its transform's position and looks along its forward axis; the screen is
    /// UnityEngine.Screen.width by height pixels with (0,0) at the bottom left. A screen point's z
    /// is the distance in front of the camera, in world units.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        const string MainCameraTag = "MainCamera";

        public bool orthographic { get; set; }

        /// <summary>Half the height of the view in world units, for an orthographic camera.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Vertical field of view in degrees, for a perspective camera.</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged MainCamera, else the first active camera, else null.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                foreach (Camera camera in cameras)
                {
                    if (camera.enabled && camera.CompareTag(MainCameraTag)) return camera;
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = UnitsPerPixel(position.z);
            Vector3 local = new Vector3(
                (position.x - Screen.width * 0.5f) * unitsPerPixel,
                (position.y - Screen.height * 0.5f) * unitsPerPixel,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float unitsPerPixel = UnitsPerPixel(local.z);
            if (unitsPerPixel == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3(
                local.x / unitsPerPixel + Screen.width * 0.5f,
                local.y / unitsPerPixel + Screen.height * 0.5f,
                local.z);
        }

        /// <summary>World units covered by one screen pixel at the given distance in front of the camera.</summary>
        float UnitsPerPixel(float depth)
        {
            int height = Screen.height;
            if (height <= 0) return 0f;
            float viewHeight = orthographic
                ? orthographicSize * 2f
                : 2f * depth * (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
            return viewHeight / height;
        }
    }
}
