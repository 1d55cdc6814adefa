// Stand-in for "BayiSubD Projesi Migration.exe", the program that BayiSubdService keeps
// running (not in this repository): it only stays open until it is killed.
System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
