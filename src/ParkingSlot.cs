using UnityEngine;

/// <summary>
/// A parking bay: keeps the vehicleNo of the players vehicle standing in it, 0 when empty.
/// </summary>
public class ParkingSlot : MonoBehaviour
{
    public int currentVehicleNoStored;                              // Public int read by SaveProgress.

    void OnTriggerStay(Collider col)
    {
        VehicleScript vehicle = col.transform.root.GetComponent<VehicleScript>();
        if (vehicle && vehicle.playersVehicle)
        {
            currentVehicleNoStored = vehicle.vehicleNo;             // Store the vehicle in the bay.
        }
    }

    void OnTriggerExit(Collider col)
    {
        VehicleScript vehicle = col.transform.root.GetComponent<VehicleScript>();
        if (vehicle && vehicle.playersVehicle)
        {
            currentVehicleNoStored = 0;                             // The bay is empty again.
        }
    }
}
