/*
 * Shop room data with a VIP flag and a boat type.
 */
using Hospital;
using UnityEngine;

public class HospitalRoomInfo : ShopRoomInfo
{
    public bool IsVIPRoom;

    public BoatsController.BoatType boatType;
}
