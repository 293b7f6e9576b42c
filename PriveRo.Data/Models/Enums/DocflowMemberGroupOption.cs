namespace PriveRo.Data.Models.Enums
{
    /// <summary>
    /// Группа участника электронного документооборота
    /// </summary>
    public enum DocflowMemberGroupOption
    {
        /// <summary>
        /// Numbering starts at one, so Hub1C, EdiServer and Navigator are two, three and four.
        /// </summary>
        AstralUser = 1,
        /// <summary>
        /// Программа "1C"
        /// </summary>
        Hub1C,
        EdiServer,
        /// <summary>
        /// Reflex Navigator
        /// </summary>
        Navigator
    }
}
