/*
 * Collapses or expands a panel vertically and restacks the parents so each starts at the bottom
 * edge of the panel above; it also flips an icon between 0 and 270 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UIPanelsMovement : MonoBehaviour
{
    public RectTransform[] Parents;
    public RectTransform[] Panels;
    Vector3[] corners = new Vector3[4];
 
    
   public void RunButton(GameObject panel)
   {
    if(panel.transform.localScale == new Vector3(1f, 0f, 1f)) panel.transform.localScale = new Vector3(1f, 1f, 1f); // Run or Stop block
    else panel.transform.localScale = new Vector3(1f, 0f, 1f);

    for(int i = 0; i < Parents.Length - 1; i++)
    {
        Panels[i].GetWorldCorners(corners);
        // corners[0] is the bottom-left corner, so a collapsed panel of zero height pulls the next
        // parent up to its own y.
        Parents[i+1].transform.position = new Vector3(Parents[i+1].position.x, corners[0].y, Parents[i+1].position.z); // Calculating new y coordinates for panel using first panel
    }
    }

    public void RotateIcon(RectTransform icon)
    {
        if(icon.rotation.eulerAngles.z == 270) icon.rotation = Quaternion.Euler(0,0,0); // Rotate icon on press
        else icon.rotation = Quaternion.Euler(0,0,270);
    }
}
