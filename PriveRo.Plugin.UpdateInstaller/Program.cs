/*
 * Copies every file under an update directory into a target directory, keeping the subfolder
 * layout, and then starts the plugin executable from the target. Main waits two seconds and blocks
 * on MainAsync, which gets both paths from DefineDirectories and maps each file to the target
 * through MakeRelativePath. Each stage stops at its first failure, prints the error and waits for
 * a key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PriveRo.Plugin.UpdateInstaller
{
    public class Program
    {
        /// <summary>
        /// Printed only when the arguments cannot be turned into usable directories.
        /// </summary>
        private const string MANUAL_UPDATE_OFFER = "Попробуйте скачать и переустановить последнюю версию программы";

        public static void Main(string[] args)
        {
            // Wait for PriveRo Plugin closed
            Thread.Sleep(TimeSpan.FromSeconds(2));
            
            // Wait blocks Main until MainAsync finishes; MainAsync contains no await, so it runs
            // synchronously.
            MainAsync(args).Wait();
        }

        public static async Task MainAsync(string[] args)
        {
            System.Console.WriteLine("ЗАО \"Северный Вектор\"");
            System.Console.WriteLine("Установщик обновлений плагина");

            string updateFilesPath = "";
            string targetPath = "";
            
            try
            {
                var workingDirs = DefineDirectories(args);
                updateFilesPath = workingDirs.Item1;
                targetPath = workingDirs.Item2;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(MANUAL_UPDATE_OFFER);
                Console.ReadKey();
                return;
            }

            // This recursive listing includes nested folders and sits outside any try block,
            // unlike the other steps.
            var files = Directory.GetFiles(updateFilesPath, "*", SearchOption.AllDirectories);

            try
            {
                foreach (var file in files)
                {
                    var relativeFilePath = MakeRelativePath(updateFilesPath, file);
                    var destinationPath = Path.Combine(targetPath, relativeFilePath);
                    // Missing subfolders of the target are created before each copy, and overwrite
                    // true replaces existing files. If a copy fails partway, the files copied
                    // before it stay in place.
                    Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
                    File.Copy(file, destinationPath, true);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine($"Невозможно скопировать файл обновления. Ошибка:{Environment.NewLine}{exception}");
                Console.ReadKey();
                return;
            }

            try
            {
                var pluginExe = Path.Combine(targetPath, "PriveRo.Plugin.exe");
                Process.Start(pluginExe);
            }
            catch (Exception exception)
            {
                Console.WriteLine($"Невозможно запустить плагин. Ошибка:{Environment.NewLine}{exception}");
                Console.ReadKey();
            }
        }

        private static string MakeRelativePath(string basePath, string innerPath)
        {
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath = basePath + Path.DirectorySeparatorChar;
            }

            Uri baseUri = new Uri(basePath);
            Uri innerUri = new Uri(innerPath);
            
            var relativeUri = baseUri.MakeRelativeUri(innerUri);
            var relativePath = Uri.UnescapeDataString(relativeUri.ToString());

            return relativePath;
        }

        /// <summary>
        /// Returns the pair (update directory, target directory) with quotes stripped. With exactly
        /// two arguments, only the update directory is checked for existence. With more than two,
        /// every argument after the first is joined with single spaces, so an unquoted target such
        /// as "C:\Program Files\App", split into two arguments, is rebuilt and must exist.
        /// </summary>
        private static Tuple<string, string> DefineDirectories(string[] args)
        {
            string updateFilesPath = "";
            string targetPath = "";
            
            Console.WriteLine("Аргументы приложения:");
            foreach (var s in args)
            {
                Console.WriteLine(s);
            }
            
            if (args.Length < 2)
            {
                throw new Exception("Не указаны пути для запуска");
            }
            else if (args.Length == 2)
            {
                updateFilesPath = args[0].Replace("\"", "");
                targetPath = args[1].Replace("\"", "");

                if (!Directory.Exists(updateFilesPath))
                    throw new Exception("Директория с обновлением не существует");
            }
            else if (args.Length > 2)
            {
                if (!Directory.Exists(args[0].Replace("\"", "")))
                {
                    throw new Exception("Директория с обновлением не существует");
                }

                updateFilesPath = args[0].Replace("\"", "");

                targetPath = string.Join(" ", args.Skip(1));
                
                if (!Directory.Exists(targetPath))
                    throw new Exception("Директория с установленной программой не найдена или указана неверно");
            }

            return new Tuple<string, string>(updateFilesPath, targetPath);
        }
    }
}
