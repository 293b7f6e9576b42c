/*
 * Registers ZipService as the IZipService implementation, one instance per dependency-injection
 * scope.
 */
using Microsoft.Extensions.DependencyInjection;

namespace PriveRo.Utils.Zip.Microsoft
{
	public static class Zip
	{
		public static IServiceCollection AddMicrosoftZip(this IServiceCollection services)
		{
			services.AddScoped<IZipService, ZipService>();
			return services;
		}
	}
}
