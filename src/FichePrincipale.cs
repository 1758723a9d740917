/*
 * Main window of the cash interface. After Load, a one-shot timer starts the module: it brings up
 * the event listener thread, the TCP server and the Glory device object in that order, then asks
 * the device to start sending events. Activation and deactivation share the Glory,
 * EcouteEvenementCash and ServeurBritelor fields and the Actif flag; a failed activation and every
 * confirmed deactivation stop all three and reset them to null. Log, SetInstruction and SetStatus
 * may be called from other threads and marshal onto the UI thread with Invoke. Closing, minimizing
 * and the tray icon menu are tied to deactivation and window visibility.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Diagnostics;

namespace TORRIZO
{
    public partial class FichePrincipale : Form
    {
        // Disabled Close control Button 
        private const int CS_NOCLOSE = 0x200;
        /// <summary>
        /// Status boxes used by SetStatus with a 1-based slot: 1 is EBilletStatus, 2 is
        /// EPieceStatus; it is filled in FichePrincipale_Load, so SetStatus must not run before
        /// Load.
        /// </summary>
        private TextBox[] txtStatus;
        // Gestion de Glory
        public TGlory Glory;
        // Ecoute les évènements de la machine glory
        private TEvenementCash EcouteEvenementCash;
        // Serveur TCPIP
        public TServeurBritelor ServeurBritelor;

        // Module actif ou pas
        public bool Actif = false;
        // Pause le log
        private bool Pause = false;

        /* Message thread safe for ShowRecoveryScreen method */
        public delegate void ShowRecoveryScreenCallback(string text, string text2);

        /* Thread safe Log */
        public delegate void SetTextCallBack(string[] text);
        public delegate void SetInstructionCallback(string text);
        /// <summary>
        /// The int is the 1-based status slot expected by SetStatus.
        /// </summary>
        public delegate void SetStatusCallback(int i, string text);


        /*
         * Fonctions principales
         */
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adding CS_NOCLOSE to the window class style disables the window's close button,
                // so closing goes through the tray menu Quitter, which calls Close and reaches
                // FichePrincipale_FormClosing.
                cp.ClassStyle |= CS_NOCLOSE;
                return cp;
            }
        }

        public FichePrincipale()
        {
            InitializeComponent();
        }

        private void FichePrincipale_Load(object sender, EventArgs e)
        {
            // The order matches SetStatus: index 0 serves slot 1 (billets) and index 1 serves slot
            // 2 (pièces).
            txtStatus = new TextBox[] { this.EBilletStatus, this.EPieceStatus };

            // A copy of the current culture keeps its other settings but uses a dot as the decimal
            // separator for numbers and currency, so an amount is written 12.50 rather than 12,50;
            // only this UI thread's culture is changed.
            CultureInfo us = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            us.NumberFormat.NumberDecimalSeparator = ".";
            us.NumberFormat.CurrencyDecimalSeparator = ".";

            Thread.CurrentThread.CurrentCulture = us;
            Thread.CurrentThread.CurrentUICulture = us;

            // On vérifie que le programme ne tourne pas déjà
            Process currentProcess = Process.GetCurrentProcess();
            Process[] processArray = Process.GetProcesses();

            // A process with the same name but a different Id means a second instance is running;
            // this one closes before loading configuration and before starting the timer, so it
            // never activates the module.
            foreach (Process process in processArray)
            {
                if (currentProcess.Id != process.Id && 
                        currentProcess.ProcessName == process.ProcessName)
                {
                    MessageBox.Show("Le programme ne peut être lancé 2 fois!");
                    Close();
                    return;
                }
            }

            // ActiverModule reloads the configuration too, so each activation reads it afresh.
            TLibrairie.RecupereChemin();
            TLibrairie.ChargerConfiguration(this);
            // The 200 ms timer fires once, because Timer_Tick disables it, and starts activation
            // after Load has returned and the message loop is running.
            Timer.Enabled = true;
        }

        // Vidage du journal
        private void BClearLog_Click(object sender, EventArgs e)
        {
            Journal.Text = "";
        }

        // Inscrit un log dans le journal
        public void Log(params string[] Message)
        {
            string Log = "";

            // From a worker thread the method re-enters itself on the UI thread through Invoke,
            // which blocks the caller until the text has been handled.
            if (this.Journal.InvokeRequired)
            {
                SetTextCallBack d = new SetTextCallBack(this.Log);
                this.Invoke(d, new object[] { Message });
            }
            else
            {
                for (int i = 0; i < Message.Length; i++)
                {
                    // Each message gets its own timestamp and the pieces are joined with no
                    // separator, so callers end each one with Environment.NewLine; for example
                    // {"A\n", "B\n"} becomes "<time> A\n<time> B\n".
                    Log = Log + System.DateTime.Now.ToString() + " " + Message[i];
                }

                // The file copy is written even while the display is paused.
                if (TLibrairie.SauveLog)
                {
                    TLibrairie.SauvegarderLog(Log, this);
                }

                // While paused, messages are neither shown nor buffered, so they do not appear in
                // the journal after resuming.
                if (Pause == false)
                {
                    // Once the text exceeds 65535 characters the oldest 10000 are dropped, e.g.
                    // 70000 characters shrink to 60000 before the new entry is added; the cut can
                    // fall in the middle of a line.
                    if (Journal.Text.Length > 65535)
                        Journal.Text = Journal.Text.Substring(10000);

                    Journal.Text = Journal.Text + Log;
                    // Selecting at the end and scrolling keeps the newest entry in view; Refresh
                    // repaints at once because the UI thread can stay busy, as during the sleeps
                    // in ActiverModule.
                    Journal.Select(Journal.Text.Length - 1, Journal.Text.Length - 1);
                    Journal.ScrollToCaret();

                    this.Refresh();
                }
            }
        }

        public void SetInstruction(string text)
        {
            // Same marshaling as Log, applied to the instruction box.
            if (this.EInstruction.InvokeRequired)
            {
                SetInstructionCallback d = new SetInstructionCallback(SetInstruction);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.EInstruction.Text = text;
            }
        }

        public void SetStatus(int i, string text)
        {
            // The check uses EBilletStatus only; both status boxes belong to the same UI thread.
            if (this.EBilletStatus.InvokeRequired)
            {
                SetStatusCallback d = new SetStatusCallback(SetStatus);
                this.Invoke(d, new object[] { i, text });
            }
            else
            {
                // i is 1-based: 1 sets the billet box and 2 the pièce box; any other value throws
                // IndexOutOfRangeException.
                this.txtStatus[i - 1].Text = text;
            }
        }

        /*
         * Gestion du Module
         */

        // Activation du module
        public void ActiverModule()
        {
            // Activation runs on the UI thread (timer tick or toolbar button), so its two 500 ms
            // sleeps, plus one second on failure, freeze the window. The device is asked to emit
            // events only after the listener, the server and Glory all exist.
            TRequete Requete = new TRequete();

            try
            {
                TLibrairie.RecupereChemin();
                TLibrairie.ChargerConfiguration(this);

                Log(new string[] { "ACTIVATION DE L'INTERFACE CASH." + Environment.NewLine });

                // Demarrage du thread d'ecoute des évènements
                EcouteEvenementCash = new TEvenementCash(this);
                EcouteEvenementCash.Initialisation();


                // On sleep 500ms pour laisser au thread le look de démarrage
                System.Threading.Thread.Sleep(500);
                // Démarrage du serveur TCP/IP
                ServeurBritelor = new TServeurBritelor(this);
                ServeurBritelor.DemarrerServeurTCP();

                // On sleep 500ms pour laisser au thread le look de démarrage
                System.Threading.Thread.Sleep(500);
                // Initialisation du type d'appareil
                Glory = new TGlory(this);
                Glory.Initialisation();

                // Fixed identifier and sequence number used for the interface's own requests to
                // the device.
                Requete.ID = "INTERFACE CASH";
                Requete.NumSequence = "123456";

                // Démarre l'ecoute des evenements de la machine
                if (Glory.Reponse.Erreur == false && Glory.DemarrerEcouteCash(Requete))
                {
                    Log(new string[] { "Code retour : " + Glory.Reponse.Resultat.ToString() + 
                            " Message : " + Glory.Reponse.Message + Environment.NewLine,
                            "Activation émission évènement" + Environment.NewLine });
                }
                else
                {
                    // Because of the &&, the event start request is not sent when
                    // Glory.Initialisation reported an error; in either case the services already
                    // started are stopped and cleared, and Actif stays false.
                    Log(new string[] { "Code retour : " + Glory.Reponse.Resultat.ToString() + 
                            " Message : " + Glory.Reponse.Message + Environment.NewLine });

                    if (ServeurBritelor != null)
                        ServeurBritelor.ArreterServeurTCP();

                    if (EcouteEvenementCash != null)
                        EcouteEvenementCash.ArreterThread();

                    // Waits one second after stopping the thread and server, before the references
                    // are dropped.
                    System.Threading.Thread.Sleep(1000);

                    EcouteEvenementCash = null;
                    ServeurBritelor = null;
                    Glory = null;

                    return;
                }

                // Only a full success reaches this point: configuration is locked and the Test
                // menu is unlocked while the module is active.
                BModuleActif.Text = "Module actif";
                BConfigurer.Enabled = false;
                MenuTest.Enabled = true;

                Actif = true;

            }
            catch (Exception E)
            {
                // An exception at any step stops whatever was created so far; fields still null
                // were never created and are skipped. The full exception text, stack trace
                // included, goes to the log.
                Requete.ID = "INTERFACE CASH";
                Requete.NumSequence = "123456";

                if (EcouteEvenementCash != null)
                    EcouteEvenementCash.ArreterThread();

                if (Glory != null)
                {
                    Glory.ArreterEcouteCash(Requete);
                }

                if (ServeurBritelor != null)
                    ServeurBritelor.ArreterServeurTCP();

                System.Threading.Thread.Sleep(1000);

                EcouteEvenementCash = null;
                ServeurBritelor = null;
                Glory = null;

                Log(new string[] { "Une exception est survenue lors de l'initialisation de GLORY ! -> " +
                        E.ToString() + Environment.NewLine });
            }
        }


        // Désactivation du module
        public void DesactiverModule()
        {
            TRequete Requete = new TRequete();

            bool Desactive = true;

            // A TraitementEnCours value above zero means work is in progress; answering No leaves
            // everything untouched with Actif still true, which FichePrincipale_FormClosing uses
            // to cancel the close.
            if (TLibrairie.TraitementEnCours > 0)
            {
                Desactive = MessageBox.Show("Un traitement est en cours. Voulez-vous forcer la désactivation ?",
                                "Traitement en cours", MessageBoxButtons.YesNo) == DialogResult.Yes;
            }

            if (Desactive == true)
            {
                try
                {
                    BModuleActif.Text = "Module inactif";

                    if (Glory != null)
                    {
                        Requete.ID = "INTERFACE CASH";
                        Requete.NumSequence = "123456";

                        // désactivation des évenements
                        Glory.ArreterEcouteCash(Requete);

                        if (Glory.Reponse.Erreur == false)
                        {
                            Log(new string[] { "CODE RETOUR : " + Glory.Reponse.Resultat.ToString() +
                                     " MESSAGE : " + Glory.Reponse.Message + Environment.NewLine });
                        }
                        else
                        {
                            Log(new string[] { "CODE RETOUR : " + Glory.Reponse.Resultat.ToString() +
                                     " MESSAGE : " + Glory.Reponse.Message + Environment.NewLine });
                        }
                    }
                }
                finally
                {
                    // The finally stops the listener and the server and resets state even if the
                    // stop request to Glory throws; such an exception still reaches the caller
                    // after the cleanup.
                    if (EcouteEvenementCash != null)
                        EcouteEvenementCash.ArreterThread();

                    if (ServeurBritelor != null)
                        ServeurBritelor.ArreterServeurTCP();

                    System.Threading.Thread.Sleep(1000);

                    ServeurBritelor = null;
                    EcouteEvenementCash = null;
                    Glory = null;

                    // Test needs a live Glory, so it is locked again and configuration becomes
                    // editable.
                    MenuTest.Enabled = false;
                    BConfigurer.Enabled = true;
                    Actif = false;
                }
            }
        }

        private void BoutonModuleActif_Click(object sender, EventArgs e)
        {
            // The toggle follows the Actif flag, not the button caption.
            if (Actif == true)
                DesactiverModule();
            else
                ActiverModule();
        }

        private void BConfigurer_Click(object sender, EventArgs e)
        {
            // Modal dialog; since the button is disabled while the module is active, configuration
            // is only edited with the services stopped.
            using (FicheConfiguration f = new FicheConfiguration(this))
            {
                f.ShowDialog();
            }
        }

        private void FichePrincipale_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Actif == true)
            {
                // Deactivation runs before the exit calls so the listener thread and TCP server
                // are stopped first. If processing is under way, the user is asked first; answering
                // No keeps the module active and the window open.
                DesactiverModule();
                if (Actif == false)
                {
                    Application.ExitThread();
                    Application.Exit();
                }
            }

            // Actif is still true here only when the user declined a forced deactivation, so the
            // window stays open; if the module was inactive from the start, the close goes ahead
            // normally.
            if (Actif == true)
                e.Cancel = true;

        }

        private void MenuGetStatus_Click(object sender, EventArgs e)
        {
        }

        private void MenuInventaire_Click(object sender, EventArgs e)
        {
        }

        private void MenuTestEncaissement_Click(object sender, EventArgs e)
        {
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void dansToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void slotToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void MenuRemplissageCommencer_Click(object sender, EventArgs e)
        {

        }

        private void MenuRemplissageArreter_Click(object sender, EventArgs e)
        {

        }

        private void viderSurplusToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void checkBox1_Click(object sender, EventArgs e)
        {
        }
        
        private void MenuTest_Click(object sender, EventArgs e)
        {
            // The menu item is enabled only while the module is active, when Glory exists.
            using (FicheTest f = new FicheTest(this))
            {
                f.ShowDialog();
            }
        }

        private void FichePrincipale_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window from the taskbar; the tray icon double-click or its menu
            // brings it back.
            if (FormWindowState.Minimized == this.WindowState)
            {
                this.Hide();
            }
        }

        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Show comes before restoring the state so the hidden window reappears at normal size.
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void montrerLesDétailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void cacherLesDétailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Réduire toolbar button uses this handler too; setting Minimized raises Resize,
            // which calls Hide again.
            Hide();
            this.WindowState = FormWindowState.Minimized;
        }

        private void quitterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through FichePrincipale_FormClosing, which deactivates the module first.
            Close();
        }

        private void BPause_Click(object sender, EventArgs e)
        {
            // The caption names what the next click will do: "Lecture" resumes the display and
            // "Pause" stops it.
            if (Pause == false)
            {
                Pause = true;
                BPause.Text = "Lecture";
            }
            else
            {
                Pause = false;
                BPause.Text = "Pause";
            }
        }

        private void CheckTraceHearBeat_Click(object sender, EventArgs e)
        {
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes this a one-shot; later activations come from the toolbar
            // button.
            Timer.Enabled = false;
            ActiverModule();
        }

        // Menu reset
        // Permet de faire un reset du CASH glory, il ne perd pas les billets contenu.
        private void MenuReset_Click(object sender, EventArgs e)
        {
            TRequete Requete = new TRequete();

            try
            {
                Requete.ID = "TEST";
                Requete.NumSequence = "123456";

                // Glory is null while the module is inactive, so the call then throws and the
                // catch logs the message. The return value covers the request itself;
                // Reponse.Erreur then tells whether the device's answer reports an error, and only
                // a clean answer also logs the status code and message.
                if (Glory.ResetOperation(Requete))
                {
                    Log(new string[] { "Opération réussie : Code : " +                             
                            Glory.Reponse.Resultat.ToString() + " Message -> " + Glory.Reponse.Message + Environment.NewLine });                    

                    if (Glory.Reponse.Erreur == false)
                    {
                        Log(new string[] {  "Réponse de l'appareil CASH." + Environment.NewLine + "Code N° " +
                                  Glory.Reponse.Resultat.ToString() + " Message : " + Glory.Reponse.Message +
                                  Environment.NewLine + "Code Status N° " + Glory.Reponse.StatusCode.ToString() +
                                  " Message : " + Glory.Reponse.StatusMessage + Environment.NewLine });                    
                    }
                    else
                    {
                        Log(new string[] {  "Une erreur est survenue lors de la réponse de l'appareil CASH" + Environment.NewLine + "N° "
                                    + Glory.Reponse.Resultat.ToString() + " Message : " + Glory.Reponse.Message + Environment.NewLine });
                    }
                }
                else
                    Log(new string[] { "Un erreur est survenue : N° " + Glory.Reponse.Resultat.ToString() +
                            " Message -> " + Glory.Reponse.Message + Environment.NewLine });
            }
            catch (Exception Ex)
            {
                // Only Ex.Message is logged here, while ActiverModule logs the full exception
                // text.
                Log(new string[] { "Une exception est survenue lors de la demande de reset -> " +
                        Ex.Message + Environment.NewLine});
            }
        }

        // Reboot le CASH
        private void MenuReboot_Click(object sender, EventArgs e)
        {
            TRequete Requete = new TRequete();

            try
            {
                Requete.ID = "TEST";
                Requete.NumSequence = "123456";
                Requete.Type = 1; // Reboot

                // Same handling of request result, device answer and exception as MenuReset_Click,
                // this time for the power-control request.
                if (Glory.PowerControl(Requete))
                {
                    Log(new string[] { "Opération réussie : Code : " +
                                Glory.Reponse.Resultat.ToString() + " Message -> " + Glory.Reponse.Message + Environment.NewLine });

                    if (Glory.Reponse.Erreur == false)
                    {
                        Log(new string[] { "Réponse de l'appareil CASH." + Environment.NewLine + "Code N° " +
                                      Glory.Reponse.Resultat.ToString() + " Message : " + Glory.Reponse.Message + Environment.NewLine });
                    }
                    else
                    {
                        Log(new string[] { "Une erreur est survenue lors de la réponse de l'appareil CASH" + Environment.NewLine + "N° "
                                        + Glory.Reponse.Resultat.ToString() + " Message : " + Glory.Reponse.Message + Environment.NewLine });
                    }
                }
                else
                    Log(new string[] { "Un erreur est survenue : N° " + 
                            Glory.Reponse.Resultat.ToString() + " Message -> " + Glory.Reponse.Message + Environment.NewLine });
            }
            catch (Exception Ex)
            {
                Log(new string[] { "Une exception est survenue lors de la demande de PowerControl -> " +
                        Ex.Message + Environment.NewLine});
            }
        }
    }
}
