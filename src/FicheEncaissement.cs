/*
 * Runs a payment-with-change test against FFichePrincipale.Glory. Paiement sends the amount typed
 * in EMontant to StartChangeAsync, then pumps messages until TLibrairie.TraitementEnCours returns
 * to zero, showing the running deposited total as information events arrive. Once the loop ends,
 * it reads the final Reponse to fill the deposited and returned fields and a summary that includes
 * the amount still due. Cancel runs re-entrantly from inside that loop and sends
 * CancelChangeOperation. A disabled Paiement marks a payment in progress, and both the Cancel
 * guard and the closing check rely on it.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace TORRIZO
{
    public partial class FicheEncaissement : Form
    {
        /// <summary>
        /// Owning main form; it supplies Glory and the Log sink that every handler uses, so it must
        /// not be null.
        /// </summary>
        private FichePrincipale FFichePrincipale;

        public FicheEncaissement(FichePrincipale LFichePrincipale)
        {
            FFichePrincipale = LFichePrincipale;
            InitializeComponent();
        }

        private void BPaiement_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();
            // Stays 0 unless the final device reply reports no error.
            int MontantRestant = 0;

            try
            {
                // Paiement is disabled before the busy check, so it serves as the in-progress flag
                // for Cancel and FormClosing. It is re-enabled on every exit path below.
                BCancel.Enabled = true;
                this.BPaiement.Enabled = false;

                if (TLibrairie.TraitementEnCours == 0)
                {
                    LRequete.ID = "TEST";
                    LRequete.NumSequence = "123456";
                    // The typed amount is passed as raw text; no parsing or validation happens in
                    // this form.
                    LRequete.Montant = this.EMontant.Text;

                    // A true result means the request was accepted; the payment then proceeds
                    // asynchronously and is followed by the loop below.
                    if (FFichePrincipale.Glory.StartChangeAsync(LRequete))
                    {
                        FFichePrincipale.Log("Opération réussie : Code : " 
                            + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                            + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                        // Each pass pumps pending messages, so Cancel clicks run here, then reads
                        // the latest event. This form never changes TraitementEnCours, so the loop
                        // ends only when other code brings it back to zero.
                        while (TLibrairie.TraitementEnCours > 0)
                        {
                            Application.DoEvents();

                            // Informations réceptionnées pendant le traitement
                            if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == (int)TEnumCodeEvenement.codeinformation)
                            {   // Informations
                                // Montant total des pièces insérés
                                if (FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispMoveCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispChargeCashTotalAmount)
                                {
                                    // Only the three total-amount information codes update the
                                    // field; other events are ignored, and the value is reassigned
                                    // each pass while the latest event matches.
                                    EMontantDepose.Text = FFichePrincipale.Glory.ResultatEvenement.Info.ToString();
                                }
                            }

                        }

                        // After the loop, Reponse holds the final outcome, so Erreur is checked
                        // here, separately from the start result that was already accepted.
                        if (FFichePrincipale.Glory.Reponse.Erreur == false)
                        {
                            FFichePrincipale.Log("Réponse de l'appareil CASH."
                                + Environment.NewLine + "Code N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() 
                                + " Message : " + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine
                                + "Code Status N° " + FFichePrincipale.Glory.Reponse.StatusCode.ToString() 
                                + " Message : " + FFichePrincipale.Glory.Reponse.StatusMessage + Environment.NewLine);

                            // Overwrites the last value streamed during the loop with the final
                            // transaction drawer total.
                            EMontantDepose.Text = FFichePrincipale.Glory.CalculMontantTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTransAmount]);
                            EMontantRendu.Text = String.Format("{0:f2}", FFichePrincipale.Glory.CalculMontantTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTRejectAmount]));
                            // Remaining = total due (Info1) - deposited + returned, each converted
                            // by Routine.Entier. For example, 50 deposited, 32 due and 18 returned
                            // gives 0, while 20 deposited, 32 due and nothing returned gives 12.
                            MontantRestant = Routine.Entier(FFichePrincipale.Glory.Reponse.Info1)
                                - Routine.Entier(FFichePrincipale.Glory.CalculMontantTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTransAmount]))
                                + Routine.Entier(FFichePrincipale.Glory.CalculMontantTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTRejectAmount]));
                            // The summary is built by successive appends: the device message, the
                            // total due from Info1, the amount collected, the amount returned,
                            // then the remaining amount computed above.
                            EMessage.Text = FFichePrincipale.Glory.Reponse.Message;
                            EMessage.Text = EMessage.Text + Environment.NewLine + "Montant total : " + FFichePrincipale.Glory.Reponse.Info1.ToString() + " Euro";
                            EMessage.Text = EMessage.Text + Environment.NewLine + "Montant encaissé : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTransAmount]);
                            EMessage.Text = EMessage.Text + Environment.NewLine + "Montant rendu : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTRejectAmount]);
                            EMessage.Text = EMessage.Text + Environment.NewLine + "Reste à encaissé : " + MontantRestant.ToString() + " Euro";
                        }
                        else
                            FFichePrincipale.Log("Une erreur est survenue lors de la réponse de l'appareil CASH"
                                + Environment.NewLine + "N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : "
                                + FFichePrincipale.Glory.Reponse.Message
                                + Environment.NewLine);
                    }
                    else
                        FFichePrincipale.Log("Un erreur est survenue : N° "
                                + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                                + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                }
                else
                    FFichePrincipale.Log("Opération impossible. Un traitement est déjà en cours !" 
                        + Environment.NewLine);

                // Restores the idle state after the loop, a refused start or a busy device, which
                // also lets the form close again.
                BCancel.Enabled = false;
                this.BPaiement.Enabled = true;
            }
            catch (Exception X)
            {
                // Same restore on exception, so an error never leaves the form unclosable.
                BCancel.Enabled = false;
                this.BPaiement.Enabled = true;

                FFichePrincipale.Log("Une exception est survenue lors de la demande de status -> " + X.Message
                    + Environment.NewLine); 
            }
        }

        private void BFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FicheEncaissement_Load(object sender, EventArgs e)
        {
            // Cancel starts disabled because no payment runs until Paiement is clicked.
            this.BCancel.Enabled = false;
        }

        private void FicheEncaissement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while the payment loop is running, which a disabled Paiement shows.
            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = !this.BPaiement.Enabled;
        }

        /// <summary>
        /// Sends a cancel only while a payment is in progress. Cancel itself stays enabled here,
        /// and BPaiement_Click resumes its loop once this handler returns.
        /// </summary>
        private void BCancel_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();

            try
            {
                if (this.BPaiement.Enabled == false)
                {

                    // Fixed ID and sequence strings, with a sequence different from the one used
                    // by the payment request.
                    LRequete.ID = "TEST";
                    LRequete.NumSequence = "1234567";

                    if (FFichePrincipale.Glory.CancelChangeOperation(LRequete))
                    {
                        FFichePrincipale.Log("Opération réussie : Code : "
                            + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                            + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);
                    }
                    else
                        FFichePrincipale.Log("Une erreur est survenue lors de la réponse de l'appareil CASH"
                             + Environment.NewLine + "N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : "
                             + FFichePrincipale.Glory.Reponse.Message
                             + Environment.NewLine);

                }
            }
            catch (Exception X)
            {
                FFichePrincipale.Log("Une exception est survenue lors de la demande de status -> " + X.Message
                    + Environment.NewLine);
            }
        }

    }
}
