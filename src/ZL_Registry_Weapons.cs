/*
 * Weapons page of the registry browser; an item counts as unlocked once the save key EQUIPPED_<id>
 * is above zero. It shows the unlocked count and builds one button per equipment entry, labelled
 * with the name or UNKNOWN. On selection it fills the title, description and an inert 3D preview
 * for unlocked items.
 */
using UnityEngine;
using UnityEngine.UI;
using zl;

public class ZL_Registry_Weapons : ZL_RegistryBrowser
{
    public override string GetButtonExtraText() {
        var allEquipment = HouseMasterSystem.GetEquipmentList();
        int unlocked = 0;
        foreach (var item in allEquipment) {
            if (CurrentSaveData.GetInt("EQUIPPED_" + item.GetID(), 0) > 0) unlocked++;
        }
        // For example, 3 unlocked out of 12 gives "3/12".
        return unlocked + "/" + allEquipment.Length;
    }

    public override void FillButton(GameObject g, Actor actor) {
        string cId = actor.GetID();
        int timesEquipped = CurrentSaveData.GetInt("EQUIPPED_" + cId);
        if (timesEquipped > 0) {
            g.GetComponentInChildren<Text>().text = StringMap.getText(cId);
        }
        else {
            g.GetComponentInChildren<Text>().text = "UNKNOWN";
        }
    }

    internal override void FillButtons() {
        CleanSpawner();
        var allEquipment = HouseMasterSystem.GetEquipmentList();
        for (int i = 0; i < allEquipment.Length; i++) {
            // Each clone of the template sits below the previous one by its height times its
            // vertical scale: height 80 at scale 1 puts button 2 at -160 from the template.
            var newButton = Instantiate(messageThumbRef.gameObject, messageThumbRef.transform.position, messageThumbRef.rotation, messageThumbRef.transform.parent);
            RectTransform rect = newButton.GetComponent<RectTransform>();
            var ap = rect.anchoredPosition;
            ap.y += rect.sizeDelta.y * -i * rect.localScale.y;
            rect.anchoredPosition = ap;
            FillButton(newButton, allEquipment[i].GetComponent<Actor>());
            newButton.SetActive(true);
            currentButtons.Add(newButton);
        }
        FixContentRectSize(allEquipment.Length);
    }

    public override void ShowSelectedButtonData(GameObject button) {
        CleanSpawner();
        int index = -1;
        for (int i = 0; i < currentButtons.Count; i++) {
            if (button == currentButtons[i]) {
                index = i - 1;
            }
        }
        FixRectScroll(button);
        // When no list button matches, index stays negative and only the scroll is adjusted.
        if (index < 0) return;
        var allEquipment = HouseMasterSystem.GetEquipmentList();
        string cId = allEquipment[index].GetID();
        int timesEquipped = CurrentSaveData.GetInt("EQUIPPED_" + cId);
        if (timesEquipped > 0) {
            dataTitle.text = StringMap.getText(cId);
            dataDescription.text = StringMap.getText(cId + "_DESCRIPTION");
            dataThumb.enabled = false;
            GameObject preview = Instantiate(allEquipment[index].gameObject, objSpawner.transform);
            preview.transform.localPosition = Vector3.zero;
            // The preview is inert: its Actor is disabled and its Rigidbody kinematic, so it stays
            // at the spawner origin without running behaviour or falling.
            preview.GetComponent<Actor>().enabled = false;
            preview.GetComponent<Rigidbody>().isKinematic = true;
            preview.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else {
            ShowEmptyData();
        }
    }
}
