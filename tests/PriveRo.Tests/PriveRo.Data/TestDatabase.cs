using System;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using PriveRo.Data;

namespace PriveRo.Tests.Data
{
	/// <summary>
	/// A fresh PostgreSQL database with a random name on the server named by PRIVERO_TEST_DB,
	/// with the schema (EnsureCreated + Views.sql if shipped) and, on request, the seeded handbooks.
	/// </summary>
	public sealed class TestDatabase : IDisposable
	{
		public static string HandbooksFolder => Path.Combine(AppContext.BaseDirectory, "Handbooks");

		public string ConnectionString { get; }

		public PriveRoContext Context { get; }

		public TestDatabase(bool seed = false)
		{
			var server = Environment.GetEnvironmentVariable("PRIVERO_TEST_DB")
				?? throw new InvalidOperationException("PRIVERO_TEST_DB is not set");
			// A random database name per instance keeps tests from sharing rows. The server and
			// credentials come from PRIVERO_TEST_DB.
			ConnectionString = new NpgsqlConnectionStringBuilder(server) { Database = "privero_" + Guid.NewGuid().ToString("N") }.ConnectionString;
			Context = NewContext();
			Context.Database.EnsureCreated();
			// Views.sql runs after EnsureCreated because the views read from the tables it
			// creates.
			var views = Path.Combine(AppContext.BaseDirectory, "Views.sql");
			if (File.Exists(views))
				Context.Database.ExecuteSqlRaw(File.ReadAllText(views));
			// Seeding comes last, once the schema and views exist.
			if (seed)
				new DataInitializer(Context).Initialize(HandbooksFolder);
		}

		/// <summary>Another context on the same database (as a second request would get).</summary>
		public PriveRoContext NewContext() =>
			new PriveRoContext(new DbContextOptionsBuilder<PriveRoContext>().UseNpgsql(ConnectionString).Options);

		public void Dispose()
		{
			// The database is dropped through the context, so this must happen before the context
			// is disposed.
			Context.Database.EnsureDeleted();
			Context.Dispose();
		}
	}
}
