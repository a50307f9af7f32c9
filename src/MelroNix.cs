/*
 * Exposes readings from a DAMReader to a host application as a MEF-exported IDataIOProvider
 * plugin. The constructor subscribes to the reader's data-received event and hands the same reader
 * to the settings window. It then registers twelve data connections in pluginDataConnections, each
 * drawn on graph pane 1 against the Y2 axis with a run-window gauge and noise filtering. Each time
 * the reader raises its event, MelroNixDataReceived copies every current reading into the matching
 * connection's y value as a float. The menu entry opens the window where the serial port is chosen
 * and connected.
 */
using DataConnection;
using PluginContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace MelroNix
{
    /// <summary>
    /// The Export attribute lets a MEF container find this class under the IDataIOProvider
    /// contract, and the container builds it with the parameterless constructor below.
    /// </summary>
    [Export(typeof(IDataIOProvider))]
    public class MelroNix: IDataIOProvider
    {
        public event ConfigChangeEventHandler OnConfigurationChange;

        /// <summary>
        /// The plugin and the settings window share this one reader. The window's Connect call
        /// opens it, and its event drives MelroNixDataReceived, so both sides see the same
        /// connection state.
        /// </summary>
        private DAMReader damReader = new DAMReader();
        /// <summary>
        /// Created once in the constructor and reused on every menu click, because closing the
        /// window only hides it.
        /// </summary>
        private MelroNixGUI melroNixGUI;
        /// <summary>
        /// Each connection is one named channel published through pluginDataConnections, and its y
        /// field holds the latest reading.
        /// </summary>
        OnePlugInDataConnection
            AFRv = new OnePlugInDataConnection(),
            RPM = new OnePlugInDataConnection(),
            MAP = new OnePlugInDataConnection(),
            rawLevel = new OnePlugInDataConnection(),
            avgLevel = new OnePlugInDataConnection(),
            rawLevelLeft = new OnePlugInDataConnection(),
            rawLevelRight = new OnePlugInDataConnection(),
            DutyC = new OnePlugInDataConnection(),
            threshold = new OnePlugInDataConnection(),
            outlev = new OnePlugInDataConnection(),
            distance = new OnePlugInDataConnection(),
            knockCountL = new OnePlugInDataConnection(),
            knockCountR = new OnePlugInDataConnection();



        public ToolStripMenuItem pluginMenuEntry { get; } = new ToolStripMenuItem();

        /// <summary>
        /// List order follows the order of the Add calls in the constructor.
        /// </summary>
        public List<OnePlugInDataConnection> pluginDataConnections { get; } = new List<OnePlugInDataConnection>();



        public MelroNix()
        {
            // The handler is attached before the window exists, so it is already in place before
            // any Connect can be made from that window.
            damReader.dataReceivedEvent += MelroNixDataReceived;
            melroNixGUI = new MelroNixGUI(damReader);
            pluginMenuEntry.Name = "menuEntry";
            pluginMenuEntry.Text = "MelroNix";
            pluginMenuEntry.Click += menuItem_Click;


            // Every channel below uses the same settings apart from its name, and each unit is
            // left empty. A new channel needs the same block, an Add to pluginDataConnections and
            // an assignment in MelroNixDataReceived. Without the assignment, its y never changes.
            MAP.name = "MAP[MelroNix]";
            MAP.unit = "";
            MAP.graphPane = 1;
            MAP.isY2Axis = true;
            MAP.showGaugeInRunWindow = true;
            MAP.applyNoiseFiltering = true;
            pluginDataConnections.Add(MAP);

            RPM.name = "RPM[MelroNix]";
            RPM.unit = "";
            RPM.graphPane = 1;
            RPM.isY2Axis = true;
            RPM.showGaugeInRunWindow = true;
            RPM.applyNoiseFiltering = true;
            pluginDataConnections.Add(RPM);

            rawLevel.name = "RawLevel[MelroNix]";
            rawLevel.unit = "";
            rawLevel.graphPane = 1;
            rawLevel.isY2Axis = true;
            rawLevel.showGaugeInRunWindow = true;
            rawLevel.applyNoiseFiltering = true;
            pluginDataConnections.Add(rawLevel);


            avgLevel.name = "AvgLevel[MelroNix]";
            avgLevel.unit = "";
            avgLevel.graphPane = 1;
            avgLevel.isY2Axis = true;
            avgLevel.showGaugeInRunWindow = true;
            avgLevel.applyNoiseFiltering = true;
            pluginDataConnections.Add(avgLevel);

            rawLevelLeft.name = "RawLevelLeft[MelroNix]";
            rawLevelLeft.unit = "";
            rawLevelLeft.graphPane = 1;
            rawLevelLeft.isY2Axis = true;
            rawLevelLeft.showGaugeInRunWindow = true;
            rawLevelLeft.applyNoiseFiltering = true;
            pluginDataConnections.Add(rawLevelLeft);

            rawLevelRight.name = "rawLevelRight[MelroNix]";
            rawLevelRight.unit = "";
            rawLevelRight.graphPane = 1;
            rawLevelRight.isY2Axis = true;
            rawLevelRight.showGaugeInRunWindow = true;
            rawLevelRight.applyNoiseFiltering = true;
            pluginDataConnections.Add(rawLevelRight);

            DutyC.name = "DutyC[MelroNix]";
            DutyC.unit = "";
            DutyC.graphPane = 1;
            DutyC.isY2Axis = true;
            DutyC.showGaugeInRunWindow = true;
            DutyC.applyNoiseFiltering = true;
            pluginDataConnections.Add(DutyC);

            threshold.name = "Threshold[MelroNix]";
            threshold.unit = "";
            threshold.graphPane = 1;
            threshold.isY2Axis = true;
            threshold.showGaugeInRunWindow = true;
            threshold.applyNoiseFiltering = true;
            pluginDataConnections.Add(threshold);

            outlev.name = "Out level[MelroNix]";
            outlev.unit = "";
            outlev.graphPane = 1;
            outlev.isY2Axis = true;
            outlev.showGaugeInRunWindow = true;
            outlev.applyNoiseFiltering = true;
            pluginDataConnections.Add(outlev);

            distance.name = "Distance[MelroNix]";
            distance.unit = "";
            distance.graphPane = 1;
            distance.isY2Axis = true;
            distance.showGaugeInRunWindow = true;
            distance.applyNoiseFiltering = true;
            pluginDataConnections.Add(distance);

            knockCountL.name = "KnockCountL[MelroNix]";
            knockCountL.unit = "";
            knockCountL.graphPane = 1;
            knockCountL.isY2Axis = true;
            knockCountL.showGaugeInRunWindow = true;
            knockCountL.applyNoiseFiltering = true;
            pluginDataConnections.Add(knockCountL);

            knockCountR.name = "KnockCountR[MelroNix]";
            knockCountR.unit = "";
            knockCountR.graphPane = 1;
            knockCountR.isY2Axis = true;
            knockCountR.showGaugeInRunWindow = true;
            knockCountR.applyNoiseFiltering = true;
            pluginDataConnections.Add(knockCountR);
        }

        /// <summary>
        /// Returns null rather than an empty list, and hotkeyPressed does nothing.
        /// </summary>
        public List<Keys> hotkeys { get { return null; } }
        /// <summary>
        /// Left empty, so readings reach the host only through the y values of the connections in
        /// pluginDataConnections.
        /// </summary>
        public void initDynoDataConnection(DynoDataConnection d, Dictionary<string, OnePlugInDataConnection> p)
        {
        }
        //
        //Functions
        //
        private void menuItem_Click(Object sender, EventArgs e)
        {
            // Shows the single window instance made in the constructor. Because its FormClosing
            // handler hides it instead of closing it, repeated clicks show the same window.
            melroNixGUI.StartPosition = FormStartPosition.CenterParent;
            melroNixGUI.Show();
        }
        public void hotkeyPressed(Keys hotkey)
        {
        }

        /// <summary>
        /// Runs on each dataReceivedEvent from damReader. The sender and event arguments are
        /// ignored, so every value is read from the reader's current state, and each getter's
        /// result is narrowed to float.
        /// </summary>
        public void MelroNixDataReceived(object sender, EventArgs e)
        {
            MAP.y = (float)damReader.GetMAP();
            RPM.y = (float)damReader.GetRPM();
            rawLevel.y = (float)damReader.GetRaw();
            avgLevel.y = (float)damReader.GetSND();
            rawLevelLeft.y = (float)damReader.GetSNDL();
            rawLevelRight.y = (float)damReader.GetSNDR();
            DutyC.y = (float)damReader.GetDuty();
            threshold.y = (float)damReader.GetThresh();
            outlev.y = (float)damReader.GetOutLevel();
            distance.y = (float)damReader.GetDistance();
            knockCountL.y = (float)damReader.GetKnockCountL();
            knockCountR.y = (float)damReader.GetKnockCountR();
        }


        //
        //Strings
        //
        public string name { get { return "MelroNix"; } }
        public string pluginDescription { get { return "Provides an interface to the MelroNix Knock monitor. It uses the serial connection"; } }
        public string version { get { return "0.1"; } }

    }


}
