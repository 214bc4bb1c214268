namespace GarneTec.Services.DTOs
{
    /// <summary>
    /// The phone type.
    /// </summary>
    public enum PhoneType
    {
        /// <summary>
        /// Numeric values are fixed explicitly so stored or serialized numbers keep their meaning
        /// if members are reordered.
        /// </summary>
        home = 0,

        work = 1,

        mobile = 2
    }
}
