/*
 * Docflow types numbered by position from Unformalized = 1 to DiscrepancyInPrice = 19, and Draft
 * is pinned to 20. A new implicit member after DiscrepancyInPrice would also take 20.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowTypeOption
    {
        Unformalized = 1,
        Invoices,
        Act,
        Torg12,
        UPD,
        Act25,
        Torg26,
        UpdInvoice,
        Ukd,
        UkdInvoice,
        UPD2019,
        UPD2021,
        Counteragents,
        Contract,
        OrderRequest,
        ContractDiscrepancyProtocol,
        DiscrepancyInQuantity,
        NonConformingProducts,
        DiscrepancyInPrice,
        /// <summary>
        /// b2b Черновик 
        /// </summary>
        Draft = 20
    }
}
