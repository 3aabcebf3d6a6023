/*
 * Converts between screen pixels and world space through Camera.main, and reports the visible
 * world rectangle and whether a world point projects outside the screen.
 */
using UnityEngine;

namespace CasualUtilities
{
    public static class ScreenWorldUtilities
    {
        /// <summary>
        /// Rect() computes this once and reuses it; m_bInitialized guards it, so later camera moves
        /// or resizes are not reflected.
        /// </summary>
        private static Rect m_screenRect;
        private static bool m_bInitialized;

        public static Rect Rect()
        {
            if (!m_bInitialized)
            {
                var bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
                // Only this point's x is used, for the width.
                var bottomRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0, 0));
                var topLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));

                // For a camera showing world x from -2 to 2, width is 4, and the Rect starts at
                // the bottom-left corner.
                var width = bottomRight.x - bottomLeft.x;
                var height = topLeft.y - bottomLeft.y;

                m_screenRect = new Rect(bottomLeft.x, bottomLeft.y, width, height);
                m_bInitialized = true;
            }


            return m_screenRect;
        }

        public static float ScreenWidth()
        {
            return Camera.main.pixelWidth;
        }
        public static float ScreenHeight()
        {
            return Camera.main.pixelHeight;
        }

        public static Vector3 ScreenToWorld(Vector3 p_v3ScreenPosition)
        {
            return Camera.main.ScreenToWorldPoint(p_v3ScreenPosition);
        }

        public static Vector3 MousePositionInWorld()
        {
            // A z of 0 is the distance in front of the camera, so with a perspective camera every
            // mouse position maps to the camera's own position.
            return ScreenToWorld(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        }

        public static Vector3 WorldToScreen(Vector3 p_v3WorldPosition)
        {
            Vector3 v = Camera.main.WorldToScreenPoint(p_v3WorldPosition);
            return v;
        }

        public static bool IsOutOfScreen(Vector3 p_v3WorldPosition)
        {
            Vector3 v = WorldToScreen(p_v3WorldPosition);
            // Compares in pixels; a point exactly on an edge counts as on screen.
            return (v.x < 0 || v.x > ScreenWidth() || v.y < 0 || v.y > ScreenHeight());
        }
    }

}
