using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORRIZO
{
    /// <summary>
    /// Test form for refilling through the intake slot (Entrance) or from a cassette. Every request
    /// goes through the main form's Glory object, and every result goes to the main form's Log, so
    /// the form depends entirely on the FichePrincipale passed to the constructor.
    /// </summary>
    public class FicheRemplissage : Form
    {
        #region Attributs
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the check in
        /// Dispose skips it. The controls are released by base.Dispose through the Controls
        /// collection.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Must not be null: every handler dereferences it, including inside the catch blocks, so a
        /// null here would throw out of the catch itself.
        /// </summary>
        private FichePrincipale FFichePrincipale;
        #endregion

        #region Constructeur / Destructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="LFichePrincipale"></param>
        public FicheRemplissage(FichePrincipale LFichePrincipale)
        {
            //On attache la fiche principale
            FFichePrincipale = LFichePrincipale;
            //On initialise les composants graphiques
            InitializeComponent();
        }

        /// <summary>
        /// Destructeur
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methode Windows
        /// <summary>
        /// Layout and event wiring only. The Load handler sets the starting enabled state of the
        /// buttons, so the Enabled values are not set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.BArreterEntrance = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.EMessage = new System.Windows.Forms.TextBox();
            this.BFermer = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.EMontantDepose = new System.Windows.Forms.TextBox();
            this.BCommencerEntrance = new System.Windows.Forms.Button();
            this.BAnnulerEntrance = new System.Windows.Forms.Button();
            this.BArreterCassette = new System.Windows.Forms.Button();
            this.BCommencerCassette = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BArreterEntrance
            // 
            this.BArreterEntrance.Location = new System.Drawing.Point(334, 37);
            this.BArreterEntrance.Name = "BArreterEntrance";
            this.BArreterEntrance.Size = new System.Drawing.Size(157, 23);
            this.BArreterEntrance.TabIndex = 26;
            this.BArreterEntrance.Text = "Arrêter (Entrance)";
            this.BArreterEntrance.UseVisualStyleBackColor = true;
            this.BArreterEntrance.Click += new System.EventHandler(this.BArreter_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 66);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Message :";
            // 
            // EMessage
            // 
            this.EMessage.Location = new System.Drawing.Point(69, 51);
            this.EMessage.Multiline = true;
            this.EMessage.Name = "EMessage";
            this.EMessage.ReadOnly = true;
            this.EMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EMessage.Size = new System.Drawing.Size(258, 180);
            this.EMessage.TabIndex = 24;
            this.EMessage.WordWrap = false;
            // 
            // BFermer
            // 
            this.BFermer.Location = new System.Drawing.Point(334, 240);
            this.BFermer.Name = "BFermer";
            this.BFermer.Size = new System.Drawing.Size(86, 23);
            this.BFermer.TabIndex = 23;
            this.BFermer.Text = "Fermer";
            this.BFermer.UseVisualStyleBackColor = true;
            this.BFermer.Click += new System.EventHandler(this.BFermer_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Montant déposé :";
            // 
            // EMontantDepose
            // 
            this.EMontantDepose.Location = new System.Drawing.Point(109, 12);
            this.EMontantDepose.Name = "EMontantDepose";
            this.EMontantDepose.ReadOnly = true;
            this.EMontantDepose.Size = new System.Drawing.Size(63, 20);
            this.EMontantDepose.TabIndex = 21;
            // 
            // BCommencerEntrance
            // 
            this.BCommencerEntrance.Location = new System.Drawing.Point(334, 8);
            this.BCommencerEntrance.Name = "BCommencerEntrance";
            this.BCommencerEntrance.Size = new System.Drawing.Size(157, 23);
            this.BCommencerEntrance.TabIndex = 20;
            this.BCommencerEntrance.Text = "Commencer (Entrance)";
            this.BCommencerEntrance.UseVisualStyleBackColor = true;
            this.BCommencerEntrance.Click += new System.EventHandler(this.BCommencer_Click);
            // 
            // BAnnulerEntrance
            // 
            this.BAnnulerEntrance.Location = new System.Drawing.Point(334, 66);
            this.BAnnulerEntrance.Name = "BAnnulerEntrance";
            this.BAnnulerEntrance.Size = new System.Drawing.Size(157, 23);
            this.BAnnulerEntrance.TabIndex = 27;
            this.BAnnulerEntrance.Text = "Annuler (Entrance)";
            this.BAnnulerEntrance.UseVisualStyleBackColor = true;
            this.BAnnulerEntrance.Click += new System.EventHandler(this.BAnnuler_Click);
            // 
            // BArreterCassette
            // 
            this.BArreterCassette.Location = new System.Drawing.Point(333, 157);
            this.BArreterCassette.Name = "BArreterCassette";
            this.BArreterCassette.Size = new System.Drawing.Size(157, 23);
            this.BArreterCassette.TabIndex = 29;
            this.BArreterCassette.Text = "Arrêter (Cassette)";
            this.BArreterCassette.UseVisualStyleBackColor = true;
            this.BArreterCassette.Click += new System.EventHandler(this.BArreterCassette_Click);
            // 
            // BCommencerCassette
            // 
            this.BCommencerCassette.Location = new System.Drawing.Point(333, 128);
            this.BCommencerCassette.Name = "BCommencerCassette";
            this.BCommencerCassette.Size = new System.Drawing.Size(157, 23);
            this.BCommencerCassette.TabIndex = 28;
            this.BCommencerCassette.Text = "Commencer (Cassette)";
            this.BCommencerCassette.UseVisualStyleBackColor = true;
            this.BCommencerCassette.Click += new System.EventHandler(this.BCommencerCassette_Click);
            // 
            // FicheRemplissage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 262);
            this.Controls.Add(this.BArreterCassette);
            this.Controls.Add(this.BCommencerCassette);
            this.Controls.Add(this.BAnnulerEntrance);
            this.Controls.Add(this.BArreterEntrance);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.EMessage);
            this.Controls.Add(this.BFermer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.EMontantDepose);
            this.Controls.Add(this.BCommencerEntrance);
            this.Name = "FicheRemplissage";
            this.Text = "FicheRemplissage";
            this.Load += new System.EventHandler(this.FicheRemplissage_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FicheRemplissage_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button BArreterEntrance;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox EMessage;
        private System.Windows.Forms.Button BFermer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox EMontantDepose;
        private System.Windows.Forms.Button BCommencerEntrance;
        private System.Windows.Forms.Button BAnnulerEntrance;
        private System.Windows.Forms.Button BArreterCassette;
        private System.Windows.Forms.Button BCommencerCassette;
        #endregion

        #region Evenements Boutons
        /// <summary>
        /// Clic sur le bouton Fermer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BFermer_Click(object sender, EventArgs e)
        {
            // Fermer is disabled for the whole of a refill, so this only runs when no start
            // handler on this form is still waiting.
            this.Close();
        }
        /// <summary>
        /// Chargement de la fenêtre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FicheRemplissage_Load(object sender, EventArgs e)
        {
            //On desactive les boutons arrêter et annuler
            BAnnulerEntrance.Enabled = false;
            // Stop and Cancel only make sense while a start handler is looping. Their handlers
            // also check that Commencer is disabled before sending anything.
            BArreterEntrance.Enabled = false;

            // There is no cassette cancel button to disable here.
            BArreterCassette.Enabled = false;
        }

        private void FicheRemplissage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close box is refused like Fermer while a start handler is looping.
            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = !BFermer.Enabled;
        }
        /// <summary>
        /// Demander à commencer le remplissage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BCommencer_Click(object sender, EventArgs e)
        {
            // Runs the whole Entrance refill inside this click. The wait loop below calls
            // Application.DoEvents, so the Stop and Cancel clicks run nested inside this handler.
            // The loop only ends when TLibrairie.TraitementEnCours drops back to 0. The amount box
            // takes Info from the latest matching event as reported; nothing is added up here.
            TRequete LRequete = new TRequete();
            try
            {
                //On active les boutons annuler et arrêter
                BAnnulerEntrance.Enabled = true;
                BArreterEntrance.Enabled = true;
                //On desactive les boutons commencer, pour les encadrer de fonction et on desactive le bouton pour fermer 
                //la fenêtre car la fiche principale pourrait être fermée alors qu'il y a aucun traitement en cours
                BCommencerEntrance.Enabled = false;
                BCommencerCassette.Enabled = false;
                // Closing the form from a nested click would leave the start handler still looping
                // after the form is gone. So Fermer stays disabled until that loop has returned.
                BFermer.Enabled = false;

                //On s'assure qu'aucun traitement n'est en cours
                if (TLibrairie.TraitementEnCours == 0)
                {
                    //On initialise notre requête, de fonction à TEST
                    LRequete.ID = "TEST";
                    //On initialise le numéro de séquence
                    LRequete.NumSequence = "123456";
                    //On teste l'évènement
                    if (FFichePrincipale.Glory.StartReplenishmentFromEntranceOperation(LRequete) == true)
                    {
                        //Si l'évènement à réussi, on affiche le message de réussie avec son code 0
                        FFichePrincipale.Log(new string[] { "Opération réussie : Code : " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                        //Tant qu'un traitement est en cours
                        while (TLibrairie.TraitementEnCours > 0)
                        {
                            //On s'assure des messages entrant
                            Application.DoEvents();
                            //Si l'envoi est une passation
                            if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == (int)TEnumCodeEvenement.codeinformation)
                            {
                                //Si il y a une position
                                if (FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispMoveCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispChargeCashTotalAmount)
                                {
                                    //On commpte le montant déposé
                                    EMontantDepose.Text = FFichePrincipale.Glory.ResultatEvenement.Info.ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        //Si l'évènement n'a pas réussi, on affiche un message avec un code différent de 0
                        FFichePrincipale.Log(new string[] { "Un erreur est survenue : N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                    }
                }
                else
                {
                    // The buttons were already disabled above, so the restore block just below
                    // still runs on this path and returns the form to idle.
                    FFichePrincipale.Log(new string[] { "Opération impossible. Un traitement est déjà en cours !" + System.Environment.NewLine });
                }
                //On desactive les boutons
                BArreterEntrance.Enabled = false;
                // This idle-state block is repeated in the catch. Both must leave the same buttons
                // enabled, or the form can stay stuck with only Stop/Cancel available.
                BAnnulerEntrance.Enabled = false;
                //On active les boutons
                BCommencerEntrance.Enabled = true;
                BCommencerCassette.Enabled = true;
                BFermer.Enabled = true;
            }
            catch (Exception ex)
            {
                //On desactive les boutons
                BArreterEntrance.Enabled = false;
                // Also reached when an exception is thrown inside the wait loop. The buttons then
                // go back to idle even if TraitementEnCours is still above zero.
                BAnnulerEntrance.Enabled = false;
                //On active les boutons
                BCommencerEntrance.Enabled = true;
                BCommencerCassette.Enabled = true;
                BFermer.Enabled = true;

                // Logged through the main form, so a failure in Log itself would escape this
                // handler.
                FFichePrincipale.Log(new string[] { "Une exception est survenue lors de la demande commencer remplissage -> " + ex.Message + System.Environment.NewLine });
            }
        }
        /// <summary>
        /// Demander à arrêter le remplissage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BArreter_Click(object sender, EventArgs e)
        {
            // Usually runs nested inside the DoEvents loop of BCommencer_Click. It disables
            // buttons but never re-enables them, even on failure or exception. The start handler
            // does that once TraitementEnCours returns to 0.
            TRequete LRequete = new TRequete();
            try
            {
                //Si la demande ne provient pas d'un clic pendant l'initialisation des boutons
                if (BCommencerEntrance.Enabled == false)
                {
                    //On desactive les boutons annuler et arrêter
                    BArreterEntrance.Enabled = false;
                    BAnnulerEntrance.Enabled = false;
                    //On desactive le bouton fermer pour éviter une fermeture anormale
                    BFermer.Enabled = false;

                    //On initialise notre requête, de fonction à TEST
                    LRequete.ID = "TEST";
                    //On initialise le numéro de séquence
                    LRequete.NumSequence = "1234567";
                    //On teste l'évènement
                    if (FFichePrincipale.Glory.EndReplenishmentFromEntranceOperation(LRequete) == true)
                    {
                        //Si l'évènement à réussi, on affiche le message de réussie avec son code 0
                        FFichePrincipale.Log(new string[] { "Opération réussie : Code : " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                        //On affiche l'état du remplissage
                        EMessage.Text = "Remplissage : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[0]);
                    }
                    else
                    {
                        //Si l'évènement n'a pas réussi, on affiche un message avec un code différent de 0
                        FFichePrincipale.Log(new string[]{"Une erreur est survenue lors de la réponse de l'appareil CASH"+System.Environment.NewLine
                        +"N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : " + FFichePrincipale.Glory.Reponse.Message +System.Environment.NewLine});
                    }
                }
            }
            catch (Exception ex)
            {
                FFichePrincipale.Log(new string[] { "Une exception est survenue lors de la demande de arrêt remplissage -> " + ex.Message + System.Environment.NewLine });
            }
        }
        /// <summary>
        /// Demander à annuler le remplissage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BAnnuler_Click(object sender, EventArgs e)
        {
            // Same nesting as BArreter_Click. Cancel exists only for Entrance refills; the
            // cassette side has no cancel button.
            TRequete LRequete = new TRequete();
            try
            {
                //Si la demande ne provient pas d'un clic pendant l'initialisation des boutons
                if (BCommencerEntrance.Enabled == false)
                {
                    //On desactive les boutons annuler et arrêter
                    BAnnulerEntrance.Enabled = false;
                    BArreterEntrance.Enabled = false;
                    //On desactive le bouton fermer pour éviter une fermeture anormale
                    BFermer.Enabled = false;

                    //On initialise notre requête, de fonction à TEST
                    LRequete.ID = "TEST";
                    //On initialise le numéro de séquence
                    LRequete.NumSequence = "1234567";
                    //On teste l'évènement
                    if (FFichePrincipale.Glory.ReplenishmentFromEntranceCancelOperation(LRequete) == true)
                    {
                        //Si l'évènement à réussi, on affiche le message de réussie avec son code 0
                        FFichePrincipale.Log(new string[] { "Opération réussie : Code : " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                        //On affiche l'état du remplissage
                        EMessage.Text = "Annulation Remplissage 'Cash in Details' : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[0]);
                        // Index 0 holds the cash-in details and index 1 the returned cash details.
                        // If Tiroir has fewer than two entries, the IndexOutOfRangeException is
                        // caught below and logged, and the first line is already shown.
                        EMessage.Text = EMessage.Text + System.Environment.NewLine + "Annulation Remplissage 'Returned Cash Details' : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[1]);
                    }
                    else
                    {
                        //Si l'évènement n'a pas réussi, on affiche un message avec un code différent de 0
                        FFichePrincipale.Log(new string[]{"Une erreur est survenue lors de la réponse de l'appareil CASH"+System.Environment.NewLine
                        +"N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : " + FFichePrincipale.Glory.Reponse.Message +System.Environment.NewLine});
                    }
                }
            }
            catch (Exception ex)
            {
                FFichePrincipale.Log(new string[] { "Une exception est survenue lors de la demande de annuler remplissage -> " + ex.Message + System.Environment.NewLine });
            }
        }

        /// <summary>
        /// Cassette version of BCommencer_Click, with the same DoEvents wait loop and the same exit
        /// condition on TraitementEnCours. BArreterCassette_Click runs nested inside it.
        /// </summary>
        private void BCommencerCassette_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();
            try
            {
                //On desactive les boutons commencer, pour les encadrer de fonction et on desactive le bouton pour fermer 
                //la fenêtre car la fiche principale pourrait être fermée alors qu'il y a aucun traitement en cours
                BCommencerEntrance.Enabled = false;
                BCommencerCassette.Enabled = false;
                // Stop is enabled before the busy check. On the busy path it is disabled again by
                // the restore block after the if.
                BArreterCassette.Enabled = true;
                BFermer.Enabled = false;

                //On s'assure qu'aucun traitement n'est en cours
                if (TLibrairie.TraitementEnCours == 0)
                {
                    //On initialise notre requête, de fonction à TEST
                    LRequete.ID = "TEST";
                    //On initialise le numéro de séquence
                    LRequete.NumSequence = "123456";
                    //On teste l'évènement
                    if (FFichePrincipale.Glory.StartReplenishmentFromCassetteOperation(LRequete) == true)
                    {
                        //Si l'évènement à réussi, on affiche le message de réussie avec son code 0
                        FFichePrincipale.Log(new string[] { "Opération réussie : Code : " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                        //Tant qu'un traitement est en cours
                        while (TLibrairie.TraitementEnCours > 0)
                        {
                            //On s'assure des messages entrant
                            Application.DoEvents();
                            //Si l'envoi est une passation
                            if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == (int)TEnumCodeEvenement.codeinformation)
                            {
                                //Si il y a une position
                                if (FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispMoveCashTotalAmount ||
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode == (int)TEnumAppareilCode.EvDispChargeCashTotalAmount)
                                {
                                    //On commpte le montant déposé
                                    EMontantDepose.Text = FFichePrincipale.Glory.ResultatEvenement.Info.ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        //Si l'évènement n'a pas réussi, on affiche un message avec un code différent de 0
                        FFichePrincipale.Log(new string[] { "Un erreur est survenue : N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                    }
                }
                else
                {
                    FFichePrincipale.Log(new string[] { "Opération impossible. Un traitement est déjà en cours !" + System.Environment.NewLine });
                }
                //On réactive les boutons commencer et fermer, on desactive le bouton arrêter
                BCommencerEntrance.Enabled = true;
                BCommencerCassette.Enabled = true;
                // Must match the catch block below so the cassette Stop button never stays enabled
                // once the handler has returned.
                BArreterCassette.Enabled = false;
                BFermer.Enabled = true;
            }
            catch (Exception ex)
            {
                //On réactive les boutons commencer et fermer, on desactive le bouton arrêter
                BCommencerEntrance.Enabled = true;
                BCommencerCassette.Enabled = true;
                BArreterCassette.Enabled = false;
                BFermer.Enabled = true;

                FFichePrincipale.Log(new string[] { "Une exception est survenue lors de la demande commencer remplissage -> " + ex.Message + System.Environment.NewLine });
            }
        }

        /// <summary>
        /// Its guard checks BCommencerCassette, which is disabled both during a cassette refill and
        /// during an Entrance refill. It relies on BArreterCassette being disabled during an
        /// Entrance refill to avoid sending a cassette stop then.
        /// </summary>
        private void BArreterCassette_Click(object sender, EventArgs e)
        {
            TRequete LRequete = new TRequete();
            try
            {
                //Si la demande ne provient pas d'un clic pendant l'initialisation des boutons
                if (BCommencerCassette.Enabled == false)
                {
                    //On desactive le bouton arrêter
                    BArreterCassette.Enabled = false;
                    //On desactive le bouton fermer pour éviter une fermeture anormale
                    BFermer.Enabled = false;

                    //On initialise notre requête, de fonction à TEST
                    LRequete.ID = "TEST";
                    //On initialise le numéro de séquence
                    LRequete.NumSequence = "1234567";
                    //On teste l'évènement
                    if (FFichePrincipale.Glory.EndReplenishmentFromCassetteOperation(LRequete) == true)
                    {
                        //Si l'évènement à réussi, on affiche le message de réussie avec son code 0
                        FFichePrincipale.Log(new string[] { "Opération réussie : Code : " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message -> " + FFichePrincipale.Glory.Reponse.Message + System.Environment.NewLine });
                        //On affiche l'état du remplissage
                        EMessage.Text = "Remplissage : " + FFichePrincipale.Glory.StrCalculTiroir(FFichePrincipale.Glory.Reponse.Tiroir[0]);
                    }
                    else
                    {
                        //Si l'évènement n'a pas réussi, on affiche un message avec un code différent de 0
                        FFichePrincipale.Log(new string[]{"Une erreur est survenue lors de la réponse de l'appareil CASH"+System.Environment.NewLine
                        +"N° " + FFichePrincipale.Glory.Reponse.Resultat.ToString() + " Message : " + FFichePrincipale.Glory.Reponse.Message +System.Environment.NewLine});
                    }
                }
            }
            catch (Exception ex)
            {
                FFichePrincipale.Log(new string[] { "Une exception est survenue lors de la demande de arrêt remplissage -> " + ex.Message + System.Environment.NewLine });
            }
        }
        #endregion
    }
}
