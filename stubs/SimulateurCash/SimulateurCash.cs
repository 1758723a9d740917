// Stand-in for the cash machine (note unit RBW, devid 1; coin unit RCW, devid 2), not the real
// device. It serves on 127.0.0.1 the SOAP operations that TORRIZO's web-service client calls,
// keeps an inventory per denomination and computes each reply from it, and pushes the machine's
// events (BbxEventRequest, each ended by a 0 byte) to the address and port that registered.
// The cash a customer inserts comes from standard input, one line per insertion of face values in
// cents (for example "2000 500 200"), or from Inserer. Lock, unlock and the exit cover are only
// acknowledged: there is no mechanism behind them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class SimulateurCash
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://torrizo.local/BrueBox";
        // Valeurs faciales en centimes : billets (devid 1) puis pièces (devid 2), en ordre décroissant
        static readonly int[] Billets = { 50000, 20000, 10000, 5000, 2000, 1000, 500 };
        static readonly int[] Pieces = { 200, 100, 50, 20, 10, 5, 2, 1 };
        static readonly int[] UnitesPieces = { 4043, 4044, 4045, 4046, 4047, 4048, 4054, 4055 };
        // Codes résultat et codes status de TGlory
        const int Complet = 0, Annule = 1, Reinitialise = 2, Insuffisant = 6, Exclusif = 11, Parametre = 98;
        const int Libre = 1, AttenteDepot = 3, ComptageDepot = 4, AttenteRemplissage = 16, ComptageRemplissage = 17;

        readonly object Verrou = new object();
        readonly HttpListener Ecouteur = new HttpListener();
        readonly BlockingCollection<string> Evenements = new BlockingCollection<string>();
        // Stock : l'argent des recycleurs, rendu possible ; Cassette : l'argent collecté
        readonly Dictionary<int, int> Stock = new Dictionary<int, int>();
        readonly Dictionary<int, int> Cassette = new Dictionary<int, int>();
        readonly HashSet<int> Desactives = new HashSet<int>();
        // Opération en cours : null, Change, Cashin, Entrance ou Cassette, et l'argent compté
        string Session;
        Dictionary<int, int> Compte = new Dictionary<int, int>();
        int Du;
        XElement FinChange;
        int CodeStatus = Libre;
        string AdresseEvenement;
        int PortEvenement;
        TcpClient Client;

        public static void Main(string[] args)
        {
            SimulateurCash Simulateur = new SimulateurCash(args.Length > 0 ? int.Parse(args[0]) : 8731);
            Console.WriteLine("SIMULATEUR CASH PRET. Une ligne par insertion, valeurs en centimes (ex. 2000 500 200).");
            string Ligne;
            while ((Ligne = Console.ReadLine()) != null)
                Simulateur.Inserer(Ligne);
            Thread.Sleep(Timeout.Infinite);
        }

        public SimulateurCash(int Port)
        {
            foreach (int fv in Billets.Concat(Pieces))
            {
                // The starting stock is fixed here: none of the 500 and 200 euro notes, 10 of each
                // note from 100 down to 5 euros, and 20 of each coin. A real machine instead
                // reports the notes and coins it actually holds.
                Stock[fv] = fv > 10000 ? 0 : fv >= 500 ? 10 : 20;
                Cassette[fv] = 0;
            }
            Ecouteur.Prefixes.Add("http://127.0.0.1:" + Port + "/axis2/services/BrueBoxService/");
            Ecouteur.Start();
            Demarrer(delegate
            {
                while (true)
                {
                    HttpListenerContext Contexte = Ecouteur.GetContext();
                    Demarrer(delegate { Repondre(Contexte); });
                }
            });
            Demarrer(EnvoyerEvenements);
        }

        static void Demarrer(ThreadStart Fonction)
        {
            new Thread(delegate() { try { Fonction(); } catch (Exception E) { Console.WriteLine("ERREUR : " + E.Message); } }) { IsBackground = true }.Start();
        }

        // Une insertion du client : l'argent est compté dans l'opération en cours
        public void Inserer(string Ligne)
        {
            lock (Verrou)
            {
                int Unite = 0, fv;
                foreach (string Valeur in Ligne.Split(new char[] { ' ', ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Session == null || !int.TryParse(Valeur, out fv) || !Stock.ContainsKey(fv) || Desactives.Contains(fv))
                    {
                        Console.WriteLine("REFUSE : " + Valeur);
                        continue;
                    }
                    Compte[fv] = (Compte.ContainsKey(fv) ? Compte[fv] : 0) + 1;
                    Unite = fv >= 500 ? 1 : 2;
                }
                if (Unite == 0)
                    return;
                bool Remplissage = Session == "Entrance" || Session == "Cassette";
                Evenement(E("GlyCashierEvent", new XAttribute("devid", Unite),
                    E(Remplissage ? "eventReplenishCountChange" : "eventDepositCountChange", Compte.Select(d => Denomination(d.Key, d.Value)))));
                // Le montant compté part en dernier : les fiches de test affichent celui du dernier évènement
                CodeStatus = Remplissage ? ComptageRemplissage : ComptageDepot;
                EvenementStatus();
                Console.WriteLine(Session + " : " + Total(Compte) + " compté");
                if (Session == "Change" && Total(Compte) >= Du)
                {
                    Ajouter(Stock, Compte, 1);
                    Dictionary<int, int> Rendu = Monnaie(Total(Compte) - Du);
                    if (Rendu == null)
                    {
                        Ajouter(Stock, Compte, -1);
                        TerminerChange(Insuffisant);
                    }
                    else
                    {
                        Ajouter(Stock, Rendu, -1);
                        TerminerChange(Complet, Rendu);
                    }
                }
            }
        }

        void Repondre(HttpListenerContext Contexte)
        {
            try
            {
                XElement Requete = XDocument.Load(Contexte.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                string Operation = Requete.Name.LocalName.Replace("Request", "");
                XElement Reponse;
                lock (Verrou)
                    Reponse = Traiter(Operation, Requete);
                Reponse.Name = Ns + (Operation + "Response");
                Console.WriteLine(Operation + " -> " + (string)Reponse.Attribute("result"));
                byte[] Octets = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XElement(Soap + "Body", Reponse)).ToString(SaveOptions.DisableFormatting));
                Contexte.Response.ContentType = "text/xml; charset=utf-8";
                Contexte.Response.OutputStream.Write(Octets, 0, Octets.Length);
            }
            catch (Exception E)
            {
                Console.WriteLine("DEMANDE ILLISIBLE : " + E.Message);
                Contexte.Response.StatusCode = 500;
            }
            Contexte.Response.Close();
        }

        XElement Traiter(string Operation, XElement Requete)
        {
            XElement Cash = Requete.Element(Ns + "Cash");
            switch (Operation)
            {
                case "RegisterEvent":
                    AdresseEvenement = (string)Requete.Element(Ns + "Url");
                    PortEvenement = int.Parse((string)Requete.Element(Ns + "Port"));
                    return Resultat(Complet);
                case "UnRegisterEvent":
                    AdresseEvenement = null;
                    return Resultat(Complet);
                case "Status":
                    return Resultat(Complet, Statut());
                case "Inventory":
                    string Type = Option(Requete, "Option");
                    return Resultat(Complet, Type == "2" ? null : Especes("3", Stock.ToDictionary(d => d.Key, d => d.Value + Cassette[d.Key])),
                        Type == "1" ? null : Especes("4", Stock), Unites(1), Unites(2));
                case "LockUnit":
                case "UnLockUnit":
                case "OpenExitCover":
                case "CloseExitCover":
                    Console.WriteLine(Operation + " " + Option(Requete, "Option") + " : acquitté");
                    return Resultat(Complet);
                case "CounterClear":
                    foreach (int fv in Pieces.Concat(Billets).Where(fv => Option(Requete, "Option") != (fv >= 500 ? "2" : "1")))
                        Cassette[fv] = 0;
                    return Resultat(Complet);
                case "EnableDenom":
                case "DisableDenom":
                    foreach (int fv in LireEspeces(Cash).Keys)
                        if (Operation == "EnableDenom") Desactives.Remove(fv); else Desactives.Add(fv);
                    return Resultat(Complet);
                case "Change":
                    int Montant;
                    if (!int.TryParse((string)Requete.Element(Ns + "Amount"), out Montant) || Montant <= 0)
                        return Resultat(Parametre);
                    if (!Commencer(Operation, AttenteDepot))
                        return Resultat(Exclusif);
                    Du = Montant;
                    FinChange = null;
                    while (FinChange == null)
                        Monitor.Wait(Verrou);
                    return FinChange;
                case "ChangeCancel":
                    if (Session != "Change")
                        return Resultat(Exclusif);
                    // L'encaissement se termine une fois le dépôt rendu au client, après cette réponse
                    Demarrer(delegate
                    {
                        Thread.Sleep(300);
                        lock (Verrou)
                            if (Session == "Change")
                                TerminerChange(Annule);
                    });
                    return Resultat(Complet);
                case "StartCashin":
                    return Resultat(Commencer("Cashin", AttenteDepot) ? Complet : Exclusif);
                case "StartReplenishmentFromEntrance":
                    return Resultat(Commencer("Entrance", AttenteRemplissage) ? Complet : Exclusif);
                case "StartReplenishmentFromCassette":
                    return Resultat(Commencer("Cassette", AttenteRemplissage) ? Complet : Exclusif);
                case "EndCashin":
                    return Ranger("Cashin");
                case "EndReplenishmentFromEntrance":
                    return Ranger("Entrance");
                case "EndReplenishmentFromCassette":
                    return Ranger("Cassette");
                case "CashinCancel":
                    return Rendre("Cashin");
                case "ReplenishmentFromEntranceCancel":
                    return Rendre("Entrance");
                case "Cashout":
                case "Collect":
                    if (Session != null)
                        return Resultat(Exclusif);
                    // Collecte partielle : les quantités demandées ; sinon tout le stock
                    Dictionary<int, int> Sortie = Operation == "Collect" && Option(Requete, "Partial") != "1" ? new Dictionary<int, int>(Stock) : LireEspeces(Cash);
                    if (Sortie.Any(d => d.Value > Stock[d.Key]))
                        return Resultat(Insuffisant);
                    Ajouter(Stock, Sortie, -1);
                    // Collecte vers la cassette (option 0), sinon vers la sortie
                    if (Operation == "Collect" && Option(Requete, "Option") == "0")
                        Ajouter(Cassette, Sortie, 1);
                    return Resultat(Complet, Especes((string)Cash.Attribute("type"), Sortie));
                case "ReturnCash":
                    if (Session == null)
                        return Resultat(Exclusif);
                    Compte.Clear();
                    EvenementStatus();
                    return Resultat(Complet);
                case "Reset":
                case "PowerControl":
                    if (Session == "Change")
                        TerminerChange(Reinitialise);
                    Finir();
                    return Resultat(Complet, Statut());
                default:
                    return Resultat(Parametre);
            }
        }

        bool Commencer(string Nom, int Status)
        {
            if (Session != null)
                return false;
            Session = Nom;
            Compte = new Dictionary<int, int>();
            CodeStatus = Status;
            EvenementStatus();
            return true;
        }

        void Finir()
        {
            Session = null;
            Compte = new Dictionary<int, int>();
            CodeStatus = Libre;
            EvenementStatus();
        }

        // Fin d'un encaissement : sans rendu, le dépôt est rendu au client
        void TerminerChange(int Code, Dictionary<int, int> Rendu = null)
        {
            Dictionary<int, int> Depot = Compte;
            Finir();
            FinChange = Resultat(Code, Statut(), E("Amount", Du), E("ManualDeposit", 0), Especes("1", Depot), Especes("2", Rendu ?? Depot));
            Monitor.PulseAll(Verrou);
        }

        // Fin d'un cash in ou d'un remplissage : l'argent compté entre dans le stock
        XElement Ranger(string Nom)
        {
            if (Session != Nom)
                return Resultat(Exclusif);
            Dictionary<int, int> Depot = Compte;
            Ajouter(Stock, Depot, 1);
            Finir();
            return Resultat(Complet, Especes("1", Depot), E("ManualDeposit", 0));
        }

        // Annulation : l'argent compté est rendu, le stock ne change pas
        XElement Rendre(string Nom)
        {
            if (Session != Nom)
                return Resultat(Exclusif);
            Dictionary<int, int> Depot = Compte;
            Finir();
            return Resultat(Complet, Especes("1", Depot), Especes("2", Depot), E("ManualDeposit", 0));
        }

        Dictionary<int, int> Monnaie(int Montant)
        {
            Dictionary<int, int> Rendu = new Dictionary<int, int>();
            foreach (int fv in Billets.Concat(Pieces))
            {
                int Nombre = Math.Min(Montant / fv, Stock[fv]);
                if (Nombre > 0)
                    Rendu[fv] = Nombre;
                Montant -= Nombre * fv;
            }
            return Montant == 0 ? Rendu : null;
        }

        static void Ajouter(Dictionary<int, int> Contenu, Dictionary<int, int> Especes, int Sens)
        {
            foreach (KeyValuePair<int, int> d in Especes)
                Contenu[d.Key] += Sens * d.Value;
        }

        static int Total(Dictionary<int, int> Contenu)
        {
            return Contenu.Sum(d => d.Key * d.Value);
        }

        static int Niveau(int Nombre)
        {
            return Nombre == 0 ? 0 : Nombre < 5 ? 1 : Nombre < 90 ? 2 : Nombre < 100 ? 3 : 4;
        }

        static XElement E(string Nom, params object[] Contenu)
        {
            return new XElement(Ns + Nom, Contenu);
        }

        static XElement Resultat(int Code, params object[] Contenu)
        {
            return E("Response", new XAttribute("result", Code), Contenu);
        }

        static string Option(XElement Requete, string Nom)
        {
            XElement Element = Requete.Element(Ns + Nom);
            return Element == null ? null : (string)Element.Attribute("type");
        }

        Dictionary<int, int> LireEspeces(XElement Cash)
        {
            Dictionary<int, int> Especes = new Dictionary<int, int>();
            foreach (XElement d in Cash.Elements(Ns + "Denomination"))
            {
                int fv = int.Parse((string)d.Attribute("fv"));
                if (Stock.ContainsKey(fv))
                    Especes[fv] = int.Parse((string)d.Element(Ns + "Piece"));
            }
            return Especes;
        }

        static XElement Denomination(int fv, int Nombre)
        {
            return E("Denomination", new XAttribute("cc", "EUR"), new XAttribute("fv", fv), new XAttribute("rev", 0),
                new XAttribute("devid", fv >= 500 ? 1 : 2), E("Piece", Nombre), E("Status", Niveau(Nombre)));
        }

        static XElement Especes(string Type, Dictionary<int, int> Contenu)
        {
            return E("Cash", new XAttribute("type", Type), Contenu.Select(d => Denomination(d.Key, d.Value)));
        }

        // Unités : billets en recycleur (4043) et en cassette (4056) ; une unité par pièce et le trop-plein (4084)
        // Une unité ne liste que les valeurs qu'elle contient : vide, elle n'a pas de Denomination
        XElement Unites(int Devid)
        {
            XElement Liste = E("CashUnits", new XAttribute("devid", Devid));
            if (Devid == 1)
                Liste.Add(Unite(4043, Billets, Stock), Unite(4056, Billets, Cassette));
            else
            {
                for (int i = 0; i < Pieces.Length; i++)
                    Liste.Add(Unite(UnitesPieces[i], new int[] { Pieces[i] }, Stock));
                Liste.Add(Unite(4084, Pieces, Cassette));
            }
            return Liste;
        }

        static XElement Unite(int Numero, int[] Valeurs, Dictionary<int, int> Contenu)
        {
            return E("CashUnit", new XAttribute("unitno", Numero), new XAttribute("st", Niveau(Valeurs.Sum(fv => Contenu[fv]))),
                new XAttribute("nf", 90), new XAttribute("ne", 5), new XAttribute("max", 100), Valeurs.Where(fv => Contenu[fv] > 0).Select(fv => Denomination(fv, Contenu[fv])));
        }

        XElement Statut()
        {
            int Etat = Session == null ? 1000 : Session == "Change" || Session == "Cashin" ? 2000 : 4000;
            return E("Status", E("Code", CodeStatus),
                E("DevStatus", new XAttribute("devid", 1), new XAttribute("st", Etat), new XAttribute("val", 0)),
                E("DevStatus", new XAttribute("devid", 2), new XAttribute("st", Etat), new XAttribute("val", 0)));
        }

        void EvenementStatus()
        {
            Evenement(E("StatusChangeEvent", E("Status", CodeStatus), E("Amount", Total(Compte)), E("Error", 0)));
        }

        void Evenement(XElement Contenu)
        {
            if (AdresseEvenement != null)
                Evenements.Add("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new XElement(Ns + "BbxEventRequest",
                    new XAttribute(XNamespace.Xmlns + "n", Ns), Contenu).ToString(SaveOptions.DisableFormatting));
        }

        // Envoie les évènements dans l'ordre. Pendant une opération la connexion reste ouverte, avec un
        // HeartBeat toutes les 10 secondes ; sinon elle est fermée après une seconde sans évènement,
        // ce qui libère l'écoute de l'interface. Celle-ci se relance après chaque client et perd une
        // connexion arrivée avant qu'elle ne s'arrête, donc une nouvelle connexion attend 3 secondes.
        void EnvoyerEvenements()
        {
            DateTime Fermeture = DateTime.MinValue;
            while (true)
            {
                string Message;
                if (!Evenements.TryTake(out Message, Session == null ? 1000 : 10000))
                {
                    if (Session != null)
                        Evenement(E("HeartBeatEvent"));
                    else if (Client != null)
                    {
                        Client.Close();
                        Client = null;
                        Fermeture = DateTime.Now;
                    }
                    continue;
                }
                for (int Essai = 0; Essai < 50 && AdresseEvenement != null; Essai++)
                {
                    try
                    {
                        if (Client == null || (Client.Client.Poll(0, SelectMode.SelectRead) && Client.Available == 0))
                        {
                            if (Client != null)
                                Client.Close();
                            Client = null;
                            TimeSpan Attente = Fermeture.AddSeconds(3) - DateTime.Now;
                            if (Attente > TimeSpan.Zero)
                                Thread.Sleep(Attente);
                            Client = new TcpClient(AdresseEvenement, PortEvenement);
                        }
                        byte[] Octets = Encoding.UTF8.GetBytes(Message + "\0");
                        Client.GetStream().Write(Octets, 0, Octets.Length);
                        break;
                    }
                    catch (Exception)
                    {
                        Client = null;
                        Fermeture = DateTime.Now;
                        Thread.Sleep(200);
                    }
                }
            }
        }
    }
}
