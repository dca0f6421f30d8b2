/*
 * Room subtype whose GetPatient returns null for every boat type.
 */
namespace Hospital
{
  public class HospitalVIPRoom : HospitalRoom {
    public override IHospitalPatient GetPatient(BoatsController.BoatType boatType)
    {
      return null;
    }
  }
}
