/*
 * Turns the pages of a held magazine. Trigger 0 opens the next page and trigger 1 closes the
 * previous one, at most once per half second. Every turn restacks the pages by their distance from
 * the open spread.
 */
using UnityEngine;

public class PK_Magazine : PickupBase{
    private bool trigger1IsOn;
    private bool trigger2IsOn;
    private float pageTurnDelay;

    public Animator[] animatorPages;
    private int currentPage;
    public override void GetCommandFire(int trigger, bool pressed) {
        if (trigger == 0) {
            trigger1IsOn = pressed;
        }
        if (trigger == 1) {
            trigger2IsOn = pressed;
        }
    }

    public override void UpdateZL() {
        base.UpdateZL();
        pageTurnDelay -= Time.deltaTime;
        IsEquipped();
        if (owner && owner.isMainPlayer) {
            // pageTurnDelay counts down each update and is reset to 0.5 on a turn, which limits
            // the turn rate while a trigger stays pressed.
            if (pageTurnDelay < 0) {
                if (trigger1IsOn) {
                    pageTurnDelay = 0.5f;
                    GoToNextPage(true);
                    
                }
                else if (trigger2IsOn) {
                    pageTurnDelay = 0.5f;
                    GoToNextPage(false);
                    
                }
            }
        }
        trigger1IsOn = false;
        trigger2IsOn = false;
    }

    /// <summary>
    /// currentPage ranges from 0 to animatorPages.Length; opening past the end or closing before
    /// the first page does nothing.
    /// </summary>
    void GoToNextPage(bool v) {
        if (v) {
            if (currentPage < animatorPages.Length) {
                animatorPages[currentPage].SetTrigger("OpenPage");
                currentPage++;
            }
        }
        else {
            if(currentPage > 0) {
                currentPage--;
                animatorPages[currentPage].SetTrigger("ClosePage");
            }
        }
        // Pushes each page back along its down axis by 0.01 per page of distance from currentPage.
        // Example: four pages with currentPage 2 get offsets 0.02, 0.01, 0 and 0.01.
        for(int i = 0; i < animatorPages.Length; i++) {
            float dis = 0;
            if (i < currentPage) {
                dis = currentPage - i;
            }
            else if(i > currentPage) {
                dis = i - currentPage;
            }
            animatorPages[i].transform.localPosition = -animatorPages[i].transform.up * (dis * 0.01f);
        }
    }
}
