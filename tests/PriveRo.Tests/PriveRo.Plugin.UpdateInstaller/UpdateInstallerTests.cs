using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PriveRo.Plugin.UpdateInstaller;
using Xunit;

namespace PriveRo.Tests.UpdateInstaller
{
	/// <summary>
	/// Shares the "Console" collection, so this class never runs in parallel with other classes in
	/// that collection that swap Console.Out.
	/// </summary>
	[Collection("Console")]
	public class UpdateInstallerTests
	{
		[Fact]
		public async Task CopiesUpdateOverInstallFolder_AndStartsPlugin()
		{
			string root = Directory.CreateTempSubdirectory().FullName;
			// Cyrillic names with spaces check that both paths reach the installer intact.
			string update = Path.Combine(root, "обновление 2.0");
			string target = Path.Combine(root, "Плагин ПривеРо");
			Directory.CreateDirectory(Path.Combine(update, "Content", "Вложенная"));
			Directory.CreateDirectory(target);
			File.WriteAllText(Path.Combine(target, "old.dll"), "old");
			File.WriteAllText(Path.Combine(target, "app.dll"), "v1");
			File.WriteAllText(Path.Combine(update, "app.dll"), "v2");
			File.WriteAllText(Path.Combine(update, "Content", "Вложенная", "файл с пробелом.txt"), "новый");
			string started = Path.Combine(root, "started");
			// The "exe" is a shell script that writes a marker file. Mode 0b111_101_101 is
			// rwxr-xr-x, which lets it be started.
			File.WriteAllText(Path.Combine(update, "PriveRo.Plugin.exe"), $"#!/bin/sh\necho ok > '{started}'\n");
			File.SetUnixFileMode(Path.Combine(update, "PriveRo.Plugin.exe"), (UnixFileMode)0b111_101_101);

			await Program.MainAsync(new[] { update, target });

			Assert.Equal("v2", File.ReadAllText(Path.Combine(target, "app.dll")));
			// A file missing from the update stays in place, so the install folder is overwritten,
			// not cleared.
			Assert.Equal("old", File.ReadAllText(Path.Combine(target, "old.dll")));
			Assert.Equal("новый", File.ReadAllText(Path.Combine(target, "Content", "Вложенная", "файл с пробелом.txt")));
			// The marker may appear after MainAsync returns, so poll for up to 50 × 100 ms = 5 s.
			for (int i = 0; i < 50 && !File.Exists(started); i++) Thread.Sleep(100);
			Assert.True(File.Exists(started));
			Directory.Delete(root, true);
		}

		[Theory]
		[InlineData(new string[0], "Не указаны пути для запуска")]
		[InlineData(new[] { "/нет/такой", "папки", "установки" }, "Директория с обновлением не существует")]
		public async Task WrongArguments_AreReported(string[] args, string message)
		{
			var output = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				// Console.ReadKey после сообщения падает без консоли: сообщение уже выведено
				await Assert.ThrowsAsync<InvalidOperationException>(() => Program.MainAsync(args));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Contains(message, output.ToString());
		}
	}
}
