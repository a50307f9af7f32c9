// The plug-in's jobs, through the plug-in as a host joins it: MEF composes class MelroNix, its
// menu entry is clicked and the connect window's own controls are used. A pseudo-terminal
// opened here stands for the knock monitor.
using PluginContracts;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MelroNix.Tests
{
    /// <summary>
    /// Each test gets a new instance, so a new container, pseudo-terminal and plug-in object.
    /// Dispose closes the forms a test opened, so the name lookup in ConnectWindow finds only the
    /// current test's window.
    /// </summary>
    public class PluginTests : IDisposable
    {
        readonly CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(DAMReader).Assembly));
        readonly Pty monitor = new Pty();
        readonly IDataIOProvider plugin;

        public PluginTests()
        {
            // Single throws if the assembly exports no IDataIOProvider part or more than one, so
            // every test stops here in that case.
            plugin = container.GetExportedValues<IDataIOProvider>().Single();
        }

        public void Dispose()
        {
            // The open forms are copied to a list first because disposing a form removes it from
            // Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            monitor.Dispose();
            container.Dispose();
        }

        Form ConnectWindow()
        {
            plugin.pluginMenuEntry.PerformClick();
            // Single also fails if two windows named MelroNixGUI are open. Repeated clicks must
            // therefore reuse one window.
            return Application.OpenForms.Cast<Form>().Single(f => f.Name == "MelroNixGUI");
        }

        string Connect(string portName)
        {
            Form window = ConnectWindow();
            window.Controls["comPortComboBox"].Text = portName;
            ((Button)window.Controls["connectButton"]).PerformClick();
            // The label is read straight after the click, so the connect attempt and the status
            // text must be finished inside the click handler.
            return window.Controls["connectedStatusLabel"].Text;
        }

        float[] Channels()
        {
            return plugin.pluginDataConnections.Select(c => c.y).ToArray();
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about five seconds. It returns quietly on timeout
            // and leaves the failure to the assertions that follow.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void HostSeesNameVersionDescriptionAndTwelveChannels()
        {
            Assert.Single(container.GetExportedValues<IDataIOProvider>());
            Assert.Equal("MelroNix", plugin.name);
            Assert.Equal("0.1", plugin.version);
            Assert.Contains("MelroNix Knock monitor", plugin.pluginDescription);
            // Each name is a base name plus "[MelroNix]". The order is the field order of a
            // reading: MAP first, KnockCountR last.
            Assert.Equal(new[] { "MAP", "RPM", "RawLevel", "AvgLevel", "RawLevelLeft", "rawLevelRight", "DutyC", "Threshold", "Out level", "Distance", "KnockCountL", "KnockCountR" }.Select(n => n + "[MelroNix]"),
                plugin.pluginDataConnections.Select(c => c.name));
        }

        [Fact]
        public void MenuEntryShowsOneModelessConnectWindow()
        {
            ConnectWindow();
            Form window = ConnectWindow();
            Assert.True(window.Visible);
            Assert.False(window.Modal);

            // After Close, the next click must show the very same Form object again. So closing
            // has to hide the window, not dispose it.
            window.Close();
            Assert.Same(window, ConnectWindow());
            Assert.True(window.Visible);
        }

        [Fact]
        public void ConnectWindowSaysWhetherThePortOpened()
        {
            Assert.Equal("Connected", Connect(monitor.Path));
            // An empty name and a path that does not exist both fail to open. DAMReader.Connect
            // swallows those exceptions, so the label reports failure instead of the test
            // throwing.
            Assert.Equal("Not connected", Connect(""));
            Assert.Equal("Not connected", Connect("/dev/no-such-port"));
        }

        [Fact]
        public void EachReadingUpdatesAllTwelveChannels()
        {
            Connect(monitor.Path);
            monitor.Send("101.5,3000,12,10,11,13,45,20,3.3,0,1,2");
            // Channel 0 holds the default 0 until the first reading arrives.
            WaitFor(() => Channels()[0] != 0);
            // The values are floats because the y field is a float. For example, 101.5 and 3.3
            // compare as their float conversions.
            float[] first = { 101.5f, 3000, 12, 10, 11, 13, 45, 20, 3.3f, 0, 1, 2 };
            Assert.Equal(first, Channels());

            // Eleven fields, thirteen fields and a non-number are each skipped by Take. After the
            // half-second pause, the channels still hold the first reading.
            monitor.Send("1,2,3,4,5,6,7,8,9,10,11");
            monitor.Send("1,2,3,4,5,6,7,8,9,10,11,12,13");
            monitor.Send("1,2,3,4,5,6,7,8,9,10,11,x");
            Thread.Sleep(500);
            Assert.Equal(first, Channels());

            monitor.Send("1,2,3,4,5,6,7,8,9,10,11,12");
            WaitFor(() => Channels()[0] == 1);
            Assert.Equal(Enumerable.Range(1, 12).Select(i => (float)i), Channels());
        }

        [Fact]
        public void ReaderClosesThePortAfterSilence()
        {
            DAMReader reader = new DAMReader();
            // The timeout is one second and nothing is sent. ReadByte times out, Read closes the
            // port, and Connected turns false.
            reader.Connect(monitor.Path, 1);
            Assert.True(reader.Connected);
            WaitFor(() => !reader.Connected);
            Assert.False(reader.Connected);
        }
    }

    /// <summary>The master side of a pseudo-terminal; the plug-in opens Path as its serial port.</summary>
    sealed class Pty : IDisposable
    {
        [DllImport("libc")] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);

        const int ReadWriteNoControllingTerminal = 2 | 0x100;
        readonly int master = posix_openpt(ReadWriteNoControllingTerminal);
        public readonly string Path;

        public Pty()
        {
            grantpt(master);
            // grantpt and unlockpt must both run before the slave side at Path can be opened.
            // ptsname then gives that path.
            unlockpt(master);
            Path = Marshal.PtrToStringAnsi(ptsname(master));
        }

        public void Send(string line)
        {
            // A newline is appended because DAMReader ends a reading only at '\n'.
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
            write(master, bytes, (IntPtr)bytes.Length);
        }

        public void Dispose()
        {
            close(master);
        }
    }
}
