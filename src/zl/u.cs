/*
 * The height overload turns a base point into the end points p1 and p1 raised by heigth, then
 * calls the two-point form.
 */
using UnityEngine;

namespace zl
{
    public class u
    {
        public static void DrawWireCapsule(Vector3 p1, float heigth, float radius)
        {
            DrawWireCapsule(p1, p1 + Vector3.up * heigth, radius);
        }

        public static void DrawWireCapsule(Vector3 p1, Vector3 p2, float radius)
        {
        }

        public static void DrawArrow(Vector3 pos, Vector3 dir)
        {
        }
    }
}
