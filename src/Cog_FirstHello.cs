using UnityEngine;

/// <summary>
/// the cog which lets the player know about the very first scene, after the big meteor drop.
/// </summary>
public class Cog_FirstHello : CogBase
{
    public ChatData loreForFirstAccess;
    public ChatData loreForNoHentaiTripOnCity;
    public ChatData loreForHentaiTripOnCity;

    public override bool IsMessageNewToFlag()
    {
        //if you're not there, or you already accessed it.. die!
        if (CurrentSaveData.GetInt(Tagmap.NUM_CITY_ENTERED,0)==0)
        {
            if (HouseMasterSystem.ChatIsAddedAlready(loreForFirstAccess))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (CurrentSaveData.GetInt(DetectionArea.keyValuesForDetection.visitedHentai.ToString(),0)>0)
            {
                //if i already opened my mind to hentai i need to post OTHER LORE in the cognition.
                if (HouseMasterSystem.ChatIsAddedAlready(loreForHentaiTripOnCity))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                //no hentai? you have a THIRD LORE msg LOL.
                if (HouseMasterSystem.ChatIsAddedAlready(loreForNoHentaiTripOnCity))
                {
                    return base.IsMessageNewToFlag();
                }
                else
                {
                    return true;
                }
            }
        }
    }

    public override void CogEventAccessComputer()
    {
        base.CogEventAccessComputer();

        if (CurrentSaveData.GetInt(Tagmap.NUM_CITY_ENTERED, 0)==0)
        {
            HouseMasterSystem.AddChatToMessager(loreForFirstAccess);
        }
        else
        {
            if (CurrentSaveData.GetInt(DetectionArea.keyValuesForDetection.visitedHentai.ToString(), 0)>0)
            {
                HouseMasterSystem.AddChatToMessager(loreForHentaiTripOnCity);
            }
            else
            {
                HouseMasterSystem.AddChatToMessager(loreForNoHentaiTripOnCity);
            }
        }
    }
}
