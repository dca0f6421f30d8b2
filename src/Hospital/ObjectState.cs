namespace Hospital
{
    /// <summary>
    /// Names for object states as the placement popup compares them with RotatableObject.state.
    /// </summary>
    public static class ObjectState
    {
        /// <summary>
        /// A new object that is being placed and has not been bought yet.
        /// </summary>
        public const RotatableObject.State Fresh = RotatableObject.State.fresh;
    }
}
