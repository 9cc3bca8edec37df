using UnityEngine;


/*adicionando classe para controlar os elements que vão desligar quando o personagem sair do mapa*/

public class StreetWeatherElement : MonoBehaviour {
    public GameObject obj;
    static float disToShow = 30;

    private void Update()
    {
        bool show = false;
        if (StageMotherSystem.CityMode) {
            float offsetZ = transform.position.z - StageMotherSystem.GetCurrentCenter().z;
            show = (offsetZ < disToShow && offsetZ > -disToShow);
        }
        obj.SetActive(show);
    }
}
