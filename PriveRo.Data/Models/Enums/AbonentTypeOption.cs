namespace PriveRo.Data.Models.Enums
{
    /// <summary>
    /// 7.10.20 или 7.14.2 из "IntegrationSpecification_ED233_2.14.doc"
    /// </summary>
    public enum AbonentTypeOption
    {
        /// <summary>
        /// Numbering starts at one, so Operator is two and Partner is three.
        /// </summary>
        Abonent = 1,
        Operator,
        Partner
    }
}
