/*
 * Shows one HUD row for each element the main player holds ammo of, as count over limit, with the
 * row of the ammo in use enlarged. Init waits until a main player exists, then keeps its ammo
 * dictionary. Each Update walks that dictionary, clones the hidden template row the first time an
 * element appears and refreshes existing rows afterwards. It destroys all rows when the dictionary
 * is empty.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActorAmmoHudShow : MonoBehaviour {

    Text text;
    ActorPlayerStub actorWalker;
    public GameObject ammoRef;
    bool initiated;

    Dictionary<Element, int> ammoList;
    ActorPlayerStub.AmmoRegistry[] ammoRegistry;
    public List<ElementIconMap> iconMap;
    public List<QuietoMenino> mSlots = new List<QuietoMenino>();
    void Awake()
    {
        Init();
    }

    void Init()
    {
        // Init is retried from Update every frame until ActorPlayerStub.mainPlayer is set.
        if (!actorWalker){
            actorWalker = ActorPlayerStub.mainPlayer;
            if (actorWalker == null){
                return;
            }
        }
        initiated = true;
        text = GetComponent<Text>();
        ammoList = actorWalker.GetAmmoList();
        ammoRegistry = actorWalker.ammoRegistry;
        
        // The template row is only cloned and is never shown itself.
        ammoRef.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        if (!initiated){
            Init();
        }else if (ammoList.Count > 0){
            foreach (KeyValuePair<Element, int> pair in ammoList){
                FillRow(pair.Key, pair.Value);
            }
        }else{
            if (mSlots.Count > 0){
                for (int i = 0; i < mSlots.Count; i++){
                    Destroy(mSlots[i].text.transform.parent.gameObject);
                }
                mSlots.Clear();
            }
        }
    }

    /// <summary>
    /// Returns true when the element already has a row and it was refreshed, and false after
    /// creating a new row.
    /// </summary>
    private bool FillRow(Element e, int v)
    {
        bool isSetup = false;
        for (int i = 0; i < mSlots.Count; i++){
            if (e == mSlots[i].element){
                isSetup = true;
                bool current = (mSlots[i].element == actorWalker.currentAmmoInUse);
                mSlots[i].Update(v.ToString() + "/" + actorWalker.GetAmmoLimit(mSlots[i].element).ToString(), current);
                return true;
            }
        }

        if (!isSetup){
            GameObject newObj = Instantiate(ammoRef);
            newObj.transform.SetParent(ammoRef.transform.parent, false);
            newObj.GetComponentInChildren<Image>().sprite = GetIcon(e);
            mSlots.Add(new QuietoMenino(e, newObj.GetComponentInChildren<TextMeshProUGUI>(), newObj.GetComponentInChildren<Image>(), v));

            //  FOUND A WAY TO MANUALLY ORGANIZE THE VERTICAL SYSTEM UI WITHOUT DISTURBING THE LAYOUTGROUP SYSTEM
            var scrapRect = newObj.GetComponent<RectTransform>();
            Vector2 pos = scrapRect.anchoredPosition;
            // Each new row moves up by 70% of its height for every earlier row. With height 50,
            // the third row moves up by 70.
            pos.y += scrapRect.sizeDelta.y * 0.7f * (mSlots.Count -1);
            scrapRect.anchoredPosition = pos;
            newObj.SetActive(true);
        }
        return false;
    }

    public Sprite GetIcon(Element e)
    {
        // Returns null when no entry matches, which leaves the row's Image without a sprite.
        foreach (ElementIconMap map in iconMap){
            if (map.element == e){
                return map.icon;
            }
        }
        return null;
    }
}

[System.Serializable]
public class ElementIconMap
{
    public Sprite icon;
    public Element element;

}

/// <summary>
/// One HUD row: its element, count text, icon, and the scale of the text's parent at creation.
/// </summary>
public class QuietoMenino
{
    float standardSize;
    public TextMeshProUGUI text;
    public Image image;
    public Element element;

    public QuietoMenino(Element e, TextMeshProUGUI t, Image i, int v)
    {
        text = t;
        image = i;
        element = e;
        text.text = v.ToString();
        // This starting scale is the full size that Update scales from.
        standardSize = text.transform.parent.localScale.x;
    }
    public void Update(string i, bool current)
    {
        text.text = i;
        // The row of the ammo in use is shown at full stored scale; other rows shrink to 30%.
        if (current){
            text.transform.parent.localScale = Vector3.one * standardSize * 1;
        }else{
            text.transform.parent.localScale = Vector3.one * standardSize * 0.3f;
        }
    }
}
