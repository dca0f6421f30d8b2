
/// <summary>
/// Holds an amount with a resource type and, optionally, the medicine it refers to.
/// </summary>
public class NeededResource{

	public int amount;
	public ResourceType resourceType;
    public MedicineRef medicine;

	public NeededResource(int amount, ResourceType resourceType, MedicineRef medicine = null)
	{
		this.amount = amount;
		this.resourceType = resourceType;
        this.medicine = medicine;
	}

    public NeededResource()
    {
        
    }
}
