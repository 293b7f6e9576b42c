using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PriveRo.Data;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository;
using PriveRo.Data.Repository.Interfaces;

namespace PriveRo.Examples
{
    /// <summary>
    /// Пример «data &lt;строка подключения&gt;»: схема, представления и справочники в новой базе PostgreSQL,
    /// затем вызовы репозиториев из контейнера AddDataRepository
    /// </summary>
    public static class DataExample
    {
        public static async Task<int> RunAsync(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PriveRo.Examples data <connection string>");
                return 1;
            }

            var services = new ServiceCollection();
            services.AddDbContext<PriveRoContext>(o => o.UseNpgsql(args[1]));
            services.AddScoped(_ => new UserContext());
            services.AddScoped(_ => new SessionContext());
            services.AddLogging();
            services.AddDataRepository();

            using var provider = services.BuildServiceProvider();
            using var scope = provider.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<PriveRoContext>();
            if (context.Database.EnsureCreated())
            {
                context.Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Views.sql")));
            }
            new DataInitializer(context).Initialize(Path.Combine(AppContext.BaseDirectory, "Handbooks"));

            var region = await scope.ServiceProvider.GetRequiredService<IHandbookRepository>().GetRegion("77");
            Console.WriteLine($"Регион 77: {region.Name}");

            var taxAuthorityGuid = context.TaxAuthorities.OrderBy(t => t.Code).First().TaxAuthorityGuid;
            var taxAuthority = await scope.ServiceProvider.GetRequiredService<ITaxAuthorityRepository>().Get(taxAuthorityGuid);
            Console.WriteLine($"Налоговый орган {taxAuthority.Code}: {taxAuthority.ShortName}");

            var abonents = scope.ServiceProvider.GetRequiredService<IAbonentRepository>();
            string inn = Random.Shared.NextInt64(1000000000, 9999999999).ToString();
            if (await abonents.GetByInnAndKpp(inn, "770101001") == null)
            {
                context.Abonents.Add(new Abonent("ООО \"Пример\"", "Пример", inn, "770101001", "1027700000000", null, null, null));
                await context.SaveChangesAsync();
            }
            var abonent = await abonents.GetByInnAndKpp(inn, "770101001");
            Console.WriteLine($"Абонент по ИНН {inn}: {abonent.ShortName} ({abonent.EntityTypeId})");
            return 0;
        }
    }
}
