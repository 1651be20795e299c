/*
 * Starts the application by running MainForm's message loop on an MTA entry thread.
 */
using System;
using System.Windows.Forms;

namespace Syveren.Blogging
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
