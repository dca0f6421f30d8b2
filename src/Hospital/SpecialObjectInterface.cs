namespace Hospital
{
    /// <summary>
    /// A map object that is not placed by the player (sign, mailbox, ad guy...): it answers a tap
    /// and can be taken off the map.
    /// </summary>
    public interface SpecialObject
    {
        void OnClick();

        void IsoDestroy();
    }
}
