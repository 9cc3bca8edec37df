/*
 * Runs the metro ride as a state machine. InitMetroTravel sets state 1, and Update accelerates
 * until maxSpeed, where InitTravelOn opens the door and sets state 2. FinishMetroTravel starts the
 * arrival as state 5. InitExit then shows the outro station, opens the exit doors and resumes city
 * generation as state 6. Rail parallax follows currentSpeed in every state except the initial -1.
 */
using UnityEngine;
using UnityEngine.Playables;
using zl;

public class TrainLevelMainScript : MonoBehaviour
{
    public GameObject stationIntro;
    public GameObject stationOutro;
    
    private int state = -1;
    public float accelerationSpeed = 3f;
    public float maxSpeed = 2f;
    internal float currentSpeed;
    public RailParallax[] railParallax;
	public bool debugTestOutroStation;
	public MetroAmbientsound metroAmbientSound;
	public GameObject onTravelObject;
    public DoorAuto doorAuto, doorAutoFinal;
    private float endlerp;
    private Vector3 outroPos;
    private Vector3 outroStart;
    private MetroExitDetection metroexitScript;

	void Start () {
		// Outside the editor, or without the debug flag, the outro station starts hidden and the
		// first door starts locked.
		if(!debugTestOutroStation || !Application.isEditor) {
			stationOutro.SetActive(false);
            doorAuto.isLocked = true;
        }

        onTravelObject.SetActive(false);
    }

    void Update()
	{
		if(state != -1) {
			UpdateRails();
		}

		switch (state)
        {
            case 1:
                // Speed rises by twice accelerationSpeed per second; with the defaults of 3 and 2,
                // it reaches maxSpeed in about a third of a second.
                currentSpeed += Time.deltaTime * accelerationSpeed * 2;
                if (currentSpeed > maxSpeed)
                {
                    currentSpeed = maxSpeed;
                    InitTravelOn();
                } else
				{
					Scanwall.SetSlowdown();
				}
                break;
            case 5:
                Vector3 prev = stationOutro.transform.position;
                // endlerp gains accelerationSpeed plus 0.085 per second and triggers InitExit at
                // 1; stationOutro slides with it from outroStart to outroPos. accelerationSpeed is
                // then replaced by 0.00125 times how far stationOutro moved in this frame.
                endlerp += Time.deltaTime * accelerationSpeed+ Time.deltaTime * 0.085f;
                endlerp = Mathf.Clamp01(endlerp);
                stationOutro.transform.position = Vector3.Lerp(outroStart, outroPos, endlerp);
                Scanwall.SetSlowdown();
                accelerationSpeed = Vector3.Distance(prev, stationOutro.transform.position) * 0.00125f;
                
                if (endlerp >= 1)
                {
                    InitExit();
                }
                break;
        }
	}

    private void InitExit()
    {
        stationOutro.SetActive(true);
        state = 6;
        // Uses the exit script stored by FinishMetroTravel, which is the only code that sets state
        // 5.
        metroexitScript.OpenTheDoors();
        StageMotherSystem.ResumeCityGen(true);
    }

    private void UpdateRails()
    {
        foreach (RailParallax item in railParallax)
        {
            item.UpdateSpeed(currentSpeed * Time.deltaTime);
        }
    }

    private void InitTravelOn()
    {
        onTravelObject.SetActive(true);
        state = 2;
        stationIntro.gameObject.SetActive(false);
        doorAuto.ForceToOpen();
    }

    public void FinishMetroTravel(MetroExitDetection metroexitScript)
    {
        this.metroexitScript = metroexitScript;
        outroPos = stationOutro.transform.position;
        outroStart = outroPos + (transform.forward * 64);
        state = 5;
        Scanwall.SetSlowdown();
        metroAmbientSound.SetEnding();
        onTravelObject.SetActive(false);
        doorAutoFinal.isLocked = true;
    }

    internal void InitMetroTravel()
    {
        state = 1;
        StageMotherSystem.ResumeCityGen(false);
        metroAmbientSound.SetMoving();
        Scanwall.SetSlowdown();
    }
}
