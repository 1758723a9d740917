/*
 * Two holders: one keeps the outcome of the last request to the cash machine and one keeps the
 * last event it sent. Each is put back to the same defaults by its Reinit, which its constructor
 * also calls. Both always carry exactly two drawers, and each reset builds those drawers anew.
 */
namespace TORRIZO
{
    /// <summary>
    /// Résultat de la dernière demande au Cash.
    /// </summary>
    public class TReponse
    {
        public bool Erreur;
        public int Resultat;
        public string Message;
        public int StatusCode;
        public string StatusMessage;
        public int RBWCode;
        public int RBWID;
        public string RBWMessage;
        public int RCWCode;
        public int RCWID;
        public string RCWMessage;
        public string Info1;
        public string Info2;
        // 0 : l'argent encaissé, 1 : l'argent rendu
        public TTiroir[] Tiroir;

        public TReponse()
        {
            // Calling Reinit here keeps a new object identical to a reset one, so the defaults are
            // written in one place only.
            Reinit();
        }

        public void Reinit()
        {
            Erreur = false;
            Resultat = 0;
            Message = "";
            StatusCode = 0;
            StatusMessage = "";
            RBWCode = 0;
            RBWID = 0;
            RBWMessage = "";
            RCWCode = 0;
            RCWID = 0;
            RCWMessage = "";
            // Info1 and Info2 restart at "0" rather than at an empty string, unlike the other text
            // fields.
            Info1 = "0";
            Info2 = "0";
            // New drawer objects replace the old ones, so a reference kept to a previous drawer
            // still holds its old names, counts and states.
            Tiroir = new TTiroir[] { new TTiroir(), new TTiroir() };
        }
    }

    /// <summary>
    /// Contenu du dernier évènement reçu du Cash.
    /// </summary>
    public class TResultatEvenement
    {
        public int CodeEvenement;
        public int AppareilCode;
        public string AppareilMessage;
        public int RBWCode;
        public int RBWID;
        public string RBWMessage;
        public int RCWCode;
        public int RCWID;
        public string RCWMessage;
        public string Info;
        public string ErreurCode;
        public string Url;
        public int TypeTraitementEnCours;
        public TTiroir[] Tiroir;

        public TResultatEvenement()
        {
            Reinit();
        }

        public void Reinit()
        {
            CodeEvenement = 0;
            AppareilCode = 0;
            AppareilMessage = "";
            RBWCode = 0;
            RBWID = 0;
            RBWMessage = "";
            RCWCode = 0;
            RCWID = 0;
            RCWMessage = "";
            Info = "0";
            ErreurCode = "";
            Url = "";
            TypeTraitementEnCours = TLibrairie.__TRAITEMENT_NONE;
            Tiroir = new TTiroir[] { new TTiroir(), new TTiroir() };
        }
    }
}
