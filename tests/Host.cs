using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Eternal_Legends.Tests
{
    /// <summary>
    /// A new game folder in which the host example runs as its own process, as a player starts the
    /// game.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("eternal_legends_").FullName;

        public string Config => Path.Combine(Folder, "BepInEx", "config", "Solrirex.Eternal_Legends.cfg");

        public string Internal =>
            Path.Combine(Folder, "BepInEx", "config", "SolvaVio", "Internal", "Eternal_Legends_Internal.cfg");

        public void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Replaces the file at once, as an editor saves it, so a watcher never sees it half written.
        /// </summary>
        public void Edit(string path, string text)
        {
            Write(path + ".edit", text);
            File.Move(path + ".edit", path, true);
        }

        /// <summary>
        /// Starts the game, gives it the input lines, lets it quit and returns all it printed.
        /// </summary>
        public string Run(params string[] input)
        {
            using Host host = new(Folder);
            foreach (string line in input)
                host.Input(line);
            return host.Quit();
        }

        /// <summary>
        /// Starts the game, answers the popup with No and waits at the idle start screen.
        /// </summary>
        public Host StartToIdle()
        {
            Host host = new(Folder);
            host.Input("n");
            host.WaitFor("No popup is shown");
            return host;
        }

        public void Dispose() => Directory.Delete(Folder, true);
    }

    public sealed class Host : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new();

        public Host(string folder)
        {
            ProcessStartInfo start = new("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            start.ArgumentList.Add(folder);
            _process = Process.Start(start)!;
            _process.OutputDataReceived += (_, line) => Add(line.Data);
            _process.ErrorDataReceived += (_, line) => Add(line.Data);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public string Output
        {
            get
            {
                lock (_output)
                    return _output.ToString();
            }
        }

        public int ExitCode => _process.ExitCode;

        public void Input(string line) => _process.StandardInput.WriteLine(line);

        /// <summary>
        /// Waits until the output shows the text.
        /// </summary>
        public void WaitFor(string text)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (!Output.Contains(text))
            {
                Assert.True(waited.Elapsed < TimeSpan.FromSeconds(30), $"No \"{text}\" in:\n{Output}");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Ends the input, so the host quits, and returns all it printed.
        /// </summary>
        public string Quit()
        {
            _process.StandardInput.Close();
            Assert.True(_process.WaitForExit(60_000), $"The host did not quit:\n{Output}");
            _process.WaitForExit();
            return Output;
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.Dispose();
        }

        private void Add(string? line)
        {
            lock (_output)
                _output.AppendLine(line);
        }
    }
}
