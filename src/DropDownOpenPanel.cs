/*
 * Shows only the entry of panels whose index equals the current value of this object's
 * TMP_Dropdown, after hiding all others.
 */
using UnityEngine;
using TMPro;

public class DropDownOpenPanel : MonoBehaviour
{
    public GameObject[] panels;

    void Start()
    {
        
    }

    void Update()
    {

    }

    // funkcie
    public void OnDropChange()
    {
        var dd = GetComponent<TMP_Dropdown>();

        foreach(GameObject go in panels)
        {
            go.SetActive(false);
        }

        panels[dd.value].SetActive(true);
    }
}
