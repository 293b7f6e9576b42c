/*
 * Declares asynchronous lookup of certificates by one GUID or by a list of GUIDs, and synchronous
 * removal of one certificate or of an array of them.
 */
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface ICertificateRepository
    {
        Task<List<Certificate>> GetCertificates(List<Guid> guids);

        Task<Certificate> GetCertificate(Guid certificateGuid);

        void Remove(Certificate certificate);

        void Remove(Certificate[] certificates);
    }
}
