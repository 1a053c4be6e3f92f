/*
 * A component whose Start and Update callbacks both have empty bodies.
 */
using UnityEngine;

public class PetsHospitalSwimmingPool : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
