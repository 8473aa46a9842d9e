/*
 * Interact opens the item hatch and the inventory on the HUD's keyboard interface and turns off
 * mouse look. Start must first have found that interface through the GlobalFunctions object.
 */
using UnityEngine;

[System.Serializable]
public class ItemHatchInteraction : MonoBehaviour
{
    private KeyboardInterface keyboardInterface;
    // Use this for initialization
    virtual public void Start()
    {
        keyboardInterface = (KeyboardInterface)((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))).hUD.GetComponent(typeof(KeyboardInterface));
    }

    virtual public void Interact()
    {
        keyboardInterface.ActivateItemHatch();
        keyboardInterface.ActivateInventory();
        keyboardInterface.DisableMouseLook();
    }

    virtual public void Main () {}
}
