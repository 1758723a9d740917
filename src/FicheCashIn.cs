/*
 * Runs a cash-in session on the device reached through FFichePrincipale.Glory. Commencer starts
 * the session, then spins a message-pumping loop that copies deposited totals into EMontantDepose
 * until TLibrairie.TraitementEnCours falls back to zero. Because that loop calls
 * Application.DoEvents, the Arrêter and Annuler handlers run re-entrantly inside it and send
 * EndCashIn or CancelCashIn while the start handler is still on the stack. Button enabled states
 * act as the shared state: a disabled Commencer means a session is running, which stop and cancel
 * test, and a disabled Fermer blocks closing. Results and failures go to FFichePrincipale.Log.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;


namespace TORRIZO
{
    public partial class FicheCashIn : Form
    {
        /// <summary>
        /// Owning main form; every handler dereferences it for Glory and Log, so the constructor
        /// argument must not be null.
        /// </summary>
        private FichePrincipale FFichePrincipale;

        public FicheCashIn(FichePrincipale LFichePrincipale)
        {
            FFichePrincipale = LFichePrincipale;
            InitializeComponent();
        }

        private void BFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FicheCashIn_Load(object sender, EventArgs e)
        {
            // Stop and cancel start disabled because no session exists until Commencer runs; the
            // designer leaves them at the default enabled state.
            this.BAnnuler.Enabled = false;
            this.BArreter.Enabled = false;

        }

        private void FicheCashIn_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close box is refused like Fermer while the deposit loop is running.
            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = !this.BFermer.Enabled;
        }

        private void BCommencer_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();

            try
            {
                // Buttons are switched before the busy check, so a refused start still passes
                // through the restore block below. Disabling Commencer is also the flag that
                // BArreter_Click and BAnnuler_Click test before sending anything.
                this.BAnnuler.Enabled = true;
                this.BArreter.Enabled = true;

                this.BCommencer.Enabled = false;
                this.BFermer.Enabled = false;

                // Starts only when no other treatment is active; otherwise the branch only logs,
                // and the buttons are restored at the end.
                if (TLibrairie.TraitementEnCours == 0)
                {
                    // The request carries fixed ID and sequence strings; stop and cancel use a
                    // different sequence value.
                    LRequete.ID = "TEST";
                    LRequete.NumSequence = "123456";

                    // A true result only means the start was accepted; the deposit itself is
                    // followed by the loop below. On false, the code and message logged come from
                    // the device Reponse.
                    if (FFichePrincipale.Glory.StartCashIn(LRequete))
                    {
                        FFichePrincipale.Log("Opération réussie : Code : "
                        + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                        + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                        // Busy-wait that keeps the window responsive: each pass pumps pending
                        // messages, letting Arrêter or Annuler clicks run here, then reads the
                        // latest event. This form never changes TraitementEnCours, so the loop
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
                                    // field; any other event is ignored. The value is reassigned
                                    // on every pass for as long as the latest event matches.
                                    EMontantDepose.Text = FFichePrincipale.Glory.ResultatEvenement.Info.ToString();
                                }
                            }
                        }
                    }
                    else
                        FFichePrincipale.Log("Un erreur est survenue : N° "
                        + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                        + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);
                }
                else
                    FFichePrincipale.Log("Opération impossible. Un traitement est déjà en cours !" + Environment.NewLine);

                // Restores the idle state whether the session ended, the start was refused or the
                // device was busy, which also lets the form close again.
                this.BArreter.Enabled = false;
                this.BAnnuler.Enabled = false;

                this.BCommencer.Enabled = true;
                this.BFermer.Enabled = true;
            }
            catch (Exception X)
            {
                // Same restore on exception, so a failed start never leaves Fermer disabled and
                // the window unclosable.
                this.BArreter.Enabled = false;
                this.BAnnuler.Enabled = false;

                this.BCommencer.Enabled = true;
                this.BFermer.Enabled = true;

                FFichePrincipale.Log("Une exception est survenue lors de la demande commencer Cash In -> " + X.Message
                    + Environment.NewLine);
            }
        }

        /// <summary>
        /// Acts only while a session is running, that is while Commencer is disabled, which means
        /// it is entered from the DoEvents loop of BCommencer_Click.
        /// </summary>
        private void BArreter_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();
            try
            {
                if (this.BCommencer.Enabled == false)
                {
                    // Stop and cancel are disabled first so repeat clicks cannot send another
                    // request; BCommencer_Click re-enables every button once its loop ends.
                    this.BArreter.Enabled = false;
                    this.BAnnuler.Enabled = false;
                    this.BFermer.Enabled = false;

                    LRequete.ID = "TEST";
                    LRequete.NumSequence = "1234567";

                    if (FFichePrincipale.Glory.EndCashIn(LRequete))
                    {
                        FFichePrincipale.Log("Opération réussie : Code : "
                            + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                            + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                        // Shows the transaction-amount drawer from the end response, formatted by
                        // StrCalculTiroir.
                        this.EMessage.Text = "Cah In : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTransAmount]
                       
                            );
                            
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
                FFichePrincipale.Log("Une exception est survenue lors de la demande de arrêt Cash In -> " + X.Message
                    + Environment.NewLine);
            }
        }

        /// <summary>
        /// Mirrors BArreter_Click for cancellation: the same guard and button handling, but it
        /// calls CancelCashIn and reports both the accepted and the returned drawers.
        /// </summary>
        private void BAnnuler_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();
            try
            {
                if (this.BCommencer.Enabled == false)
                {
                    this.BAnnuler.Enabled = false;
                    this.BArreter.Enabled = false;
                    this.BFermer.Enabled = false;

                    LRequete.ID = "TEST";
                    LRequete.NumSequence = "1234567";

                    if (FFichePrincipale.Glory.CancelCashIn(LRequete))
                    {
                        FFichePrincipale.Log("Opération réussie : Code : "
                            + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> "
                            + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                        this.EMessage.Text = "Annulation Cash In 'Cash in Details' : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTransAmount]);
                        // Appends rather than replaces, so the message box holds the accepted
                        // amount on the first line and the returned amount on the second.
                        this.EMessage.Text = this.EMessage.Text + Environment.NewLine + "Annulation Cash in 'Returned Cash Details' : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[(int)TEnumTiroir.tctTRejectAmount]);
                    }
                    else
                        FFichePrincipale.Log("Une erreur est survenue lors de la réponse de l'appareil CASH"
                             + Environment.NewLine + "N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : "
                             + FFichePrincipale.Glory.Reponse.Message + Environment.NewLine);

                }
            }
            catch (Exception X)
            {
                FFichePrincipale.Log("Une exception est survenue lors de la demande de annuler Cash In -> " + X.Message
                    + Environment.NewLine);
            }
        }

        

    }
}
