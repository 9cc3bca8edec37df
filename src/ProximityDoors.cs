/*
 * Slides doors open while any Actor is inside this trigger and closed once all have left. Enter
 * and exit keep a list of the actors inside. Update eases each door toward its matching doorsFinal
 * local position when open, or toward its starting local position when closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProximityDoors : MonoBehaviour
{
    public Transform[] doors;
    public Transform[] doorsFinal;
    /// <summary>
    /// Each actor is listed once, so a second enter from another collider of the same actor is not
    /// counted twice.
    /// </summary>
    List<Actor> actorsInside = new List<Actor>();
    bool isClosed = true;

    Vector3[] startpos;
    // Start is called before the first frame update
    void Start()
    {
        startpos = new Vector3[doors.Length];
        for (int i = 0; i < doors.Length; i++)
        {
            startpos[i] = doors[i].localPosition;
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor)
        {
            if (actorsInside.Contains(actor) == false)
            {
                actorsInside.Add(actor);
                UpdateDoorState();
            }
        }
       
    }

    void OnTriggerExit(Collider other)
    {
        Actor actor =   other.GetComponent<Actor>();
        if (actor)
        {
            if (actorsInside.Contains(actor))
            {
                actorsInside.Remove(actor);
                UpdateDoorState();
            }
        }
      
    }

    void UpdateDoorState()
    {
        isClosed = actorsInside.Count <= 0;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < doors.Length; i++)
        {
            Vector3 cPos = startpos[i];
            if (!isClosed)
            {
               cPos = doorsFinal[i].localPosition;
            }

            // Lerp with Time.deltaTime * 4 covers a share of the remaining distance each frame, so
            // doors slow as they arrive. doorsFinal needs at least as many entries as doors.
            doors[i].localPosition = Vector3.Lerp(doors[i].localPosition, cPos, Time.deltaTime * 4);
            
        }
    }
}
