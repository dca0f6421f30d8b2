/*
 * Serializable record of a medicine's id, type, count and producing shop room; GetMedicineRef
 * identifies the medicine by type and id only, leaving count and room out.
 */
using System;

[Serializable]
public class MedicineBadgeHintInfo
{
	public int count = 0;
	public int id = -1;
	public ShopRoomInfo producedIn;
	public MedicineType type = MedicineType.BaseElixir;

	public MedicineBadgeHintInfo (int id = -1, int count = 0, MedicineType type = MedicineType.BaseElixir, ShopRoomInfo producedIn = null)
	{
		this.id = id;
		this.count = count;
		this.type = type;
		this.producedIn = producedIn;
	}

	public MedicineRef GetMedicineRef ()
	{
		return new MedicineRef (type, id);
	}
}
