// Stand-in for the root-tools library CSharp - DllImport: a reboot of the phone is printed, and the
// call returns.
using System;

namespace CSharp___DllImport
{
    public enum EWX
    {
        REBOOT = 2
    }
}

namespace CSharp___DllImport.Phone
{
    public static class OS
    {
        public static void Shutdown(EWX flags)
        {
            Console.WriteLine("OS.Shutdown(" + flags + "): the phone reboots");
        }
    }
}
