/*
 * Fills a single review popup from a rating record, or hides it and blanks every field when given
 * null.
 */
using UnityEngine;
using UnityEngine.UI;

public class EshopUserRatingPop : MonoBehaviour
{
    public Text username;
    public Image userPic;
    public Image[] ratingStars;
    public Text description;

    internal void GetData(EShopRating rat)
    {

        if (rat == null)
        {
            gameObject.SetActive(false);
            username.text = "";
            userPic.enabled = false;
            foreach(var star in ratingStars)
            {
                star.fillAmount = 0f;

            }
            description.text = "";

            return;
        }
        gameObject.SetActive(true);
        username.text = rat.username;
        userPic.enabled = true;
        userPic.sprite = rat.userPic;
        // Each star i shows the part of the rating between i and i+1: a rating of 3 fills stars 0
        // to 2 and empties the rest, while 3.4 would also fill star 3 to 0.4.
        for (int i = 0; i < ratingStars.Length; i++)
        {
            if (rat.rating < i)
            {
                ratingStars[i].fillAmount = 0f;
            }
            else
            if (rat.rating >= i + 1)
            {
                ratingStars[i].fillAmount = 1f;
            }
            else
            {
                ratingStars[i].fillAmount = rat.rating - i;
            }
        }
        description.text = rat.description;

    }
}
