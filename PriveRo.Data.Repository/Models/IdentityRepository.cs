/*
 * Works with abonent identity data. It fills in a missing region code on an abonent's legal
 * address, and finds or creates job posts by name. UpdateLegalAddress saves the context itself,
 * but only when it has filled in the region code. GetOrCreatePost leaves a new post unsaved for
 * the caller to save.
 */
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class IdentityRepository : BaseRepository, Interfaces.IIdentityRepository
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public IdentityRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Получение юр. адреса абонента
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента</param>
        public async Task<Address> UpdateLegalAddress(Guid abonentGuid)
        {
            // Include loads the address together with the abonent. SingleAsync throws if the
            // abonent is not found.
            var abonent = await _db.Abonents
                                    .Include(a => a.LegalAddress)
                                    .SingleAsync(a => a.AbonentGuid == abonentGuid);

            if (abonent.LegalAddress == null)
            {
                // An abonent with no legal address gets a new empty one, so the region code can be
                // set on it.
                abonent.LegalAddress = new Address();
            }
            if (abonent.LegalAddress.RegionCode.IsEmpty())
            {
                // The region code is the first two characters of the KPP, or of the INN when the
                // KPP is empty, e.g. KPP "123456789" gives "12". Substring throws if the chosen
                // value is shorter than two characters.
                abonent.LegalAddress.RegionCode = !abonent.Kpp.IsEmpty() ? abonent.Kpp.Substring(0, 2) : abonent.Inn.Substring(0, 2);
                await _db.SaveChangesAsync();
            }
            return abonent.LegalAddress;
        }

        /// <summary>
        /// Получение должности
        /// </summary>
        /// <param name="postName">Название должности</param>
        public async Task<Post> GetOrCreatePost(string postName)
        {
            // Matches the post name exactly.
            var post = await _db.Posts.FirstOrDefaultAsync(p => p.Name == postName);
            if (post == null)
            {
                post = new Post(postName);
                // The new post is only added to the context; it reaches the database when the
                // caller saves.
                await _db.Posts.AddAsync(post);
            }

            return post;
        }
    }
}
