using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class VersionText : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        if (GetComponent<TextMeshProUGUI>() != null) {
            GetComponent<TextMeshProUGUI>().text = Application.version;
        } else if(GetComponent<Text>() != null){
            GetComponent<Text>().text = Application.version;
        }
        Debug.Log("Game Version: " + Application.version);
    }

    // Update is called once per frame
    void Update() {

    }
}
