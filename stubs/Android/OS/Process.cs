// Stand-in of Android's Process: KillProcess does not end this process; it sets Killed and
// raises ProcessKilled so the host and tests can see it.
using System;

namespace Android.OS
{
    public static class Process
    {
        public static bool Killed { get; private set; }

        public static event Action ProcessKilled;

        public static int MyPid() => System.Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            Console.WriteLine("PROCESS KILLED: " + pid);
            Killed = true;
            ProcessKilled?.Invoke();
        }
    }
}
