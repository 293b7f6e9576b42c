using System.Linq;
using PriveRo.Data;
using Xunit;

namespace PriveRo.Tests.Data
{
	public class DataInitializerTests
	{
		[Fact]
		public void Initialize_OnFreshSchema_SeedsHandbooksOnce()
		{
			using var db = new TestDatabase(seed: true);
			var ctx = db.Context;

			Assert.Equal(93, ctx.Regions.Count());
			Assert.Equal(4, ctx.Banks.Count());
			Assert.Equal(1, ctx.Banks.Single(b => b.Bic == "042908612").RegionId); // БИК 04 29 … → ОКАТО 29, Калужская область
			Assert.Equal(6, ctx.Countries.Count());
			Assert.Equal(5, ctx.DocflowTemplates.Count());
			Assert.Equal(2, ctx.Directions.Count());
			Assert.True(ctx.TaxAuthorities.Count() > 900);
			Assert.True(ctx.Transactions.Any() && ctx.PassportTypes.Any() && ctx.InvitationTypes.Any() && ctx.Rights.Any());

			var counts = new[] { ctx.Regions.Count(), ctx.Banks.Count(), ctx.Transactions.Count(), ctx.InternalDocflowActionTypes.Count() };
			new DataInitializer(db.NewContext()).Initialize(TestDatabase.HandbooksFolder);
			Assert.Equal(counts, new[] { ctx.Regions.Count(), ctx.Banks.Count(), ctx.Transactions.Count(), ctx.InternalDocflowActionTypes.Count() });
		}
	}
}
