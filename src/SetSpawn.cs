/*
 * Moves the rover body onto the grid tile picked from two dropdowns, found by the name "Tile
 * <number> <letter>" from the dropdown indices, if that tile is free. SpawnCheck stores its result
 * in the shared check field, which SpawnRover and ButtonSpawn read afterwards, so it must run
 * first.
 */
using UnityEngine;
using TMPro;

public class SetSpawn : MonoBehaviour
{
    [HideInInspector]
    public bool check = true;
    public GameObject Body;

    public TMP_Dropdown alphDropDown;
    public TMP_Dropdown numDropDown;

    public TMP_Text consoleText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonSpawn()
    {
        SpawnRover();

        if(!check)
        {
            consoleText.text += "<color=#ff0000ff>[ERROR] Something in the way</color>\n";
        }
    }

    public void SpawnRover()
    {
        int letterIndex = alphDropDown.value;
        int numberIndex = numDropDown.value;
        Vector3 tilePosition = this.gameObject.transform.Find("Tile " + numberIndex + " " + letterIndex).position;

        SpawnCheck(tilePosition);

        tilePosition.y = 2.2f;

        if(check) { Body.transform.position = tilePosition; }
    }

    public void SpawnCheck(Vector3 position)
    {
        position.y = 4;

        // Fails if anything overlaps a 3.7-unit cube centered at height 4, or if no ground lies
        // within 3 units below that point.
        if(Physics.CheckBox(position, new Vector3(3.7f, 3.7f, 3.7f) / 2) || !Physics.Raycast(position, Vector3.down, out RaycastHit hit, 3))
        {
            check = false;
            return;
        }

        check = true;

    }
}
