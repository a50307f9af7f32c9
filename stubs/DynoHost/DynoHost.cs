// Stand-in for the dyno program that hosts the plug-in, doing the host's part only: it loads every
// IDataIOProvider in the DLLs of the folder named on its command line, hands each the channels,
// puts its menu entry under Plugins and lists every channel's latest value.
using DataConnection;
using PluginContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DynoHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            CompositionContainer container = new CompositionContainer(new DirectoryCatalog(Path.GetFullPath(args[0])));
            List<IDataIOProvider> plugins = container.GetExportedValues<IDataIOProvider>().ToList();
            Dictionary<string, OnePlugInDataConnection> channels = plugins.SelectMany(p => p.pluginDataConnections).ToDictionary(c => c.name);

            Form window = new Form { Text = "Dyno host stand-in", Width = 500, Height = 400 };
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem pluginsMenu = new ToolStripMenuItem("Plugins");
            menu.Items.Add(pluginsMenu);
            Label about = new Label { Dock = DockStyle.Top, Height = 40 };
            ListBox channelList = new ListBox { Dock = DockStyle.Fill };
            foreach (IDataIOProvider plugin in plugins)
            {
                plugin.initDynoDataConnection(new DynoDataConnection(), channels);
                pluginsMenu.DropDownItems.Add(plugin.pluginMenuEntry);
                about.Text += plugin.name + " " + plugin.version + ": " + plugin.pluginDescription + "\n";
            }

            Timer refresh = new Timer { Interval = 250 };
            refresh.Tick += (sender, e) =>
            {
                channelList.BeginUpdate();
                channelList.Items.Clear();
                channelList.Items.AddRange(channels.Values.Select(c => (object)(c.name + "   " + c.y)).ToArray());
                channelList.EndUpdate();
            };
            refresh.Start();

            window.Controls.Add(channelList);
            window.Controls.Add(about);
            window.Controls.Add(menu);
            window.MainMenuStrip = menu;
            Application.Run(window);
        }
    }
}
