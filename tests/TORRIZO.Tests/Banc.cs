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
        static Thread FilInterface;
        static readonly AutoResetEvent Demarrer = new AutoResetEvent(false), Creee = new AutoResetEvent(false);
        // Le journal de la fiche principale juste après son activation au démarrage
        public static string JournalDemarrage;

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
                "</PORT_BRITELOR><SAUVEGARDER_LOG>True</SAUVEGARDER_LOG></CONFIGURATION>");
        }

        // La fiche principale active, démarrée au premier appel ou après sa fermeture, toujours sur
        // le même fil d'interface comme dans le programme
        public static FichePrincipale Fiche
        {
            get
            {
                if (FFiche == null || FFiche.IsDisposed)
                {
                    SimulateurCash Demarre = Cash;
                    EcrireConfiguration("127.0.0.1:" + PortSoap);
                    if (FilInterface == null)
                    {
                        FilInterface = new Thread(delegate()
                        {
                            while (Demarrer.WaitOne())
                            {
                                FichePrincipale Nouvelle = new FichePrincipale();
                                FFiche = Nouvelle;
                                Creee.Set();
                                Application.Run(Nouvelle);
                            }
                        });
                        FilInterface.SetApartmentState(ApartmentState.STA);
                        FilInterface.IsBackground = true;
                        FilInterface.Start();
                    }
                    Demarrer.Set();
                    Creee.WaitOne();
                    Attendre(() => FFiche.Actif, 30);
                    Attendre(() => Journal().Contains("ECOUTE EVENEMENT SUR LE PORT"));
                    JournalDemarrage = Journal();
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

        // Nombre de lignes du journal qui contiennent le texte
        public static int Lignes(string Texte)
        {
            return Journal().Split('\n').Count(Ligne => Ligne.Contains(Texte));
        }

        public static T FicheOuverte<T>(Func<T, bool> Condition = null) where T : Form
        {
            T Trouvee = null;
            Attendre(() => (Trouvee = UI(() => Application.OpenForms.OfType<T>().FirstOrDefault(F => F.Visible && (Condition == null || Condition(F))))) != null);
            return Trouvee;
        }

        // Répond à la boîte de message ouverte par l'interface
        public static void RepondreMessage(DialogResult Reponse)
        {
            Form Boite = FicheOuverte<Form>(F => F.GetType().Name == "MessageBoxForm");
            UI(() => Boite.DialogResult = Reponse);
        }

        // Un message d'évènement envoyé à l'écoute de l'interface comme par le Cash, hors opération du
        // simulateur qui garde alors sa connexion ; l'écoute se relance après chaque client et perd
        // une connexion arrivée pendant ce temps, alors le message est renvoyé tant que son effet
        // n'est pas vu.
        public static void EnvoyerEvenement(string Corps, Func<bool> Effet)
        {
            Attendre(delegate
            {
                Thread.Sleep(1500);
                try
                {
                    using (TcpClient Client = new TcpClient("127.0.0.1", PortCash))
                    {
                        byte[] Octets = Encoding.ASCII.GetBytes("<?xml version=\"1.0\"?><n:BbxEventRequest xmlns:n=\"http://torrizo.local/BrueBox\">" + Corps + "</n:BbxEventRequest>\0");
                        Client.GetStream().Write(Octets, 0, Octets.Length);
                    }
                    for (int i = 0; i < 30 && !Effet(); i++)
                        Thread.Sleep(100);
                }
                catch (SocketException)
                {
                }
                return Effet();
            }, 30);
            // L'écoute relancée avant la suite, pour que la connexion suivante du simulateur soit servie
            Attendre(() => Journal().Split('\n').Last(Ligne => Ligne.Contains("ECOUTE EVENEMENT")).Contains("SUR LE PORT"));
            Thread.Sleep(200);
        }

        // Un tiroir en 45 champs : noms, nombres et états des 7 billets puis des 8 pièces
        public static string Tiroir(string Billets = "0;0;0;0;0;0;0", string Pieces = "0;0;0;0;0;0;0;0", string StatusBillets = "0;0;0;0;0;0;0", string StatusPieces = "0;0;0;0;0;0;0;0")
        {
            return "500;200;100;50;20;10;5;" + Billets + ";" + StatusBillets + ";2;1;0.5;0.2;0.1;0.05;0.02;0.01;" + Pieces + ";" + StatusPieces;
        }

        // Nombre d'une valeur faciale (en centimes) dans un tiroir (0 ou 1) d'une réponse Britelor
        public static int Nombre(string[] Reponse, int NumeroTiroir, int Valeur)
        {
            int Debut = 15 + 51 * NumeroTiroir;
            int Billet = Array.IndexOf(new int[] { 50000, 20000, 10000, 5000, 2000, 1000, 500 }, Valeur);
            int Piece = Array.IndexOf(new int[] { 200, 100, 50, 20, 10, 5, 2, 1 }, Valeur);
            return int.Parse(Reponse[Billet >= 0 ? Debut + 8 + Billet : Debut + 33 + Piece]);
        }

        // Etat de l'interface (3) une fois le traitement terminé
        public static string[] Resultat()
        {
            string[] Reponse = null;
            Attendre(() => (Reponse = Britelor("3"))[0] != "4");
            return Reponse;
        }

        public static string[] Inventaire()
        {
            return Britelor("4;T;1;0");
        }

        // Une trame Britelor sur une connexion, et sa réponse coupée en champs
        public static string[] Britelor(string Trame)
        {
            Assert.True(Fiche.Actif);
            using (TcpClient Client = new TcpClient("127.0.0.1", PortBritelor))
            {
                byte[] Octets = Encoding.ASCII.GetBytes(Trame + "\n");
                Client.GetStream().Write(Octets, 0, Octets.Length);
                StreamReader Lecteur = new StreamReader(Client.GetStream(), Encoding.ASCII);
                string[] Reponse = Lecteur.ReadLine().Split(';');
                // Chaque connexion écrit au journal par le fil d'interface, lent sous Mono : attendre
                // qu'il suive, sinon l'écoute des évènements, qui écrit aussi, se relance en retard
                // et le simulateur perd les évènements envoyés entre-temps
                UI(() => 0);
                return Reponse;
            }
        }
    }
}
