/*
 * Menu button that, when clicked, either hides its owning window and shows the next one, or calls
 * a named method on the next window. Hovering with the pointer selects it, so pointer and pad
 * navigation share one highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public string functionNameToCall = "";
    public GameObject nextWindow;
    BaseWindowUI window;

    public void OnClick(){
        SoundManager.PlayMenuSound(0);
        // An empty name means plain navigation. The owning window is hidden only after it has
        // called GeneralSetup on this button.
        if (functionNameToCall == ""){
            if (window){
                window.gameObject.SetActive(false);
            }
            nextWindow.SetActive(true);
        }else{
            // Unity's SendMessage calls the named method on every MonoBehaviour of nextWindow.
            nextWindow.SendMessage(this.functionNameToCall);
        }
    }

    internal void GeneralSetup(BaseWindowUI window)
    {
        this.window = window;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GetComponent<UnityEngine.UI.Selectable>()){
            GetComponent<UnityEngine.UI.Selectable>().Select();
            SoundManager.PlayMenuSound(2);
        }else{
            Debug.Log("NON SELECTABLE: " + name);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

}
