/*
 * Has no fields, and its Start and Update bodies are empty, so it adds no behaviour.
 */
using UnityEngine;

public class ThreewayFirearmComponent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
