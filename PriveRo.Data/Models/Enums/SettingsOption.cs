/*
 * Automatic and manual approval settings for UPD, UKD and unformal documents, valued 1 to 6.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum SettingsOption
    {
        AutoApproveUpd = 1,
        AutoApproveUkd,
        AutoApproveUnformal,
        ManualApproveUpd,
        ManualApproveUkd,
        ManualApproveUnformal
    }
}
