/*
 * Restyles the toggle's first child Text with the on or off font and colour, to match the Toggle's
 * current isOn state.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleTextChange : MonoBehaviour {
    public Color colorOn;
    public Color colorOff;
    public Font fontOn;
    public Font fontOff;
    public void ChangeText() {
        Text toggleText = this.GetComponentInChildren<Text>();
        // The two checks cover both states, so exactly one style is applied.
        if(this.gameObject.GetComponent<Toggle>().isOn == true) {
            toggleText.font = fontOn;
            toggleText.color = colorOn;
        }
        if (this.gameObject.GetComponent<Toggle>().isOn == false) {
            toggleText.font = fontOff;
            toggleText.color = colorOff;
        }
    }
    
}
