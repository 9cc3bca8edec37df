/*
 * A PickupRifle subtype that adds no members of its own.
 */
using UnityEngine;

public class PowerBlaster : PickupRifle
{
   
}
