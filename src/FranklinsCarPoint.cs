/*
 * Opens a panel while a vehicle other than a Hotrod clone stays in this trigger. It enables the
 * diffuse button for booby-trapped vehicles. Leaving the trigger or calling ClosePanel clears the
 * vehicle, hides the button and collapses the panel to zero height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FranklinsCarPoint : MonoBehaviour
{
    public RectTransform franklinPanel;
    public GameObject diffuseButton;
    public GameObject currentVehicle;

    void OnTriggerStay(Collider col)
    {
        if(col.tag == "Vehicle" && col.transform.root.name != "Hotrod(Clone)")
        {
            currentVehicle = col.transform.root.gameObject;
            RectTransform panel = franklinPanel.GetComponent<RectTransform>();
            Vector2 pSizeDelta = panel.sizeDelta;
            // The check comes before the add, so from 0 the height steps 20 up to 240 and then
            // ends at 260.
            if (pSizeDelta.y < 250)
            {
                pSizeDelta.y += 20;
                panel.sizeDelta = pSizeDelta;
            }
            // The button is only shown here, never hidden, so it stays until exit or ClosePanel.
            if (currentVehicle.GetComponent<VehicleScript>().boobyTrapped)
            {
                diffuseButton.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        // Unlike OnTriggerStay, this does not exclude the Hotrod clone, so its exit also collapses
        // the panel.
        if(col.tag == "Vehicle")
        {
            currentVehicle = null;
            diffuseButton.SetActive(false);
            RectTransform panel = franklinPanel.GetComponent<RectTransform>();
            Vector2 pSizeDelta = panel.sizeDelta;
            pSizeDelta.y = 0;
            panel.sizeDelta = pSizeDelta;
        }
    }

    public void ClosePanel()
    {
        // If the vehicle is still inside, the next OnTriggerStay reopens the panel.
        currentVehicle = null;
        diffuseButton.SetActive(false);
        RectTransform panel = franklinPanel.GetComponent<RectTransform>();
        Vector2 pSizeDelta = panel.sizeDelta;
        pSizeDelta.y = 0;
        panel.sizeDelta = pSizeDelta;
    }

}
