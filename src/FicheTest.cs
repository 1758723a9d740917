/*
 * Small dialog with three buttons that each open a test form, plus one that closes it. The
 * main-form reference received at construction is handed unchanged to every test form. Each click
 * creates the form, shows it modally with ShowDialog, which blocks until that form closes, and
 * then disposes it through using.
 */
using System;
using System.Windows.Forms;

namespace TORRIZO
{
    /// <summary>
    /// Ouvre les fiches de test du Cash : encaissement, cash in et remplissage.
    /// </summary>
    public class FicheTest : Form
    {
        private FichePrincipale FFichePrincipale;
        private Button BEncaissement;
        private Button BCashIn;
        private Button BRemplissage;
        private Button BFermer;

        public FicheTest(FichePrincipale LFichePrincipale)
        {
            // Stored before InitializeComponent runs, so it is ready before any button can be
            // clicked.
            FFichePrincipale = LFichePrincipale;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.BEncaissement = new System.Windows.Forms.Button();
            this.BCashIn = new System.Windows.Forms.Button();
            this.BRemplissage = new System.Windows.Forms.Button();
            this.BFermer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BEncaissement
            // 
            this.BEncaissement.Location = new System.Drawing.Point(12, 12);
            this.BEncaissement.Name = "BEncaissement";
            this.BEncaissement.Size = new System.Drawing.Size(157, 23);
            this.BEncaissement.TabIndex = 0;
            this.BEncaissement.Text = "Test encaissement";
            this.BEncaissement.UseVisualStyleBackColor = true;
            this.BEncaissement.Click += new System.EventHandler(this.BEncaissement_Click);
            // 
            // BCashIn
            // 
            this.BCashIn.Location = new System.Drawing.Point(12, 41);
            this.BCashIn.Name = "BCashIn";
            this.BCashIn.Size = new System.Drawing.Size(157, 23);
            this.BCashIn.TabIndex = 1;
            this.BCashIn.Text = "Cash In";
            this.BCashIn.UseVisualStyleBackColor = true;
            this.BCashIn.Click += new System.EventHandler(this.BCashIn_Click);
            // 
            // BRemplissage
            // 
            this.BRemplissage.Location = new System.Drawing.Point(12, 70);
            this.BRemplissage.Name = "BRemplissage";
            this.BRemplissage.Size = new System.Drawing.Size(157, 23);
            this.BRemplissage.TabIndex = 2;
            this.BRemplissage.Text = "Remplissage";
            this.BRemplissage.UseVisualStyleBackColor = true;
            this.BRemplissage.Click += new System.EventHandler(this.BRemplissage_Click);
            // 
            // BFermer
            // 
            this.BFermer.Location = new System.Drawing.Point(94, 110);
            this.BFermer.Name = "BFermer";
            this.BFermer.Size = new System.Drawing.Size(75, 23);
            this.BFermer.TabIndex = 3;
            this.BFermer.Text = "Fermer";
            this.BFermer.UseVisualStyleBackColor = true;
            this.BFermer.Click += new System.EventHandler(this.BFermer_Click);
            // 
            // FicheTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(181, 145);
            this.Controls.Add(this.BEncaissement);
            this.Controls.Add(this.BCashIn);
            this.Controls.Add(this.BRemplissage);
            this.Controls.Add(this.BFermer);
            this.Name = "FicheTest";
            this.Text = "Test";
            this.ResumeLayout(false);
        }

        private void BEncaissement_Click(object sender, EventArgs e)
        {
            using (FicheEncaissement f = new FicheEncaissement(FFichePrincipale))
            {
                f.ShowDialog();
            }
        }

        private void BCashIn_Click(object sender, EventArgs e)
        {
            using (FicheCashIn f = new FicheCashIn(FFichePrincipale))
            {
                f.ShowDialog();
            }
        }

        private void BRemplissage_Click(object sender, EventArgs e)
        {
            using (FicheRemplissage f = new FicheRemplissage(FFichePrincipale))
            {
                f.ShowDialog();
            }
        }

        private void BFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
