/*
 * Asset holding serialized references to the medicine, drawer and level-up gift databases, plus a
 * StringBuilder field.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Hospital;

public class DatabaseKeeper : ScriptableObject
{
    [SerializeField] MedicineDatabase medicineDatabase = null;
    [SerializeField] DrawerDatabase drawerDatabase = null;
    [SerializeField] LevelUpGifts levelUpGifts = null;

    StringBuilder sb;
}
