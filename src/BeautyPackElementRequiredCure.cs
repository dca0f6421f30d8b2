using Hospital;

/// <summary>
/// One item a treatment of a beauty pack needs: which cosmetic or enhancement and how many.
/// An enhancement the player already put on the enhancement shelf is marked
/// IsEnhancementAddToShelf: its stock was spent then and is given back if the client leaves
/// unserved.
/// </summary>
public class BeautyPackElementRequiredCure
{
    public BeautyPackElementRequiredCure(MedicineDatabaseEntry med, int amount)
    {
        Med = med;
        Amount = amount;
    }

    public MedicineDatabaseEntry Med { get; private set; }

    public int Amount { get; private set; }

    public bool IsEnhancementAddToShelf { get; set; }
}
