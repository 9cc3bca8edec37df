using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for a mini episode selector. 
/// </summary>
public class CityPortal : MonoBehaviour
{

    public static CityPortal instance;
    public GameObject PortalView;
    Color colorSelected;
    Color colorUnselected;
    public int selectedEpisode=0;
    public GameObject[] episodes;
    public GameObject[] buttons;

    bool setPlayerOnHubMode;

    public CheckpointSelector checkpointSelector;
    public Transform returnPosRef;
    void Awake()
    {
        instance = this;

        colorSelected = buttons[0].GetComponent<Image>().color;
        colorUnselected = buttons[1].GetComponent<Image>().color;
    }

    public void SelectEpisode(string param)
    {
        int episode = int.Parse(param);
        selectedEpisode = episode;

        for (int i = 0; i < buttons.Length; i++)
        {
            Color c = colorUnselected;
            if (i == episode)
            {
                c = colorSelected;
            }
            else
            {
                if (i > 0&&episode>0)
                {
                    c = colorSelected;
                }
            }
            buttons[i].GetComponent<Image>().color = c;
        }
    }

    //does stuff
    private void OnEnable()
    {
        setPlayerOnHubMode = true;
        int resumeKey = CurrentSaveData.GetInt("RESUMEKEY",0);
        buttons[1].gameObject.SetActive(resumeKey > 0);
        SelectEpisode(resumeKey.ToString());
        
        
    }

    //will not draw until the mainplayer has asked for enabling his avatar.
    void Update()
    {
        if (setPlayerOnHubMode&&ActorPlayerStub.mainPlayer)
        {
            ActorPlayerStub.SetCityReady(false);
            setPlayerOnHubMode = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == MainPlayer.instance.gameObject&&ActorPlayerStub.playerIsAvailable)
        {
            //you can only enter with the player.
        }
        else
        {
            return;
        }
        if (StageMotherSystem.instance==null)
        {
            ScreenBlinker.Blink(1);//add a cute screen blinker.
            //create city environment.
            
            GameObject stageObj = Instantiate(episodes[selectedEpisode], new Vector3(0,0,0), Quaternion.identity);
            StageMotherSystem.instance = stageObj.GetComponent<StageMotherSystem>();
            ActorPlayerStub.SetCityReady(true);
            StageMotherSystem.instance.gameObject.SetActive(true);
            StageMotherSystem.TeleportThis(other.gameObject);


            //resume Key: 0001 00110
            //the level is 100 1 10
            //so the next level is 100 1 0.
            StartCoroutine(ShutMeDown());
            ResetResumeKey();


            //if you enter you can not come back.

        }
    }

    public static void ResetResumeKey()
    {
        CurrentSaveData.AddInt("RESUMEKEY", 0);
    }

    public IEnumerator ShutMeDown()
    {
        yield return 0;
        transform.parent.gameObject.SetActive(false);
        //damn, i'm a pain huh.
    }

    internal static void TeleportThis(GameObject gameObject)
    {
        if(StageMotherSystem.CityMode)
        instance.transform.parent.gameObject.SetActive(true);
        Vector3 returnPos = instance.returnPosRef.position;
        gameObject.transform.parent = instance.transform.parent;
        gameObject.transform.position = returnPos;
        gameObject.transform.LookAt(gameObject.transform.position + instance.transform.forward * -1 * 16);

        instance.StartCoroutine(instance.CloseCityNextFrame());
    }

    public IEnumerator CloseCityNextFrame()
    {
        yield return null;
        if (StageMotherSystem.CityMode)
        {
            
            StageMotherSystem.CloseCity();
            yield return null;
            Resources.UnloadUnusedAssets();
            yield return null;
            System.GC.Collect();
            //doh.
        }
    }

    bool PortalIsAvailable()
    {
        if (StageMotherSystem.instance!=null && StageMotherSystem.instance.startCamera)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// the goal of this function is to know if you're finishing or not an episode.
    /// That is detected by storyflags or if you overcome a certain number scene of the episode.
    /// </summary>
    /// <param name="nextEpisode"></param>
    internal void SaveNextEpisodeIndex(GameObject nextEpisode)
    {
        StageMotherSystem stage = nextEpisode.GetComponent<StageMotherSystem>();
        if (stage)
        {
            //breaks the guardia soft rule. :3
            CurrentSaveData.AddInt("RESUMEKEY", stage.episodeIndex);

            //then its up to the checkpointSelector (or other i hope its just it..) to return you to the start of the episode for some reason
            //you finish an episode.

            //if you dont finish it is up to the sceneloader do decide wether to return by itself, or by the city portal. as it might be a "hard exit level"
            //as tools level.
        }
    }
}
