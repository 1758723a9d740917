/*
 * Drives Cash events into the interface and checks two outcomes: the UDP frames forwarded to the
 * Britelor PC, and the Glory result fields and status texts of the main window. The forwarding
 * test binds a loopback UDP listener and registers its address and port with Britelor command 13.
 * It then reads one datagram per processed message through Recevoir. The other tests push raw XML
 * events with Banc.EnvoyerEvenement and wait on a visible effect before asserting. Tests that
 * change the static TLibrairie flags restore them in a finally block, because those flags are
 * shared with every later test.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace TORRIZO.Tests
{
    // Les évènements du Cash reçus sur l'écoute de l'interface, et leur transmission au PC Britelor.
    public class EvenementCashTests
    {
        /// <summary>
        /// The same port is bound below and sent to the interface in command 13, so the two must
        /// agree; binding fails if something else already holds it.
        /// </summary>
        const int PortUDP = 16213;

        /// <summary>
        /// Reads one datagram and decodes it as ASCII. When the caller's receive timeout expires,
        /// the SocketException becomes null, so Assert.Null can express that no frame was sent.
        /// </summary>
        static string Recevoir(UdpClient Udp)
        {
            // Receive needs a ref endpoint; the sender address it fills in is not used.
            IPEndPoint Source = null;
            try
            {
                return Encoding.ASCII.GetString(Udp.Receive(ref Source));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        [Fact]
        public void TransmissionDesEvenementsAuPCBritelor()
        {
            // The socket is bound before command 13 so the first frames have a listener to land
            // on; the using frees the port at the end.
            using (UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, PortUDP)))
            {
                // Each Recevoir waits at most five seconds, so each Assert.Null check below costs
                // that full wait.
                Udp.Client.ReceiveTimeout = 5000;
                // Command 13 carries the target as address;port; only the first three reply fields
                // are pinned.
                Assert.Equal(new[] { "2", "0", "False" }, Banc.Britelor("13;127.0.0.1;" + PortUDP).Take(3));
                Banc.Britelor("15;T;1");
                // Chaque message traité part en une trame : évènement, état, ..., le montant en 11e champ
                Assert.StartsWith("1;3;0;0;0;0;15;ATTENTE DEPOT,DEPOSIT WAIT;;;0;0;", Recevoir(Udp));
                // One insertion of 1000 yields two frames in this order: the deposit-count event,
                // then the counting state with 1000 in the amount field.
                Banc.Cash.Inserer("1000");
                // Joining the expected fields with ';' keeps the many empty fields countable; here
                // the 19th field is 10 and the amount field is 0.
                Assert.StartsWith(string.Join(";", "2", "0", "10", "0", "0", "0", "15", "", "Deposit count changer ", "", "0", "", "", "", "", "", "", "", "10;"), Recevoir(Udp));
                Assert.StartsWith("1;4;0;0;0;0;15;COMPTAGE DEPOT,DEPOSIT COUNTING;;;1000;", Recevoir(Udp));
                Banc.Britelor("17;T;1");
                Assert.StartsWith("1;1;", Recevoir(Udp));
                Banc.Resultat();
                // Un HeartBeat n'est pas transmis
                int Clients = Banc.Lignes("CLIENT EVENEMENT DECONNECTE");
                // No frame follows a heartbeat, so the wait condition is a rise in the event
                // client's disconnect log count, which shows the heartbeat was handled.
                Banc.EnvoyerEvenement("<n:HeartBeatEvent/>", () => Banc.Lignes("CLIENT EVENEMENT DECONNECTE") > Clients);
                Assert.Null(Recevoir(Udp));

                // After command 14, a full second cash-in produces no frame, so 14 ends the
                // forwarding that 13 set up.
                Assert.Equal("2", Banc.Britelor("14")[0]);
                Banc.Britelor("15;T;2");
                Banc.Britelor("17;T;2");
                Banc.Resultat();
                Assert.Null(Recevoir(Udp));
            }
        }

        [Fact]
        public void ChangementDeStatusDonneLeMontantEtLInstruction()
        {
            // Status 17 with Amount 4500: the wait is on the instruction text for that status, and
            // the amount then comes back as the string "4500" in Info.
            Banc.EnvoyerEvenement("<n:StatusChangeEvent><n:Status>17</n:Status><n:Amount>4500</n:Amount><n:Error>0</n:Error></n:StatusChangeEvent>",
                () => Banc.Texte(Banc.Fiche, "EInstruction") == "CALCUL DU MONTANT DE REMPLISSAGE,CALCULATING REPLENISH AMOUNT");
            Assert.Equal(17, Banc.Fiche.Glory.ResultatEvenement.AppareilCode);
            Assert.Equal("4500", Banc.Fiche.Glory.ResultatEvenement.Info);
        }

        [Fact]
        public void GlyCashierRempliLeTiroir0EtLEtatDeLUnite()
        {
            // A coin event (devid 2) with Piece 3 lands in slot 0 of drawer 0's RCW100_Piece, and
            // that slot's Nom is "2".
            Banc.EnvoyerEvenement("<n:GlyCashierEvent devid=\"2\"><n:eventDepositCountChange><n:Denomination cc=\"EUR\" fv=\"200\" rev=\"0\" devid=\"2\"><n:Piece>3</n:Piece><n:Status>0</n:Status></n:Denomination></n:eventDepositCountChange></n:GlyCashierEvent>",
                () => Banc.Fiche.Glory.ResultatEvenement.Tiroir[0].RCW100_Piece.Piece[0] == 3);
            Assert.Equal("2", Banc.Fiche.Glory.ResultatEvenement.Tiroir[0].RCW100_Piece.Nom[0]);
            Assert.Equal("Deposit count change ", Banc.Texte(Banc.Fiche, "EPieceStatus"));

            // A note event (devid 1) reporting full at position 2 sets EBilletStatus and the
            // permanent reply's RBWCode to the full-status constant.
            Banc.EnvoyerEvenement("<n:GlyCashierEvent devid=\"1\"><n:eventFull><n:Position>2</n:Position></n:eventFull></n:GlyCashierEvent>",
                () => Banc.Texte(Banc.Fiche, "EBilletStatus") == "Full EXIT");
            Assert.Equal(TEvenementCash.__STATUS_EVENEMENT_FULL, Banc.Fiche.Glory.ReponsePermanente.RBWCode);
        }

        [Fact]
        public void ReponsesInventaireEtStatus()
        {
            // Cash type 3 fills drawer 0 and type 4 fills drawer 1, as the asserts show: the 5000
            // note goes to note slot 3, and the CashUnits coin of 100 goes to coin slot 8 of
            // drawer 1.
            Banc.EnvoyerEvenement("<n:InventoryResponse><n:Cash type=\"3\"><n:Denomination cc=\"EUR\" fv=\"5000\" rev=\"0\" devid=\"1\"><n:Piece>7</n:Piece><n:Status>2</n:Status></n:Denomination></n:Cash>" +
                "<n:Cash type=\"4\"><n:Denomination cc=\"EUR\" fv=\"5000\" rev=\"0\" devid=\"1\"><n:Piece>4</n:Piece><n:Status>1</n:Status></n:Denomination></n:Cash>" +
                "<n:CashUnits devid=\"2\"><n:CashUnit unitno=\"4084\" st=\"2\" nf=\"90\" ne=\"5\" max=\"100\"><n:Denomination cc=\"EUR\" fv=\"100\" rev=\"0\" devid=\"2\"><n:Piece>6</n:Piece><n:Status>2</n:Status></n:Denomination></n:CashUnit></n:CashUnits></n:InventoryResponse>",
                () => Banc.Fiche.Glory.ResultatEvenement.Tiroir[0].RBW100_Billet.Piece[3] == 7);
            TTiroir[] Tiroir = Banc.Fiche.Glory.ResultatEvenement.Tiroir;
            Assert.Equal(4, Tiroir[1].RBW100_Billet.Piece[3]);
            Assert.Equal(6, Tiroir[1].RCW100_Piece.Piece[8]);
            Assert.Equal("S??????2?", Banc.Fiche.Glory.ResultatEvenement.Info);

            // Une réponse plus grande que le tampon de réception de 32 Ko est lue en entier
            string Billets = string.Concat(Enumerable.Repeat("<n:Denomination cc=\"EUR\" fv=\"1000\" rev=\"0\" devid=\"1\"><n:Piece>1</n:Piece><n:Status>2</n:Status></n:Denomination>", 400));
            // The wait passes only when all 400 entries have been summed into note slot 7 of
            // drawer 1, so a read cut at the buffer size would never reach 400.
            Banc.EnvoyerEvenement("<n:InventoryResponse><n:CashUnits devid=\"1\"><n:CashUnit unitno=\"4056\" st=\"2\" nf=\"90\" ne=\"5\" max=\"100\">" + Billets + "</n:CashUnit></n:CashUnits></n:InventoryResponse>",
                () => Banc.Fiche.Glory.ResultatEvenement.Tiroir[1].RBW100_Billet.Piece[7] == 400);

            // Codes are routed by devid: device 1 (st 1000) feeds RBWCode and the idle
            // EBilletStatus, and device 2 (st 9200) feeds RCWCode and the error EPieceStatus.
            Banc.EnvoyerEvenement("<n:StatusResponse><n:Status><n:Code>1</n:Code><n:DevStatus devid=\"1\" st=\"1000\" val=\"0\"/><n:DevStatus devid=\"2\" st=\"9200\" val=\"0\"/></n:Status></n:StatusResponse>",
                () => Banc.Texte(Banc.Fiche, "EPieceStatus") == "REPONSE STATUS __STATE_ERROR");
            Assert.Equal(9200, Banc.Fiche.Glory.ResultatEvenement.RCWCode);
            Assert.Equal(1000, Banc.Fiche.Glory.ResultatEvenement.RBWCode);
            Assert.Equal("REPONSE STATUS STATUS_IDLE", Banc.Texte(Banc.Fiche, "EBilletStatus"));
        }

        [Fact]
        public void MessageIllisibleDemandeUnResetSeulementSansTraitementEnCours()
        {
            // The finally block restores ForcerReset and TraitementEnCours, so a failed assertion
            // cannot leave them set for other tests.
            TLibrairie.ForcerReset = true;
            try
            {
                // Clearing Message first makes the wait meaningful: the OK text can only come from
                // the reset that the truncated frame triggers.
                Banc.Fiche.Glory.Reponse.Message = "";
                Banc.EnvoyerEvenement("<n:StatusChangeEvent>", () => Banc.Fiche.Glory.Reponse.Message == "CODE RESULTAT: [0] : OK");

                // Un traitement en cours : pas de reset
                TLibrairie.TraitementEnCours = 1;
                Banc.Fiche.Glory.Reponse.Message = "";
                // With processing in progress no reply is written and Message stays empty, so the
                // wait signal is the parse-error log count instead.
                int Erreurs = Banc.Lignes("lors de l'analyse de la trame");
                Banc.EnvoyerEvenement("<n:StatusChangeEvent>", () => Banc.Lignes("lors de l'analyse de la trame") > Erreurs);
                Assert.Equal("", Banc.Fiche.Glory.Reponse.Message);
            }
            finally
            {
                TLibrairie.ForcerReset = false;
                TLibrairie.TraitementEnCours = 0;
            }
        }
    }
}
