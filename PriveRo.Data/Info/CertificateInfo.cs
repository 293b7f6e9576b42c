/*
 * Summarises a certificate entity for display by copying its guid, Skid, validity period and
 * IsCloudy flag.
 */
using PriveRo.Data.Models.Identity;
using System;

namespace PriveRo.Data.Info
{
    public class CertificateInfo
    {
        public Guid CertificateGuid { get; set; }
        public string Skid { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsCloudy { get; set; }

        public CertificateInfo() { }

        /// <summary>
        /// The certificate must not be null; the member models check for null before calling.
        /// </summary>
        public CertificateInfo(Certificate certificate)
        {
            CertificateGuid = certificate.CertificateGuid;
            Skid = certificate.Skid;
            StartDate = certificate.StartDate;
            EndDate = certificate.EndDate;
            IsCloudy = certificate.IsCloudy;
        }
    }
}
