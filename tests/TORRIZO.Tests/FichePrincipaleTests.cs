using Xunit;

namespace TORRIZO.Tests
{
    public class FichePrincipaleTests
    {
        [Fact]
        public void DemarrageActiveLeModuleContreLeCash()
        {
            Assert.True(Banc.Fiche.Actif);
            string Journal = Banc.Journal();
            Assert.Contains("ACTIVATION DU SERVEUR TCP POUR BRITELOR SUR LE PORT : " + Banc.PortBritelor, Journal);
            Assert.Contains("Code retour : 0 Message : CODE RESULTAT: [0] : OK", Journal);
            Assert.Equal("Module actif", Banc.UI(() => ((System.Windows.Forms.ToolStripItem)Banc.Champ(Banc.Fiche, "BModuleActif")).Text));
        }

        [Fact]
        public void TestConnexionBritelor()
        {
            string[] Reponse = Banc.Britelor("1");
            Assert.Equal("1", Reponse[0]);
            Assert.Equal("LE SERVEUR EST PRET", Reponse[4]);
        }
    }
}
