namespace TORRIZO
{
    /// <summary>
    /// Paramètres d'une demande transmise au Cash.
    /// </summary>
    public class TRequete
    {
        public string ID = "";
        public string NumSequence = "";
        public int Type = 0;
        public int TypeVerification = 0;
        // -1 : non renseigné, l'élément optionnel n'est pas transmis
        public int Option = -1;
        public int RequireVerification = -1;
        public int Partial = -1;
        public string Montant = "";
        public TTiroir Tiroir = new TTiroir();
    }
}
