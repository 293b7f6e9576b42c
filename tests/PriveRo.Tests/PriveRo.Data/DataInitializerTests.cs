using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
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

			// These counts follow the shipped handbook files and must change together with them.
			Assert.Equal(93, ctx.Regions.Count());
			Assert.Equal(4, ctx.Banks.Count());
			Assert.Equal(1, ctx.Banks.Single(b => b.Bic == "042908612").RegionId); // БИК 04 29 … → ОКАТО 29, Калужская область
			Assert.Equal(6, ctx.Countries.Count());
			Assert.Equal(5, ctx.DocflowTemplates.Count());
			Assert.Equal(2, ctx.Directions.Count());
			Assert.True(ctx.TaxAuthorities.Count() > 900);
			Assert.True(ctx.Transactions.Any() && ctx.PassportTypes.Any() && ctx.InvitationTypes.Any() && ctx.Rights.Any());

			// A second Initialize on another context must add nothing, so the counts are taken
			// before and after it.
			var counts = new[] { ctx.Regions.Count(), ctx.Banks.Count(), ctx.Transactions.Count(), ctx.InternalDocflowActionTypes.Count() };
			new DataInitializer(db.NewContext()).Initialize(TestDatabase.HandbooksFolder);
			Assert.Equal(counts, new[] { ctx.Regions.Count(), ctx.Banks.Count(), ctx.Transactions.Count(), ctx.InternalDocflowActionTypes.Count() });
		}

		[Fact]
		public void Initialize_SeedsTransactionDirectionsAndNamesAsTheCounterpartySends()
		{
			using var db = new TestDatabase(seed: true);
			var ctx = db.Context;

			// результат аннулирования отправляет та сторона, которая аннулирование получила
			Assert.All(ctx.Transactions.Include(t => t.PreviousTransaction).Where(t => t.TypeName == "РезультатПриемаАннулирование").ToList(),
				t => Assert.NotEqual(t.PreviousTransaction.IsOutbound, t.IsOutbound));
			// что одна сторона УПД отправляет, другая получает
			var upd = ctx.Transactions.Where(t => t.TemplateId == DocflowTypeOption.UPD).ToList();
			// Sender-side and receiver-side UPD transactions are paired by code, and each pair
			// must go in opposite directions.
			Assert.All(upd.Where(t => t.IsSenderSide).Join(upd.Where(t => !t.IsSenderSide), s => s.Code, b => b.Code, (s, b) => (s, b)),
				p => Assert.NotEqual(p.s.IsOutbound, p.b.IsOutbound));
			Assert.Equal("Иные документы", ctx.PassportTypes.Single(t => t.PassportTypeId == PassportTypeOption.Other).Name);

			var document = ctx.Documents.First();
			var versions = ctx.DocumentVersions.Count(v => v.DocumentGuid == document.DocumentGuid);
			// Two more versions of a seeded document are saved and must be read back by a fresh
			// context.
			ctx.DocumentVersions.AddRange(new DocumentVersion { Version = "5.02", Document = document }, new DocumentVersion { Version = "5.03", Document = document });
			ctx.SaveChanges();
			Assert.Equal(versions + 2, db.NewContext().DocumentVersions.Count(v => v.DocumentGuid == document.DocumentGuid));
		}
	}
}
