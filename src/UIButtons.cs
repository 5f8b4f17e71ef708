/*
 * Runs a row of toggleable panels, one per button. A panel is shown at scale (1, 1, 1) and hidden
 * at (0, 1, 1), and an open panel's button keeps its pressed colour as its normal colour. After
 * every click the first six panels are laid out again left to right. Panel 4 opens and closes
 * without affecting the others, and Escape closes every panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;

public class UIButtons : MonoBehaviour
{
   public GameObject[] UIPanels;
   public Button[] Buttons;
   private UnityEngine.UI.ColorBlock[] defaultColorBlocks;

   
   RectTransform[] rectPanels = new RectTransform[8];
   Vector3[] corners = new Vector3[4];
   

    // Start is called before the first frame update
    void Start()
    {

        defaultColorBlocks = new UnityEngine.UI.ColorBlock[Buttons.Length];
        for(int i = 0; i < Buttons.Length; i++)
        {
            defaultColorBlocks[i] = Buttons[i].colors;
        }

        for(int i = 0; i < Buttons.Length; i++)
        {
            // A fresh copy for each pass; capturing i itself would give every listener the value
            // left after the loop, Buttons.Length.
            int index = i; //for closure

            Buttons[i].onClick.AddListener(() => // Anon function
                  {
                    UIButtonRun(index, Buttons[index]);
                  });
        }

       
    }

    // Update is called once per frame
    void Update()
    {  
        ResetUIPanelsOnEsc();
    }

    private void UIButtonRun(int index, Button button)
    {
        // Opening any panel except 4 first closes every other panel except 4 and restores their
        // default colours, so at most one of them is open besides panel 4.
        if(UIPanels[index].transform.localScale == new Vector3(0f, 1f, 1f) && index != 4)
        {
            for(int i = 0; i < UIPanels.Length; i++)
            {
                if(i != 4)
                {
                    UIPanels[i].transform.localScale = new Vector3(0f, 1f, 1f);
                    Buttons[i].colors = defaultColorBlocks[i];
                }
            }
            UIPanels[index].transform.localScale = new Vector3(1f, 1f, 1f);
            UnityEngine.UI.ColorBlock colorBlock = button.colors; // Save last chosen button
            colorBlock.normalColor = colorBlock.pressedColor;
            button.colors = colorBlock;
        }
        else if(UIPanels[index].transform.localScale == new Vector3(0f, 1f, 1f) && index ==4)
        {
            UIPanels[index].transform.localScale = new Vector3(1f, 1f, 1f);
            UnityEngine.UI.ColorBlock colorBlock = button.colors; // Save last chosen button
            colorBlock.normalColor = colorBlock.pressedColor;
            button.colors = colorBlock;
        }
        else
        {
            UIPanels[index].transform.localScale = new Vector3(0f, 1f, 1f);
            button.colors = defaultColorBlocks[index];
            // Clearing the selection keeps the closed panel's button from staying drawn as
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
        }
        for(int i = 0; i < 6; i++)
        {
            rectPanels[i] = UIPanels[i].GetComponent<RectTransform>();
        }
        UIPanels[index].SetActive(true);
        for(int i = 0; i < 5; i++)
        {
        // Move each panel next to the previous one
        rectPanels[i].GetWorldCorners(corners);
        // corners[2] is the top-right corner, so each panel's pivot moves to the right edge of the
        // one before. A hidden panel has zero width, so the next panel sits at the hidden one's
        // own x.
        rectPanels[i+1].transform.position = new Vector3(corners[2].x, rectPanels[i+1].position.y,
         rectPanels[i+1].position.z);
        }
    }
    public void HelpButton()
    {
        Application.OpenURL(System.IO.Path.Combine(Application.streamingAssetsPath, "ManualDP.pdf"));
    }
    
    private void ResetUIPanelsOnEsc()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            for(int i = 0; i < UIPanels.Length; i++)
            {
                UIPanels[i].transform.localScale = new Vector3(0f, 1f, 1f);
                Buttons[i].colors = defaultColorBlocks[i];
            }
        }
    }
}
