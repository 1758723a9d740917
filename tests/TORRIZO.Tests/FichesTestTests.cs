/*
 * Each test opens a form from the main window's MenuTest through the FicheTest chooser. It drives
 * that form with button clicks and simulated insertions into the Cash, then waits on displayed
 * fields instead of fixed delays. Ouvrir and Fermer bracket each test, so both the chosen form and
 * FicheTest are hidden again before the next test opens them. Amounts typed or inserted are in
 * cents; for example, an insertion of 2000 is listed as a 20 Euro note.
 */
using System.Windows.Forms;
using Xunit;

namespace TORRIZO.Tests
{
    // Action > Test et les fiches qu'elle ouvre, conduites par leurs boutons contre le simulateur.
    public class FichesTestTests
    {
        /// <summary>
        /// Follows the real menu path: MenuTest, then the named button on FicheTest, and returns
        /// the open form of type T.
        /// </summary>
        static T Ouvrir<T>(string Bouton) where T : Form
        {
            Banc.Cliquer(Banc.Fiche, "MenuTest");
            Banc.Cliquer(Banc.FicheOuverte<FicheTest>(), Bouton);
            return Banc.FicheOuverte<T>();
        }

        /// <summary>
        /// Hides the form and then the FicheTest left open beneath it, waiting for each to become
        /// invisible so the next Ouvrir starts from the main window.
        /// </summary>
        static void Fermer(Form Fiche)
        {
            Banc.Cliquer(Fiche, "BFermer");
            Banc.Attendre(() => !Banc.UI(() => Fiche.Visible));
            FicheTest Test = Banc.FicheOuverte<FicheTest>();
            Banc.Cliquer(Test, "BFermer");
            Banc.Attendre(() => !Banc.UI(() => Test.Visible));
        }

        /// <summary>
        /// Button state is the readiness signal: the forms disable their start buttons while an
        /// operation is running and re-enable them when it ends.
        /// </summary>
        static bool Libre(Form Fiche, string Bouton)
        {
            return Banc.UI(() => ((Button)Banc.Champ(Fiche, Bouton)).Enabled);
        }

        [Fact]
        public void FicheTestOuvreChaqueFiche()
        {
            Fermer(Ouvrir<FicheEncaissement>("BEncaissement"));
            Fermer(Ouvrir<FicheCashIn>("BCashIn"));
            Fermer(Ouvrir<FicheRemplissage>("BRemplissage"));
        }

        [Fact]
        public void EncaissementAvecRenduPuisAnnule()
        {
            FicheEncaissement Fiche = Ouvrir<FicheEncaissement>("BEncaissement");
            // The amount due is 1500; two 1000 notes overpay by 500, which must show as change.
            Banc.UI(() => ((Control)Banc.Champ(Fiche, "EMontant")).Text = "1500");
            Banc.Cliquer(Fiche, "BPaiement");
            // The deposited total showing 0 marks that the payment has started on the Cash.
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "0");
            Banc.Cash.Inserer("1000");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "1000");
            Banc.Cash.Inserer("1000");
            // BPaiement comes back only when the payment is finished, so the totals are read after
            // it.
            Banc.Attendre(() => Libre(Fiche, "BPaiement"));
            Assert.Equal("2000", Banc.Texte(Fiche, "EMontantDepose"));
            Assert.Equal("500", Banc.Texte(Fiche, "EMontantRendu"));
            Assert.Contains("Reste à encaissé : 0 Euro", Banc.Texte(Fiche, "EMessage"));

            // The second payment is cancelled after a 200 coin; that coin is returned and appears
            // as one coin in slot 0 of drawer 1 of the main window's reply.
            Banc.Cliquer(Fiche, "BPaiement");
            Banc.Attendre(() => !Libre(Fiche, "BPaiement"));
            Banc.Cash.Inserer("200");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "200");
            Banc.Cliquer(Fiche, "BCancel");
            Banc.Attendre(() => Libre(Fiche, "BPaiement"));
            Assert.Contains("CODE RESULTAT: [1] : ANNULATION", Banc.Journal());
            Assert.Equal(1, Banc.Fiche.Glory.Reponse.Tiroir[1].RCW100_Piece.Piece[0]);
            Fermer(Fiche);
        }

        [Fact]
        public void CashInArreterPuisAnnuler()
        {
            FicheCashIn Fiche = Ouvrir<FicheCashIn>("BCashIn");
            Banc.Cliquer(Fiche, "BCommencer");
            Banc.Attendre(() => Libre(Fiche, "BArreter"));
            // A 20 note and a 1 coin give 2100 in total, and the message lists them separately as
            // billet and piece.
            Banc.Cash.Inserer("2000 100");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "2100");
            Banc.Cliquer(Fiche, "BArreter");
            Banc.Attendre(() => Libre(Fiche, "BCommencer"));
            Assert.Contains("1 billet(s) de 20 Euro", Banc.Texte(Fiche, "EMessage"));
            Assert.Contains("1 piece(s) de 1 Euro", Banc.Texte(Fiche, "EMessage"));

            Banc.Cliquer(Fiche, "BCommencer");
            Banc.Attendre(() => Libre(Fiche, "BAnnuler"));
            // After a cancel, the 500 note inserted is listed both under cash-in details and under
            // returned cash.
            Banc.Cash.Inserer("500");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "500");
            Banc.Cliquer(Fiche, "BAnnuler");
            Banc.Attendre(() => Libre(Fiche, "BCommencer"));
            Assert.Contains("'Cash in Details' : " + System.Environment.NewLine + "1 billet(s) de 5 Euro", Banc.Texte(Fiche, "EMessage"));
            Assert.Contains("'Returned Cash Details' : " + System.Environment.NewLine + "1 billet(s) de 5 Euro", Banc.Texte(Fiche, "EMessage"));
            Fermer(Fiche);
        }

        [Fact]
        public void RemplissageParEntreeEtParCassette()
        {
            FicheRemplissage Fiche = Ouvrir<FicheRemplissage>("BRemplissage");
            Banc.Cliquer(Fiche, "BCommencerEntrance");
            Banc.Attendre(() => Libre(Fiche, "BArreterEntrance"));
            // An entrance refill that is stopped keeps the 50 note; the next one, cancelled,
            // returns its 10 note.
            Banc.Cash.Inserer("5000");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "5000");
            Banc.Cliquer(Fiche, "BArreterEntrance");
            Banc.Attendre(() => Libre(Fiche, "BCommencerEntrance"));
            Assert.Contains("1 billet(s) de 50 Euro", Banc.Texte(Fiche, "EMessage"));

            Banc.Cliquer(Fiche, "BCommencerEntrance");
            Banc.Attendre(() => Libre(Fiche, "BAnnulerEntrance"));
            Banc.Cash.Inserer("1000");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "1000");
            Banc.Cliquer(Fiche, "BAnnulerEntrance");
            Banc.Attendre(() => Libre(Fiche, "BCommencerEntrance"));
            Assert.Contains("'Returned Cash Details' : " + System.Environment.NewLine + "1 billet(s) de 10 Euro", Banc.Texte(Fiche, "EMessage"));

            Banc.Cliquer(Fiche, "BCommencerCassette");
            Banc.Attendre(() => Libre(Fiche, "BArreterCassette"));
            // A cassette refill counts the two 20 notes, 4000 in total.
            Banc.Cash.Inserer("2000 2000");
            Banc.Attendre(() => Banc.Texte(Fiche, "EMontantDepose") == "4000");
            Banc.Cliquer(Fiche, "BArreterCassette");
            Banc.Attendre(() => Libre(Fiche, "BCommencerCassette"));
            Assert.Contains("2 billet(s) de 20 Euro", Banc.Texte(Fiche, "EMessage"));
            Fermer(Fiche);
        }
    }
}
