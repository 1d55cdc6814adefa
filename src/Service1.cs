/*
 * Runs as a Windows service that restarts a program whose process name starts with "BayiSubD
 * Projesi Migration" whenever it is missing, and kills it during the minute 23:59. OnStart sets up
 * two timers that fire independently: a one-minute timer that checks for the program and starts
 * it, and a one-second timer that kills it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;

namespace BayiSubdService
{
    public partial class Service1 : ServiceBase
    {
        System.Timers.Timer timerkontrol;
        System.Timers.Timer timerkapatici;

        public Service1()
        {
            this.InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // The interval is in milliseconds, and AutoReset keeps Elapsed firing, so a missing
            // program is restarted within about a minute.
            this.timerkontrol = new System.Timers.Timer(60000);//1 Dakika
            this.timerkontrol.AutoReset = true;
            this.timerkontrol.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Kontrol);
            this.timerkontrol.Start();

            this.timerkapatici = new System.Timers.Timer(1000);//1 Saniye
            this.timerkapatici.AutoReset = true;
            this.timerkapatici.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Kapatici);
            this.timerkapatici.Start();
        }

        private void timer_Kontrol(object sender, ElapsedEventArgs e)
        {
            ProgramKapaliysaYenidenAc();
        }

        private void timer_Kapatici(object sender, ElapsedEventArgs e)
        {
            // Because this ticks every second, it matches about sixty times during 23:59, so an
            // instance restarted in that minute is killed again.
            if (DateTime.Now.Hour == 23 && DateTime.Now.Minute == 59)
            {
                Kapat();
            }
        }

        protected override void OnStop()
        {
        }

        private static void Kapat()
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.ProcessName.StartsWith("BayiSubD Projesi Migration"))
                {
                    p.Kill();
                    // Only the first match is killed per tick, and later ticks catch any others.
                    break;
                }
            }
        }

        private static void ProgramKapaliysaYenidenAc()
        {
            string location = Assembly.GetExecutingAssembly().Location;
            FileInfo info = new FileInfo(location);
            string path = info.DirectoryName;
            // The program is expected one folder above the service's "Service" subfolder.
            if (info.Directory.Name == "Service")
            {
                path = info.Directory.Parent.FullName;
            }
            bool bRunning = false;

            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.ProcessName.StartsWith("BayiSubD Projesi Migration"))
                {
                    bRunning = true;
                }
            }
            // One process with the name prefix is enough to skip starting.
            if (bRunning == false)
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = Path.Combine(path, "BayiSubD Projesi Migration.exe");
                    p.Start();
                }
            }
        }
    }
}
