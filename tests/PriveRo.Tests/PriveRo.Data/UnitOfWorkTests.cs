using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.UnitOfWork;
using Xunit;

namespace PriveRo.Tests.Data
{
	public class UnitOfWorkTests
	{
		[Fact]
		public async Task ExecuteInTransaction_CommitsOrRollsBack()
		{
			using var db = new TestDatabase();
			var ctx = db.Context;

			// No SaveChanges in the body: the helper saves and commits itself, so region 1
			// persists.
			await ctx.ExecuteInTransaction(() => { ctx.Regions.Add(new Region(1, "Калужская область", "40", "29")); return Task.CompletedTask; });
			// The failure comes after an explicit save, yet region 2 must be rolled back and the
			// exception must reach the caller.
			await Assert.ThrowsAsync<InvalidOperationException>(() => ctx.ExecuteInTransaction(async () =>
			{
				ctx.Regions.Add(new Region(2, "г. Москва", "77", "45"));
				await ctx.SaveChangesAsync();
				throw new InvalidOperationException("отказ");
			}));

			using var check = db.NewContext();
			Assert.Equal(new[] { 1 }, check.Regions.Select(r => r.RegionId).ToArray());
		}

		[Fact]
		public async Task ExecuteInTransaction_RetriesOnSerializationFailure()
		{
			using var db = new TestDatabase();
			var ctx = db.Context;
			ctx.Regions.Add(new Region(1, "Калужская область", "40", "29"));
			await ctx.SaveChangesAsync();

			var attempts = 0;
			// The body may run more than once, so it re-reads the row on each attempt.
			await ctx.ExecuteInTransaction(async () =>
			{
				attempts++;
				var region = await ctx.Regions.SingleAsync(r => r.RegionId == 1);
				if (attempts == 1)
				{
					// Another context changes the same row during the first attempt. The resulting
					// conflict must make the helper run the body again, so attempts ends at 2 and
					// the name is "Калуга 2".
					using var other = db.NewContext();
					(await other.Regions.SingleAsync(r => r.RegionId == 1)).Name = "Изменено другим";
					await other.SaveChangesAsync();
				}
				region.Name = "Калуга " + attempts;
			});

			Assert.Equal(2, attempts);
			using var check = db.NewContext();
			Assert.Equal("Калуга 2", check.Regions.Single().Name);
		}
	}
}
