/*
 * Holds paging, search, sorting and date-range parameters for a list request. Sort column and
 * order are free strings.
 */
namespace PriveRo.PlainObject.Models
{
  public class FiltersModel
  {
    public int Page { get; set; }
    public int Count { get; set; }
    public string Search { get; set; }
    public string SortingColumn { get; set; }
    public string SortingOrder { get; set; }
    public string GlobalId { get; set; }
    public System.DateTime? DateFrom { get; set; }
    public System.DateTime? DateTo { get; set; }

    /// <summary>
    /// Nothing here derives this from Page and Count; callers set it on its own.
    /// </summary>
    public int Offset { get; set; }
  }
}
