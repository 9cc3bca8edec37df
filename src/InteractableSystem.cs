/*
 * Moves a dedicated camera between the player's view and a fixed interaction viewpoint.
 * EnterToInteract hands control from the player to this camera and calls InitInteraction(true).
 * Update eases the camera in. ExitInteraction starts a half-second return before control goes
 * back. state runs ST_OFF, ST_IN, ST_EXITING and back to ST_OFF.
 */
using UnityEngine;

public class InteractableSystem : MonoBehaviour {

    public Camera camera;
    /// <summary>
    /// Holds ST_OFF, ST_IN or ST_EXITING, and EnterToInteract accepts a new entry only from ST_OFF.
    /// </summary>
    int state;
    int ST_OFF = 0;
    int ST_IN = 5;
    int ST_EXITING = 6;
    float lerpSpeed = 5;

    private ActorPlayerStub player;
    Vector3 oldPos;
    Quaternion oldRot;
    bool camPosSaved = false;
    Vector3 originalCamPos;
    Quaternion originalCamRot;

    float intervalo = 0;

    public InteractableComponent interactableComponent;
    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
    }

    public void EnterToInteract()
    {
        player = ActorPlayerStub.GetMainPlayer();
        if (state != ST_OFF)
        {
            return;
        }
        // The camera pose from the first entry is kept as the interaction viewpoint for every
        // later entry.
        if (!camPosSaved)
        {
            originalCamPos = camera.transform.position;
            originalCamRot = camera.transform.rotation;

            camPosSaved = true;
        }
        camera.transform.position = player.GetCamera().transform.position;
        camera.transform.rotation = player.GetCamera().transform.rotation;
        camera.gameObject.SetActive(true);
        // Saved so the exit can ease back to the player's camera pose.
        oldPos = camera.transform.position;
        oldRot = camera.transform.rotation;

        player.LockControl(true);
        player.gameObject.SetActive(false);
        state = ST_IN;
        interactableComponent.InitInteraction(true);
    }
    public void ExitInteraction()
    {
        intervalo = 0.5f;
        state = ST_EXITING;
        player.gameObject.SetActive(true);

        interactableComponent.InitInteraction(false);
    }
    // Update is called once per frame
    void Update () {
		if (state == ST_IN)
        {
            // Lerp with t = deltaTime * 5 closes a share of the remaining gap each frame, about 8%
            // at 60 fps. The camera approaches the target but reaches it exactly only if a frame
            // is long enough for t to reach 1.
            camera.transform.position =
                Vector3.Lerp(camera.transform.position, originalCamPos, Time.deltaTime * lerpSpeed);
            camera.transform.rotation =
                Quaternion.Lerp(camera.transform.rotation, originalCamRot, Time.deltaTime * lerpSpeed);
            UpdateInteraction();
        }
        else if (state == ST_EXITING)
        {
            camera.transform.position =
                Vector3.Lerp(camera.transform.position, oldPos, Time.deltaTime * lerpSpeed * 1.5f);
            camera.transform.rotation =
                Quaternion.Lerp(camera.transform.rotation, oldRot, Time.deltaTime * lerpSpeed * 1.5f);
            // The player object is already active again, but control stays locked until 0.5 s of
            // scaled time has passed.
            intervalo -= Time.deltaTime;
            if (intervalo < 0)
            {
                state = ST_OFF;
                camera.gameObject.SetActive(false);
                player.LockControl(false);
            }
        }
    }

    private void UpdateInteraction()
    {

    }
}
