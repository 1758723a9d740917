/*
 * Starts the application by running the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace TORRIZO
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FichePrincipale());
        }
    }
}
