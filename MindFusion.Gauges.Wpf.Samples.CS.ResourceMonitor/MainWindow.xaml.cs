/*
 * Shows live CPU and RAM use on two gauges. The constructor sets the RAM scale's maximum from
 * total physical memory in megabytes, sets up a processor-time counter for the "_Total" instance,
 * and starts a one-second dispatcher timer. Each tick reads that counter into the CPU pointer and
 * queries memory status again. It then writes free and used megabytes and the load percentage to
 * the labels, and moves the RAM pointer to used megabytes.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace MindFusion.Gauges.Wpf.Samples.CS.ResourceMonitor {
    public partial class MainWindow : Window {
        // Needed for the memory load
        // ------------------------------------
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Auto)]
        public struct MemoryStatusEx {
            /// <summary>
            /// Fields follow the Windows MEMORYSTATUSEX structure in order and width, and
            /// sequential layout keeps that order for marshaling.
            /// </summary>
            public uint Length;
            public uint MemoryLoad;
            public ulong TotalPhysical;
            public ulong AvailablePhysical;
            public ulong TotalPageFile;
            public ulong AvailablePageFile;
            public ulong TotalVirtual;
            public ulong AvailableVirtual;
            public ulong AvailableExtendedVirtual;
        }

        [DllImport("kernel32.dll", EntryPoint = "GlobalMemoryStatusEx")]
        public static extern void GlobalMemoryStatusEx(out MemoryStatusEx stat);
        // ------------------------------------

        private PerformanceCounter pcProcessor;
        private DispatcherTimer timer;

        public MainWindow() {
            InitializeComponent();

            pcProcessor = null;

            ramScale.MinValue = 0.0;
            MemoryStatusEx stat = new MemoryStatusEx();
            stat.Length = (uint) Marshal.SizeOf(typeof(MemoryStatusEx));

            GlobalMemoryStatusEx(out stat);
            float total = stat.TotalPhysical;

            // Converts bytes to megabytes. For example, 8589934592 bytes becomes 8192, so the
            // scale runs from 0 to 8192 in the same units the tick gives ramPointer.
            ramScale.MaxValue = total / 1024.0f / 1024.0f;

            pcProcessor = new PerformanceCounter();
            pcProcessor.CategoryName = "Processor";
            pcProcessor.CounterName = "% Processor Time";
            pcProcessor.InstanceName = "_Total";

            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);

            timer.Start();

        }

        private void timer_Tick(object sender, EventArgs e) {
            // A rate counter like this returns 0 on its first NextValue call, so the first tick
            // shows 0%.
            cpuPointer.Value = pcProcessor.NextValue();

            MemoryStatusEx stat = new MemoryStatusEx();
            stat.Length = (uint)Marshal.SizeOf(typeof(MemoryStatusEx));

            GlobalMemoryStatusEx(out stat);

            // Division happens on ulong before the value becomes a float, so partial megabytes are
            // dropped. For example, 3221749760 bytes gives 3072.
            float avail = stat.AvailablePhysical / 1024 / 1024;
            float used = (stat.TotalPhysical - stat.AvailablePhysical)/1024/1024;
            float load = stat.MemoryLoad;

            ramLabel1.Text = string.Format("Free: {0:0}MB\nUsed: {1:0}MB", avail, used);
            ramLabel2.Text = string.Format("RAM used: {0:0}%", load);

            ramPointer.Value = used;
        }
    }
}
