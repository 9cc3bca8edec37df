/*
 * A serializable user review: avatar, name, star rating and comment text.
 */
using System;
using UnityEngine;

[Serializable]
public class EShopRating
{
    public Sprite userPic;

    public string username = "username";

    public float rating = 5f;

    public string description = "comment";
}
