/*
 * Ends the chapter 4 fight. Update polls the listed enemies every half second and, once none is
 * alive, locks the elevator and shows either the bakeneko ending or the empty ending, depending on
 * whether the player carries the bakeneko. The same step shows each of six databanks as intact or
 * destroyed from its saved C4DB key. The six PressIt methods serve the six terminals: without the
 * bakeneko they teleport the player out, and with it they record that databank in the save and
 * hand the bakeneko to that terminal. state goes 0, then 1, then 5.
 */
using UnityEngine;

public class Piramid_Chapter4 : MonoBehaviour
{
    public GameObject closedDoor;
    public GameObject finishedDoor;
    public Actor[] enemies;
    public GameObject elevatorLock;
    int state = 0;

    public GameObject[] bakenekoEndingObjs;
    public GameObject[] nothingEndingObjs;

    public GameObject[] databanks;
    public GameObject[] databanksDestroyed;

    float checkTime = 0;
    // Start is called before the first frame update
    void Start()
    {
        elevatorLock.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        checkTime -= Time.deltaTime;
        // checkTime starts at 0, so the first check runs on the first frame; with an empty enemies
        // array the results show at once.
        if(state == 0 && checkTime < 0)
        {
            checkTime = 0.5f;
            int countAlive = 0;
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] && enemies[i].IsAlive())
                {
                    countAlive++;
                }
            }

            if(countAlive <= 0)
            {
                ShowAfterbattleResults();
            }
        }
    }

    void ShowAfterbattleResults()
    {
        state = 1;
        elevatorLock.SetActive(true);
        if(MainPlayer.instance.IsBakenekoPresent())
        {
            ShowBakenekoEnd();
        }
        else
        {
            ShowNoEnd();
        }
    }

    void ShowNoEnd()
    {
        SetEndingObjs(false);
        
    }

    void ShowBakenekoEnd()
    {
        SetEndingObjs(true);
    }

    void SetEndingObjs(bool bakenekoEnding)
    {
        foreach (var item in bakenekoEndingObjs)
        {
            item.SetActive(bakenekoEnding);
        }
        foreach (var item in nothingEndingObjs)
        {
            item.SetActive(!bakenekoEnding);
        }

        // factoring in databank destruction
        bool[] intactDataBanks = 
            {CurrentSaveData.GetInt("C4DB1", 0) == 0,
             CurrentSaveData.GetInt("C4DB2", 0) == 0,
             CurrentSaveData.GetInt("C4DB3", 0) == 0,
             CurrentSaveData.GetInt("C4DB4", 0) == 0,
             CurrentSaveData.GetInt("C4DB5", 0) == 0,
             CurrentSaveData.GetInt("C4DB6", 0) == 0
            };
        // A key still at 0 shows the intact databank, and any other value shows the destroyed one.
        // databanks and databanksDestroyed need at least six entries each, in the same order as
        // C4DB1 to C4DB6.
        for (int i = 0; i < intactDataBanks.Length; i++)
        {
            databanks[i].SetActive(intactDataBanks[i]);
            databanksDestroyed[i].SetActive(!intactDataBanks[i]);
        }

    }

    /// <summary>
    /// This is terminal 1 of 6; PressIt2 to PressIt6 repeat it with their own key and index.
    /// Presses are ignored before the fight ends and after any terminal has taken the bakeneko.
    /// </summary>
    public void PressIt1()
    {
        if(state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB1",1);

        BakenekoTerminalAccess(0);
    }

    public void PressIt2()
    {
        if (state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB2", 1);

        BakenekoTerminalAccess(1);
    }

    public void PressIt3()
    {
        if (state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB3", 1);

        BakenekoTerminalAccess(2);
    }

    public void PressIt4()
    {
        if (state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB4", 1);

        BakenekoTerminalAccess(3);
    }

    public void PressIt5()
    {
        if (state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB5", 1);

        BakenekoTerminalAccess(4);
    }

    public void PressIt6()
    {
        if (state != 1)
        {
            return;
        }
        if (MainPlayer.instance.IsBakenekoPresent() == false)
        {
            NothingTerminalAccess();
            return;
        }
        CurrentSaveData.AddInt("C4DB6", 1);

        BakenekoTerminalAccess(5);
    }

    /// <summary>
    /// Clearing the bakeneko flag and moving to state 5 makes this happen only once. The
    /// Chapter4DatabaseTerminal is looked up on the parent of the databank with the same index.
    /// </summary>
    void BakenekoTerminalAccess(int ternimalIndex)
    {
        MainPlayer.instance.SetBakenekoPresent(false);
        databanks[ternimalIndex].transform.parent.GetComponent<Chapter4DatabaseTerminal>().ShowBakeneko();
        state = 5;
    }

    void NothingTerminalAccess()
    {
        ActorPlayerStub.GetMainPlayer().InitTeleporterSequence();
    }

}
