/*
 * Lets pricing be tried by hand: GetCost chooses the building or action formula from isBuilding,
 * passes timeRemaining and baseTime, then shows the diamond cost in output.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSpeedUpCostTester : MonoBehaviour
{
	public float timeRemaining;

	public float baseTime;

	public int calculatedCost;

	public bool isBuilding;

	public Text output;

	private void Update()
	{
	}

	public void GetCost()
	{
		if (isBuilding)
		{
			calculatedCost = DiamondCostCalculator.GetCostForBuilding(timeRemaining, baseTime);
		}
		else
		{
			calculatedCost = DiamondCostCalculator.GetCostForAction(timeRemaining, baseTime);
		}
		output.text = calculatedCost.ToString();
	}
}
