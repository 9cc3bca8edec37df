/*
 * Static helpers for randomness, ground-plane geometry, camera-relative movement, deep copies by
 * binary serialization and delayed spawning; none of them keep state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace pan
{
    public class u : MonoBehaviour
    {
        /// <summary>
        /// Wraps Unity's integer Range, whose max is exclusive: Random(0, 2) returns 0 or 1.
        /// </summary>
        public static int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
        public static bool HeadOrTails()
        {
            return Random(0f, 1f) > 0.5f;
        }
        internal static bool Vector3IsInsideRect(Vector3 p, Rect r)
        {
            // The rect's x,y act as a centre on the XZ plane, with width and height as
            // half-extents and strict bounds: r = (0,0,2,2) contains p.x = 1.5 but not p.x = 2.
            if (p.x > r.x - r.width && p.x < r.x + r.width && p.z > r.y - r.size.y && p.z < r.y + r.size.y)
                return true;
            return false;
        }
        public static Vector3 GetCameraCorrectedAxis(Vector3 moveVector, Camera camera)
        {
            Vector3 cameraForward = camera.transform.forward;
            cameraForward.y = 0;
            cameraForward.Normalize();

            // Right is forward turned a quarter turn around Y. With forward (0,0,1) and move
            // (1,0,0), the sum is (1,0,0), so (-1,0,0) is returned.
            Vector3 cameraRight = new Vector3(cameraForward.z, 0, -cameraForward.x);
            moveVector = cameraForward * moveVector.z + cameraRight * moveVector.x;

            return -moveVector;
        }
        public static object DeepClone(object obj)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Every type in the object graph must be serializable for this call to succeed.
                binaryFormatter.Serialize(memoryStream, obj);
                memoryStream.Position = 0;

                return binaryFormatter.Deserialize(memoryStream);
            }
        }

        internal static float Distance(Vector3 globalPosition1, Vector3 globalPosition2)
        {
            return Vector3.Distance(globalPosition1, globalPosition2);
        }

        /// <summary>
        /// Does nothing unless run as a coroutine, e.g. through StartCoroutine on some
        /// MonoBehaviour.
        /// </summary>
        public static IEnumerator InstantiateWithDelay(GameObject obj, Vector3 position, Quaternion rotation, float delay)
        {
            var wait = new WaitForSeconds(delay);

            yield return wait;
            Instantiate(obj, position, rotation);
        }
    }
}
