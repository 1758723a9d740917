/*
 * Sends Britelor commands as ';'-separated frames through Banc.Britelor and checks the returned
 * fields against the simulated Cash. Commands that start an operation reply at once with 2 in the
 * first field. Their outcome is then collected with Banc.Resultat: 5 with False on success, 6 with
 * True and an error code on failure, and the command code in the second field. Stock is compared
 * through Banc.Nombre on inventories taken before and after, so each test checks only its own
 * difference.
 */
using System.Linq;
using Xunit;

namespace TORRIZO.Tests
{
    // Les commandes Britelor envoyées au serveur TCP de l'interface active, contre le simulateur.
    public class ServeurBritelorTests
    {
        [Fact]
        public void TestConnexion()
        {
            // Command 1 takes no further fields; code 1001 and the ready text follow the 1, 0,
            // False header.
            string[] Reponse = Banc.Britelor("1");
            Assert.Equal(new[] { "1", "0", "False", "1001", "LE SERVEUR EST PRET" }, Reponse.Take(5));

            // Un client qui ferme sans rien envoyer est libéré
            int Deconnectes = Banc.Lignes("CLIENT TCP BRITELOR DECONNECTE");
            // A client that connects and closes without sending anything must be released; the
            // disconnect count rising shows the server noticed.
            new System.Net.Sockets.TcpClient("127.0.0.1", Banc.PortBritelor).Close();
            Banc.Attendre(() => Banc.Lignes("CLIENT TCP BRITELOR DECONNECTE") > Deconnectes);
        }

        [Fact]
        public void EtatInterfaceDonneLeDernierResultatUneFois()
        {
            // Command 12 is accepted with 2, and its result carries the status text in field 6.
            // Asking with 3 afterwards gives 1007, because the last result is handed out only
            // once.
            Assert.Equal("2", Banc.Britelor("12;T;1")[0]);
            string[] Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "12", "False" }, Reponse.Take(3));
            Assert.Equal("CODE STATUS [1] : LIBRE", Reponse[6]);
            Assert.Equal(new[] { "7", "0", "False", "1007" }, Banc.Britelor("3").Take(4));
        }

        [Fact]
        public void Status()
        {
            string[] Reponse = Banc.Britelor("2;T;1;0;0");
            Assert.Equal(new[] { "5", "2", "False", "0", "CODE RESULTAT: [0] : OK", "1", "CODE STATUS [1] : LIBRE", "1000", "1" }, Reponse.Take(9));
            Assert.Equal(new[] { "1000", "2" }, Reponse.Skip(10).Take(2));
        }

        [Fact]
        public void InventaireRemplitLesTiroirsDesTypes3Et4()
        {
            string[] Reponse = Banc.Inventaire();
            Assert.Equal(new[] { "5", "4", "False", "0" }, Reponse.Take(4));
            // Tiroir 0 : tout l'argent du Cash ; tiroir 1 : l'argent à rendre, et les cassettes en cases 7 et 8
            Assert.Equal("20", Reponse[15 + 4]);
            Assert.Equal("CST", Reponse[66 + 7]);
            Assert.Equal("COFB", Reponse[90 + 8]);
            Assert.True(Banc.Nombre(Reponse, 1, 1000) > 0);
            // Drawer 0 includes drawer 1, so any count in drawer 1 cannot exceed the same count in
            // drawer 0.
            Assert.True(Banc.Nombre(Reponse, 0, 1000) >= Banc.Nombre(Reponse, 1, 1000));
        }

        [Fact]
        public void PaiementAvecRenduPuisPaiementAnnule()
        {
            string[] Avant = Banc.Inventaire();
            // Paying 1500 with two 1000 notes lists the two notes in drawer 0 and one 500 as
            // change in drawer 1, and field 13 repeats 1500.
            string[] Reponse = Banc.Britelor("6;T;1;1500");
            Assert.Equal(new[] { "2", "6", "False", "1", "DEMANDE D'ENCAISSEMENT TRANSMISE." }, Reponse.Take(5));
            Banc.Cash.Inserer("1000");
            // While the payment is still waiting for money, command 3 reports 1004, in progress,
            // instead of a result.
            Assert.Equal(new[] { "4", "6", "False", "1004", "TRAITEMENT EN COURS" }, Banc.Britelor("3").Take(5));
            Banc.Cash.Inserer("1000");
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "6", "False", "0" }, Reponse.Take(4));
            Assert.Equal("1500", Reponse[13]);
            Assert.Equal(2, Banc.Nombre(Reponse, 0, 1000));
            Assert.Equal(1, Banc.Nombre(Reponse, 1, 500));
            string[] Apres = Banc.Inventaire();
            // The stock gains the two deposited 1000 notes and loses the 500 given as change.
            Assert.Equal(Banc.Nombre(Avant, 1, 1000) + 2, Banc.Nombre(Apres, 1, 1000));
            Assert.Equal(Banc.Nombre(Avant, 1, 500) - 1, Banc.Nombre(Apres, 1, 500));

            // Cancelling with 7 after a 200 coin fails the operation with code 1 and returns the
            // coin, so the 200 stock ends where it started.
            Banc.Britelor("6;T;2;1500");
            Banc.Cash.Inserer("200");
            Assert.Equal(new[] { "2", "6", "False", "0" }, Banc.Britelor("7;T;2").Take(4));
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "6", "6", "True", "1", "CODE RESULTAT: [1] : ANNULATION" }, Reponse.Take(5));
            Assert.Equal(1, Banc.Nombre(Reponse, 1, 200));
            Assert.Equal(Banc.Nombre(Apres, 1, 200), Banc.Nombre(Banc.Inventaire(), 1, 200));
        }

        [Fact]
        public void CashInArreterPuisAnnuler()
        {
            string[] Avant = Banc.Inventaire();
            // Cash-in sets the shared processing type read through
            // TLibrairie.TypeTraitementEnCours.
            Assert.Equal(new[] { "2", "15", "False", "0" }, Banc.Britelor("15;T;1").Take(4));
            Assert.Equal("COMMENCER CASHIN", TEvenementCash.StrTraitementEnCours(TLibrairie.TypeTraitementEnCours));
            Banc.Cash.Inserer("2000 100");
            // La fin et l'annulation gardent le type du traitement commencé
            Assert.Equal(new[] { "2", "15" }, Banc.Britelor("16;T;1").Take(2));
            string[] Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "15", "False", "0" }, Reponse.Take(4));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 2000));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 100));
            // Notes kept by the cash-in join the drawer 1 stock.
            Assert.Equal(Banc.Nombre(Avant, 1, 2000) + 1, Banc.Nombre(Banc.Inventaire(), 1, 2000));

            Banc.Britelor("15;T;2");
            Banc.Cash.Inserer("500");
            // Cancelling with 17 still succeeds, and the 500 note appears both as deposited in
            // drawer 0 and as returned in drawer 1.
            Assert.Equal(new[] { "2", "15" }, Banc.Britelor("17;T;2").Take(2));
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "15", "False", "0" }, Reponse.Take(4));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 500));
            Assert.Equal(1, Banc.Nombre(Reponse, 1, 500));
        }

        [Fact]
        public void CashOutDonneCeQuiEstEnStockEtRefuseLeReste()
        {
            int Avant = Banc.Nombre(Banc.Inventaire(), 1, 1000);
            // Banc.Tiroir builds the drawer fields from seven note counts; the sixth position is
            // the 1000 note, as the result and the stock drop of one confirm.
            Assert.Equal(new[] { "2", "18" }, Banc.Britelor("18;T;1;" + Banc.Tiroir("0;0;0;0;0;1;0")).Take(2));
            string[] Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "18", "False", "0" }, Reponse.Take(4));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 1000));
            Assert.Equal(Avant - 1, Banc.Nombre(Banc.Inventaire(), 1, 1000));

            // Asking for one note of the first position cannot be served, so the result fails with
            // code 6, insufficient.
            Banc.Britelor("18;T;2;" + Banc.Tiroir("1;0;0;0;0;0;0"));
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "6", "18", "True", "6", "CODE RESULTAT: [6] : DENOMINATION [INSUFFISANT]" }, Reponse.Take(5));
        }

        [Fact]
        public void CollectePartielleVersLaCassettePuisRemiseAZeroDuCompteur()
        {
            string[] Avant = Banc.Inventaire();
            // Collecting two 500 notes to the cassette removes them from drawer 1 while drawer 0
            // is unchanged, and the counter at 66 + 8 + 7 = 81 rises by 2.
            Assert.Equal(new[] { "2", "8" }, Banc.Britelor("8;T;1;0;-1;1;" + Banc.Tiroir("0;0;0;0;0;0;2")).Take(2));
            string[] Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "8", "False", "0" }, Reponse.Take(4));
            Assert.Equal(2, Banc.Nombre(Reponse, 0, 500));
            string[] Apres = Banc.Inventaire();
            Assert.Equal(Banc.Nombre(Avant, 1, 500) - 2, Banc.Nombre(Apres, 1, 500));
            Assert.Equal(Banc.Nombre(Avant, 0, 500), Banc.Nombre(Apres, 0, 500));
            Assert.Equal(int.Parse(Avant[66 + 8 + 7]) + 2, int.Parse(Apres[66 + 8 + 7]));

            // Command 21 with 1 answers 5 at once and sets that counter back to 0.
            Assert.Equal(new[] { "5", "21", "False", "0" }, Banc.Britelor("21;T;1;1").Take(4));
            Assert.Equal("0", Banc.Inventaire()[66 + 8 + 7]);
        }

        [Fact]
        public void RemplissageParEntreeEtParCassette()
        {
            // An entrance refill ended with 10 leaves the note in drawer 0, while the one ended
            // with 11 shows it in drawer 1.
            Assert.Equal(new[] { "2", "9", "False", "0" }, Banc.Britelor("9;T;1").Take(4));
            Banc.Cash.Inserer("5000");
            Banc.Britelor("10;T;1");
            string[] Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "9", "False", "0" }, Reponse.Take(4));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 5000));

            Banc.Britelor("9;T;2");
            Banc.Cash.Inserer("5000");
            Banc.Britelor("11;T;2");
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "9", "False", "0" }, Reponse.Take(4));
            Assert.Equal(1, Banc.Nombre(Reponse, 1, 5000));

            // The cassette refill uses its own pair, 25 and 26, and counts two 1000 notes in
            // drawer 0.
            Assert.Equal(new[] { "2", "25", "False", "0" }, Banc.Britelor("25;T;3").Take(4));
            Banc.Cash.Inserer("1000 1000");
            Banc.Britelor("26;T;3");
            Reponse = Banc.Resultat();
            Assert.Equal(new[] { "5", "25", "False", "0" }, Reponse.Take(4));
            Assert.Equal(2, Banc.Nombre(Reponse, 0, 1000));
        }

        [Fact]
        public void ResetPowerControlEtReturnCash()
        {
            // Command 24 is started asynchronously and its result succeeds.
            Assert.Equal(new[] { "2", "24" }, Banc.Britelor("24;T;1;1").Take(2));
            Assert.Equal(new[] { "5", "24", "False", "0" }, Banc.Resultat().Take(4));
            // Sans argent déposé, il n'y a rien à rendre
            Assert.Equal(new[] { "2", "23" }, Banc.Britelor("23;T;1;0").Take(2));
            Assert.Equal(new[] { "6", "23", "True", "11" }, Banc.Resultat().Take(4));
        }

        [Fact]
        public void VerrouCompteurEtCapot()
        {
            // These four commands return their final result directly, with 5 and the command code,
            // so no Resultat call is needed.
            Assert.Equal(new[] { "5", "19", "False", "0" }, Banc.Britelor("19;T;1;1").Take(4));
            Assert.Equal(new[] { "5", "20", "False", "0" }, Banc.Britelor("20;T;1;1").Take(4));
            Assert.Equal(new[] { "5", "22", "False", "0" }, Banc.Britelor("22;T;1").Take(4));
            Assert.Equal(new[] { "5", "27", "False", "0" }, Banc.Britelor("27;T;1").Take(4));
        }

        [Fact]
        public void DenominationDesactiveeRefuseeAuDepot()
        {
            // Command 29 with the fifth note position set refuses the 2000 note on deposit while
            // the 1000 note is counted; command 28 with the same list lets 2000 in again.
            Assert.Equal(new[] { "5", "29", "False", "0" }, Banc.Britelor("29;T;1;" + Banc.Tiroir(StatusBillets: "0;0;0;0;1;0;0")).Take(4));
            Banc.Britelor("15;T;1");
            Banc.Cash.Inserer("2000 1000");
            Banc.Britelor("16;T;1");
            string[] Reponse = Banc.Resultat();
            Assert.Equal(0, Banc.Nombre(Reponse, 0, 2000));
            Assert.Equal(1, Banc.Nombre(Reponse, 0, 1000));

            Assert.Equal(new[] { "5", "28", "False", "0" }, Banc.Britelor("28;T;1;" + Banc.Tiroir(StatusBillets: "0;0;0;0;1;0;0")).Take(4));
            Banc.Britelor("15;T;2");
            Banc.Cash.Inserer("2000");
            Banc.Britelor("16;T;2");
            Assert.Equal(1, Banc.Nombre(Banc.Resultat(), 0, 2000));
        }

        [Fact]
        public void MessageInconnuEtTrameIncomplete()
        {
            // An unknown code gets reply type 10, code 1010 and 0 as the command.
            Assert.Equal(new[] { "10", "0", "True", "1010", "COMMANDE INCONNUE" }, Banc.Britelor("99;T;1").Take(5));
            // A status frame without its id fields raises an exception inside DemandeStatus,
            // reported as type 9 with code 1009 and the function name.
            string[] Reponse = Banc.Britelor("2;T");
            Assert.Equal("9", Reponse[0]);
            Assert.Equal("1009", Reponse[3]);
            Assert.StartsWith("EXCEPTION SUR FONCTION [TServeurBritelor.DemandeStatus]", Reponse[4]);
        }
    }
}
