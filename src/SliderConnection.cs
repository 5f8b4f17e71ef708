using UnityEngine;
using UnityEngine.UI;

public class SliderConnection : MonoBehaviour
{
    public Slider slider;
    private int state; //state= 0 if nothing changed, state= 1 if slider values is equal to text value in input field 
    public InputField inputField;

    // Start is called before the first frame update
    public void Start()
    {
        inputField.text = slider.value.ToString();
        state = 0;
    }


    /// <summary>
    /// Writing the field triggers OnFieldChange. There it sees state 1, resets it to 0, and does
    /// not write back to the slider, which breaks the loop.
    /// </summary>
    public void OnSliderChange()
    {
        if(state == 0)
        {
            state = 1;
            inputField.text = slider.value.ToString();
            state = 0; // also when the text was the same and no field event came
        }
        else state = 0;
        
    }

    public void OnFieldChange()
    {
        if(state == 0) 
        {
            // Only integer text moves the slider. Any other text leaves both the slider and state
            // unchanged.
            if(int.TryParse(inputField.text, out int number))
            {
                state = 1;
                slider.value = number;
                state = 0; // also when the value was the same and no slider event came
            }
            
        }
         else state = 0;
    }
}
