using Hospital;
using MyBeautyFactory;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a relax hut whose bed waits for its next client: the time left until the
/// client comes, counted down each frame from the bed system, and a button that brings the
/// client now for diamonds (the price drops with the time left). The popup closes when the
/// wait is over.
/// </summary>
public class WaitingForClientPopupInitializer : UIInitializer
{
    [SerializeField] private TextMeshProUGUI timeLeftText = null;
    [SerializeField] private TextMeshProUGUI speedUpCostText = null;
    [SerializeField] private Button speedUpButton = null;
    [SerializeField] private Button closeButton = null;

    private HospitalRoom room;
    private int bedId = -1;
    private int shownTimeLeft = -1;

    public void InitializeUI(HospitalRoom room, int bedId, int timeLeft)
    {
        this.room = room;
        this.bedId = bedId;
        shownTimeLeft = -1;
        Refresh(timeLeft);

        speedUpButton.onClick.RemoveAllListeners();
        speedUpButton.onClick.AddListener(SpeedUp);
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(Exit);
    }

    public override void Exit()
    {
        room = null;
        bedId = -1;
        base.Exit();
    }

    private void Update()
    {
        if (room == null || bedId < 0)
        {
            return;
        }
        HospitalBed bed = GetBed();
        if (bed == null || bed.BedState != HospitalBed.BedStatus.WaitForPatientSpawn)
        {
            Exit();
            return;
        }
        Refresh((int)bed.bedTimeLeftTillNextSpawn);
    }

    /// <summary>
    /// Diamonds end the wait: the bed calls its client at once. Without enough diamonds the
    /// diamond shop opens.
    /// </summary>
    private void SpeedUp()
    {
        HospitalBed bed = GetBed();
        if (bed == null)
        {
            Exit();
            return;
        }
        int cost = GetCost(bed);
        if (GameState.Get().DiamondAmount < cost)
        {
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            IAPShopUI iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            iapShop.Open(IAPShopSection.sectionDiamonds, () => { }, true);
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            return;
        }
        if (cost > 0)
        {
            GameState.Get().RemoveDiamonds(cost, EconomySource.SpeedUpBed);
        }
        HospitalAreasMapController.Map.hospitalBedSystem.SpeedBedWaitingForID(bedId, true);
        Exit();
    }

    private void Refresh(int timeLeft)
    {
        timeLeft = Mathf.Max(0, timeLeft);
        if (timeLeft == shownTimeLeft)
        {
            return;
        }
        shownTimeLeft = timeLeft;
        timeLeftText.text = TimeHelper.GetFormattedTime(timeLeft);
        HospitalBed bed = GetBed();
        speedUpCostText.text = (bed != null ? GetCost(bed) : 0).ToString();
    }

    private HospitalBed GetBed()
    {
        return HospitalAreasMapController.Map.hospitalBedSystem.GetBedSForID(bedId);
    }

    private static int GetCost(HospitalBed bed)
    {
        return DiamondCostCalculator.GetCostForBuilding(bed.bedTimeLeftTillNextSpawn, bed.bedTimeTillNextSpawn);
    }
}
