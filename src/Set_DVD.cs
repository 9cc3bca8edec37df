/*
 * Runs a DVD player prop. GetDisc swaps in a disc and ejects any previous one as a pickup. Update
 * then slides the tray, and BootDvd fires DvdBooted and starts the disc's program on the connected
 * TVs. The state field holds 1 while the tray moves, 2 once a disc plays and 0 if no disc is
 * loaded.
 */
using System;
using UnityEngine;
using zl;

public class Set_DVD : MonoBehaviour
{
    public Set_TV connectedTvSet;
    public Set_TV[] tvsConnected;
    public Transform[] dvdtray_refs;
    public Transform dvdTray;
    public Transform discPosRef;

    public PK_DvdDisc currentDisc;
    private int state;
    private float timer;
    public Action DvdBooted;

    void Start()
    {
        if (currentDisc != null)
            GetDisc(currentDisc);
    }

    internal void GetDisc(PK_DvdDisc disc)
    {
        // Snaps the tray back to its start point, so every inserted disc replays the full slide.
        dvdTray.transform.position = dvdtray_refs[1].transform.position;

        if(currentDisc)
        {
            currentDisc.ExitProgram();
            currentDisc.transform.parent = transform.parent;
            currentDisc.SetPickupable(true);
        }

        currentDisc = disc;
        disc.transform.parent = discPosRef;
        disc.transform.localPosition = Vector3.zero;
        disc.transform.rotation = discPosRef.transform.rotation;
        disc.SetPickupable(false);
        state = 1;
        timer = 0;
    }

    void Update()
    {
        switch (state)
        {
            case 1:
                // At 0.65 per second the slide lasts about 1.54 seconds. BootDvd moves state off
                // 1, so it runs only once per disc.
                timer += Time.deltaTime * 0.65f;
                timer = Mathf.Clamp01(timer);
                dvdTray.transform.position = Vector3.Lerp(dvdtray_refs[1].transform.position, dvdtray_refs[0].transform.position, timer);
                if(timer >= 1)
                {
                    BootDvd();
                }
                break;
        }
    }

    private void BootDvd()
    {
        if(DvdBooted != null)
            DvdBooted();

        if(currentDisc != null)
        {
            state = 2;

            // Without a main set, only the first listed TV runs the program and the rest mirror it
            // through ConnectAsRefTv. With a main set, the program starts separately on it and on
            // each listed set.
            if (connectedTvSet == null && tvsConnected.Length != 0)
            {
                currentDisc.InitProgram(tvsConnected[0]);
                for (int i = 1; i < tvsConnected.Length; i++)
                {
                    Set_TV tv = tvsConnected[i];
                    if (tv != null)
                        tv.ConnectAsRefTv(tvsConnected[0]);
                }
            } else
            {
                currentDisc.InitProgram(connectedTvSet);
                for (int i = 0; i < tvsConnected.Length; i++)
                {
                    Set_TV tv = tvsConnected[i];
                    if(tv != null)
                        currentDisc.InitProgram(tv);
                }
            }
        } else
        {
            state = 0;
        }
    }
}
