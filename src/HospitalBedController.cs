/*
 * Scene component that exposes one HospitalBed record in the Unity inspector.
 */
using UnityEngine;

public class HospitalBedController : MonoBehaviour
{
    public HospitalBed bed;
}
