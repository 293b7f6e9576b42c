using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PriveRo.Data;
using PriveRo.Data.Repository;
using PriveRo.Tests.Data;
using Xunit;

namespace PriveRo.Tests.Repository
{
	public class DataRepositoryRegistrationTests
	{
		[Theory]
		[InlineData("Data")]
		[InlineData("Web")]
		[InlineData("Api")]
		[InlineData("Email")]
		public void EveryRegisteredServiceResolves(string variant)
		{
			using var database = new TestDatabase();
			var services = new ServiceCollection();
			services.AddDbContext<PriveRoContext>(o => o.UseNpgsql(database.ConnectionString));
			services.AddScoped(_ => new UserContext());
			services.AddScoped(_ => new SessionContext());
			services.AddLogging();
			_ = variant switch
			{
				"Data" => services.AddDataRepository(),
				"Web" => services.AddWebDataRepository(),
				"Api" => services.AddApiDataRepository(),
				_ => services.AddEmailDataRepository(),
			};
			// Only repository types are resolved. The context and the other services registered
			// above are their dependencies.
			var registered = services.Where(s => s.ServiceType.Namespace.StartsWith("PriveRo.Data.Repository")).Select(s => s.ServiceType).Distinct().ToList();

			// ValidateOnBuild fails on any dependency that cannot be resolved, and ValidateScopes
			// fails on scoped services taken from the root, so resolution happens inside a scope.
			using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true, ValidateOnBuild = true });
			using var scope = provider.CreateScope();
			foreach (var type in registered)
				Assert.NotNull(scope.ServiceProvider.GetRequiredService(type));
			// Guards against the namespace filter matching nothing.
			Assert.True(registered.Count > 30);
		}
	}
}
