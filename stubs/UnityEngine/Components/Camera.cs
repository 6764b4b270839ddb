// Stand-in for Unity's Camera (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    // One plain top-down projection for every camera: screen centre = camera (x, z),
    // Screen.height / (2 * orthographicSize) pixels per world unit, screen right = +x, up = +z.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in World.LiveObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    var c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 w = ScreenToWorldPoint(p);
            return new Ray(new Vector3(w.x, 10000f, w.z), Vector3.down);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / ppu, c.y - p.z, c.z + (p.y - Screen.height / 2f) / ppu);
        }
        // z of the result = distance below the camera
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3(Screen.width / 2f + (w.x - c.x) * ppu, Screen.height / 2f + (w.z - c.z) * ppu, c.y - w.y);
        }
    }
}
