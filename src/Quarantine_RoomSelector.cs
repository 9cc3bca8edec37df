/*
 * Shows exactly one room from a list, starting with the one already active, and steps to the next
 * with wraparound.
 */
using UnityEngine;

public class Quarantine_RoomSelector : MonoBehaviour
{
    public GameObject[] rooms;
    int currentRoom = 0;

    void Start()
    {
        for (int i = 0; i < rooms.Length; i ++)
        {
            // If several rooms start active, the last one wins. If none is active, room 0 is
            // shown.
            if(rooms[i].activeSelf == true)
            {
                currentRoom = i;
            }
        }
        ShowRoom();
    }

    void ShowRoom()
    {
        for (int i = 0; i < rooms.Length; i ++)
        {
            rooms[i].SetActive(i == currentRoom);
        }
    }

    public void ShowNextRoom()
    {
        currentRoom++;
        // Wraps after the last room back to the first.
        if (currentRoom >= rooms.Length)
            currentRoom = 0;
        ShowRoom();
    }
}
