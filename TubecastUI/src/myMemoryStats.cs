using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Info;

namespace TubecastUI
{
    /// <summary>
    /// Shows the app's current memory use in MB, refreshed each second while it is loaded.
    /// </summary>
    public class myMemoryStats : ContentControl
    {
        private readonly DispatcherTimer mTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public myMemoryStats()
        {
            mTimer.Tick += (sender, e) => ShowMemory();
            Loaded += (sender, e) => { ShowMemory(); mTimer.Start(); };
            Unloaded += (sender, e) => mTimer.Stop();
        }

        private void ShowMemory()
        {
            Content = String.Format("{0:F1} MB", DeviceStatus.ApplicationCurrentMemoryUsage / 1048576.0);
        }
    }
}
