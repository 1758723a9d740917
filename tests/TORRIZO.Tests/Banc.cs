using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORRIZO.Tests
{
    // Banc d'essai : l'interface démarrée comme par son exécutable, sur son propre fil d'interface,
    // contre le simulateur du Cash, avec un TORRIZO.XML qui les relie sur cette machine.
    public class Banc
    {
        public const int PortSoap = 18731, PortCash = 15561, PortBritelor = 16212;
        static SimulateurCash Simulateur;
        static FichePrincipale FFiche;

        public static SimulateurCash Cash
        {
            get
            {
                if (Simulateur == null)
                    Simulateur = new SimulateurCash(PortSoap);
                return Simulateur;
            }
        }

        public static void EcrireConfiguration(string AdresseCash)
        {
            File.WriteAllText("TORRIZO.XML", "<CONFIGURATION><ADRESSE_IP_CASH>" + AdresseCash + "</ADRESSE_IP_CASH><PORT_CASH>" + PortCash +
                "</PORT_CASH><ADRESSE_IP_ATTENTE_CASH>127.0.0.1</ADRESSE_IP_ATTENTE_CASH><PORT_BRITELOR>" + PortBritelor +
                "</PORT_BRITELOR><TRACE_EVENEMENT_CASH>True</TRACE_EVENEMENT_CASH><SAUVEGARDER_LOG>True</SAUVEGARDER_LOG></CONFIGURATION>");
        }

        // La fiche principale active, démarrée au premier appel ou après sa fermeture
        public static FichePrincipale Fiche
        {
            get
            {
                if (FFiche == null || FFiche.IsDisposed)
                {
                    SimulateurCash Demarre = Cash;
                    EcrireConfiguration("127.0.0.1:" + PortSoap);
                    FichePrincipale Nouvelle = null;
                    ManualResetEvent Creee = new ManualResetEvent(false);
                    Thread Fil = new Thread(delegate()
                    {
                        Nouvelle = new FichePrincipale();
                        Creee.Set();
                        Application.Run(Nouvelle);
                    });
                    Fil.SetApartmentState(ApartmentState.STA);
                    Fil.IsBackground = true;
                    Fil.Start();
                    Creee.WaitOne();
                    FFiche = Nouvelle;
                    Attendre(() => FFiche.Actif, 30);
                }
                return FFiche;
            }
        }

        public static void Attendre(Func<bool> Condition, int Secondes = 15)
        {
            DateTime Fin = DateTime.Now.AddSeconds(Secondes);
            while (!Condition())
            {
                Assert.True(DateTime.Now < Fin, "délai dépassé");
                Thread.Sleep(50);
            }
        }

        // Exécute sur le fil de l'interface et attend le résultat
        public static T UI<T>(Func<T> Fonction)
        {
            return (T)Fiche.Invoke(Fonction);
        }

        // Clic sans attendre : le bouton peut ouvrir une fiche modale ou boucler
        public static void Cliquer(object Fiche, string Nom)
        {
            object Element = Champ(Fiche, Nom);
            FFiche.BeginInvoke((MethodInvoker)delegate
            {
                if (Element is ToolStripItem) ((ToolStripItem)Element).PerformClick(); else ((Button)Element).PerformClick();
            });
        }

        public static object Champ(object Objet, string Nom)
        {
            return Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(Objet);
        }

        public static string Texte(object Fiche, string Nom)
        {
            return UI(() => ((Control)Champ(Fiche, Nom)).Text);
        }

        public static string Journal()
        {
            return Texte(Fiche, "Journal");
        }

        public static T FicheOuverte<T>() where T : Form
        {
            T Trouvee = null;
            Attendre(() => (Trouvee = UI(() => Application.OpenForms.OfType<T>().FirstOrDefault())) != null);
            return Trouvee;
        }

        // Une trame Britelor sur une connexion, et sa réponse coupée en champs
        public static string[] Britelor(string Trame)
        {
            using (TcpClient Client = new TcpClient("127.0.0.1", PortBritelor))
            {
                byte[] Octets = Encoding.ASCII.GetBytes(Trame + "\n");
                Client.GetStream().Write(Octets, 0, Octets.Length);
                StreamReader Lecteur = new StreamReader(Client.GetStream(), Encoding.ASCII);
                return Lecteur.ReadLine().Split(';');
            }
        }
    }
}
