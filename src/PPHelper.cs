/*
 * Keeps a static list of enabled helpers: each one adds itself on enable and removes itself on
 * disable. InitAsInstance makes the caller the instance and replaces the list with an empty one,
 * which drops the helpers registered before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

//this scripts helps to control the volume of post proccess effects...
public class PPHelper : MonoBehaviour
{
    PostProcessVolume postProcessVolume;
    static List<PPHelper> pps= new List<PPHelper>();
    static PPHelper instance;
    private void Awake()
    {

    }

    void CheckInit()
    { 


    }

    private void OnEnable()
    {
        CheckInit();
        pps.Add(this);
    }

    private void OnDisable()
    {
        pps.Remove(this);
    }

    void InitAsInstance()
    {
        instance = this;
        pps = new List<PPHelper>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
