// Stand-in for the dyno program's plug-in contract assemblies, PluginContracts and DataConnection:
// only what src/MelroNix.cs uses, so that the plug-in builds and a host stand-in can load it.
using DataConnection;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PluginContracts
{
    public delegate void ConfigChangeEventHandler(object sender, EventArgs e);

    public interface IDataIOProvider
    {
        event ConfigChangeEventHandler OnConfigurationChange;
        ToolStripMenuItem pluginMenuEntry { get; }
        List<OnePlugInDataConnection> pluginDataConnections { get; }
        List<Keys> hotkeys { get; }
        void initDynoDataConnection(DynoDataConnection d, Dictionary<string, OnePlugInDataConnection> p);
        void hotkeyPressed(Keys hotkey);
        string name { get; }
        string pluginDescription { get; }
        string version { get; }
    }
}

namespace DataConnection
{
    public class DynoDataConnection
    {
    }

    public class OnePlugInDataConnection
    {
        public string name, unit;
        public int graphPane;
        public bool isY2Axis, showGaugeInRunWindow, applyNoiseFiltering;
        public float y;
    }
}
