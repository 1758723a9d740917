/*
 * Exercises the main window the way a user would. The tests click buttons and menu items through
 * Banc, answer its message boxes, and check the Actif flag, which items are enabled, and the log
 * text. Activation and deactivation go through Basculer, which waits until both the flag and the
 * Configurer item show the new state. Tests that turn the module off turn it back on before they
 * return. The exception is the quit test, which ends with the window disposed and the Britelor
 * port closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TORRIZO.Tests
{
    // La fenêtre principale conduite par ses boutons et ses menus, comme par l'utilisateur.
    public class FichePrincipaleTests
    {
        /// <summary>
        /// The item is found by its designer field name, so renaming that field breaks the lookup;
        /// Enabled is read through Banc.UI.
        /// </summary>
        static bool Active(string Nom)
        {
            return Banc.UI(() => ((ToolStripItem)Banc.Champ(Banc.Fiche, Nom)).Enabled);
        }

        /// <summary>
        /// Configurer is enabled exactly when the module is inactive, so waiting on both confirms
        /// that the toggle finished and not just that the flag flipped.
        /// </summary>
        static void Basculer(bool Actif)
        {
            Banc.Cliquer(Banc.Fiche, "BModuleActif");
            Banc.Attendre(() => Banc.Fiche.Actif == Actif && Active("BConfigurer") != Actif);
        }

        [Fact]
        public void DemarrageActiveLeModuleContreLeCash()
        {
            // Startup messages are read from the log captured at startup, because other tests may
            // clear the live log.
            Assert.True(Banc.Fiche.Actif);
            string Journal = Banc.JournalDemarrage;
            Assert.Contains("ECOUTE EVENEMENT SUR LE PORT : " + Banc.PortCash + " SUR L'ADRESSE IP : 127.0.0.1", Journal);
            Assert.Contains("ACTIVATION DU SERVEUR TCP POUR BRITELOR SUR LE PORT : " + Banc.PortBritelor, Journal);
            Assert.Contains("Code retour : 0 Message : CODE RESULTAT: [0] : OK", Journal);
            Assert.True(Active("MenuTest"));
            Assert.False(Active("BConfigurer"));
        }

        [Fact]
        public void ModuleActifBasculeSansCashEtApresConfirmation()
        {
            // Un traitement en cours : la désactivation est demandée d'abord, et refusée ici
            Banc.Britelor("15;T;1");
            // While a cash-in is open, the toggle asks for confirmation first; answering No keeps
            // the module active. The cash-in is then ended and collected so later toggles find
            // nothing in progress.
            Banc.Cliquer(Banc.Fiche, "BModuleActif");
            Banc.RepondreMessage(DialogResult.No);
            Assert.True(Banc.Fiche.Actif);
            Banc.Britelor("17;T;1");
            Banc.Resultat();

            Basculer(false);
            Assert.Equal("Module inactif", Banc.UI(() => ((ToolStripItem)Banc.Champ(Banc.Fiche, "BModuleActif")).Text));
            Assert.False(Active("MenuTest"));
            // Once inactive, the Britelor TCP server is closed, so a connection is refused.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", Banc.PortBritelor));
            // A reset while inactive fails and is only logged, which the wait detects.
            Banc.Cliquer(Banc.Fiche, "MenuReset");
            Banc.Attendre(() => Banc.Journal().Contains("Une exception est survenue lors de la demande de reset"));

            // Sans Cash à l'adresse configurée, l'erreur est au journal et le module reste inactif
            Banc.EcrireConfiguration("127.0.0.1:1");
            Banc.Cliquer(Banc.Fiche, "BModuleActif");
            Banc.Attendre(() => Banc.Journal().Contains("Code retour : 501"));
            Assert.False(Banc.Fiche.Actif);

            Banc.EcrireConfiguration("127.0.0.1:" + Banc.PortSoap);
            Basculer(true);
            // Only the last ECOUTE EVENEMENT line is checked, so lines written by the failed
            // attempt cannot satisfy the wait.
            Banc.Attendre(() => Banc.Journal().Split('\n').Last(Ligne => Ligne.Contains("ECOUTE EVENEMENT")).Contains("SUR LE PORT"));
            // La nouvelle écoute démarre : aucune écoute de l'essai manqué ne garde le port
            System.Threading.Thread.Sleep(500);
            // A listener left over from the failed attempt would show up as an "in use" error
            // during this pause.
            Assert.DoesNotContain("in use", Banc.Journal());
        }

        [Fact]
        public void ConfigurerEcritLeFichierLuALActivationSuivante()
        {
            // Configurer is enabled only while the module is inactive.
            Basculer(false);
            Banc.Cliquer(Banc.Fiche, "BConfigurer");
            FicheConfiguration Configuration = Banc.FicheOuverte<FicheConfiguration>();
            // The form opens showing the values currently in the file.
            Assert.Equal("127.0.0.1:" + Banc.PortSoap, Banc.Texte(Configuration, "EAdresseIPCash"));
            Assert.Equal(Banc.PortBritelor, Banc.UI(() => (int)((NumericUpDown)Banc.Champ(Configuration, "ENumPortBritelor")).Value));
            Banc.UI(() => ((NumericUpDown)Banc.Champ(Configuration, "ETimeOutEvenement")).Value = 45);
            // ForcerReset is set before Valider so the written file records it.
            TLibrairie.ForcerReset = true;
            Banc.Cliquer(Configuration, "BValider");
            Banc.RepondreMessage(DialogResult.OK);
            Banc.Cliquer(Configuration, "BAnnuler");
            Banc.Attendre(() => !Banc.UI(() => Configuration.Visible));
            Assert.Contains("<TIMEOUT_EVENEMENT>45</TIMEOUT_EVENEMENT>", File.ReadAllText("TORRIZO.XML"));

            // Both values are changed in memory before activation, so 45 and true can only come
            // back by rereading TORRIZO.XML.
            TLibrairie.TimeOutEvenement = 30;
            TLibrairie.ForcerReset = false;
            Basculer(true);
            Assert.Equal(45, TLibrairie.TimeOutEvenement);
            Assert.True(TLibrairie.ForcerReset);
            TLibrairie.ForcerReset = false;
            // Rewrites the usual configuration so later tests start from the simulator's address.
            Banc.EcrireConfiguration("127.0.0.1:" + Banc.PortSoap);
        }

        [Fact]
        public void JournalPauseVidageEtFichier()
        {
            Banc.Cliquer(Banc.Fiche, "BPause");
            Banc.Attendre(() => Banc.Texte(Banc.Fiche, "BPause") == "Lecture");
            // Log runs on the UI thread; while paused, the text reaches the daily file under
            // LOG_CASH but not the on-screen log.
            Banc.UI(() => { Banc.Fiche.Log("ESSAI EN PAUSE" + Environment.NewLine); return 0; });
            Assert.DoesNotContain("ESSAI EN PAUSE", Banc.Journal());
            Assert.Contains("ESSAI EN PAUSE", File.ReadAllText(Path.Combine("LOG_CASH", "LOG_" + DateTime.Now.ToString("yyyyMMdd") + ".TXT")));
            Banc.Cliquer(Banc.Fiche, "BPause");
            Banc.Attendre(() => Banc.Texte(Banc.Fiche, "BPause") == "Pause");

            Banc.Cliquer(Banc.Fiche, "BClearLog");
            Banc.Attendre(() => Banc.Journal() == "");
        }

        [Fact]
        public void ResetEtRebootDuCash()
        {
            // The log accumulates across tests, so the baseline is taken first; reset and reboot
            // together must add at least two "Code : 0" successes.
            int Reussies = Banc.Lignes("Opération réussie : Code : ");
            Banc.Cliquer(Banc.Fiche, "MenuReset");
            Banc.Attendre(() => Banc.Journal().Contains("Code Status N° 1 Message : CODE STATUS [1] : LIBRE"));
            Banc.Cliquer(Banc.Fiche, "MenuReboot");
            Banc.Attendre(() => Banc.Lignes("Opération réussie : Code : 0") >= Reussies + 2);
        }

        [Fact]
        public void ZoneDeNotificationPuisQuitter()
        {
            FichePrincipale Fiche = Banc.Fiche;
            // Reducing hides the window; both the details menu item and a double-click on the tray
            // icon bring it back.
            Banc.Cliquer(Fiche, "BoutonReduire");
            Banc.Attendre(() => !Banc.UI(() => Fiche.Visible));
            Banc.Cliquer(Fiche, "montrerLesDétailsToolStripMenuItem");
            Banc.Attendre(() => Banc.UI(() => Fiche.Visible && Fiche.WindowState == FormWindowState.Normal));
            Banc.Cliquer(Fiche, "BoutonReduire");
            Banc.Attendre(() => !Banc.UI(() => Fiche.Visible));
            // The private double-click handler is invoked by reflection, with a null sender,
            // because the tray icon cannot be clicked from the test.
            Banc.UI(() => typeof(FichePrincipale).GetMethod("NotifyIcon_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Fiche, new object[] { null, EventArgs.Empty }));
            Banc.Attendre(() => Banc.UI(() => Fiche.Visible));

            // Un traitement en cours et la désactivation refusée : la fenêtre reste ouverte et active
            Banc.Britelor("15;T;1");
            // While a cash-in is open, quitting asks for confirmation; No keeps the window, keeps
            // the module active, and leaves only this form open.
            Banc.Cliquer(Fiche, "quitterToolStripMenuItem");
            Banc.RepondreMessage(DialogResult.No);
            Banc.Attendre(() => Banc.UI(() => Application.OpenForms.Count == 1));
            Assert.True(Fiche.Actif && !Fiche.IsDisposed);
            Banc.Britelor("17;T;1");
            Banc.Resultat();

            // With nothing in progress, quitting disposes the window, deactivates the module and
            // closes the Britelor port.
            Banc.Cliquer(Fiche, "quitterToolStripMenuItem");
            Banc.Attendre(() => Fiche.IsDisposed);
            Assert.False(Fiche.Actif);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", Banc.PortBritelor));
        }
    }
}
