/*
 * Static helpers for random values, ground-plane distances, transform interpolation and debug
 * lines.
 */
using UnityEngine;

namespace zl
{
    public class Utils : MonoBehaviour
    {
        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Unity's int overload excludes max, while the float one includes it.
        /// </summary>
        public static int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        internal static bool LazyDistanceCheck(Vector3 p1, Vector3 p2, float range)
        {
            // A strict square test on x and z only: with range 2 around the origin, (1.9, 5, -1.9)
            // passes and (2, 0, 0) fails.
            return p1.x < p2.x + range && p1.x > p2.x - range && p1.z < p2.z + range && p1.z > p2.z - range;
        }

        internal static bool headOrTails()
        {
            return Random(0f, 1f) > 0.5f;
        }

        /// <summary>
        /// Distance that ignores height.
        /// </summary>
        internal static float Dis2d(Vector3 v1, Vector3 v2)
        {
            return Vector2.Distance(new Vector2(v1.x, v1.z), new Vector2(v2.x, v2.z));
        }

        internal static void Lerp(Transform t, Transform reft, float v)
        {
            // Moves t a fraction v toward reft on each call, so repeated calls close the gap
            // gradually.
            t.position = Vector3.Lerp(t.position, reft.position, v);
            t.rotation = Quaternion.Lerp(t.rotation, reft.rotation, v);
        }

        internal static void Lerp(Transform t, Transform reft1, Transform reft2, float v)
        {
            // Sets t directly between the two references: v 0 gives reft1 and v 1 gives reft2.
            t.position = Vector3.Lerp(reft1.position, reft2.position, v);
            t.rotation = Quaternion.Lerp(reft1.rotation, reft2.rotation, v);
        }

        internal static float Dis(Vector3 position1, Vector3 position2)
        {
            return Vector3.Distance(position1, position2);
        }

        public static void DrawString(string text, Vector3 worldPos, Color? colour = null)
        {
        }

        internal static Vector3 RandomVec3(float rangeX, float rangeY, float rangeZ)
        {
            // Each axis is drawn independently from -range to range.
            return new Vector3(Random(-rangeX, rangeX), Random(-rangeY, rangeY), Random(-rangeZ, rangeZ));
        }

        internal static Vector3 RandomVec3(float range)
        {
            return new Vector3(Random(-range, range), Random(-range, range), Random(-range, range));
        }

        internal static void DrawX(Vector3 dp, Color c, float time)
        {
            Debug.DrawLine(dp, dp + Vector3.up * 0.125f, c, time);
            Debug.DrawLine(dp, dp + Vector3.right * 0.125f, c, time);
        }
    }
}
