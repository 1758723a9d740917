namespace TORRIZO
{
    /// <summary>
    /// Contenu d'un tiroir : les billets (RBW) et les pièces (RCW), par dénomination.
    /// </summary>
    public class TTiroir
    {
        // 7 billets de 500 à 5 euros, plus la case 7 des catégories (CST)
        public TCompartiment RBW100_Billet = new TCompartiment(8);
        // 8 pièces de 2 euros à 1 centime, plus la case 8 du trop-plein (COFB)
        public TCompartiment RCW100_Piece = new TCompartiment(9);
    }

    /// <summary>
    /// Nom, nombre et état de chaque dénomination d'une unité.
    /// </summary>
    public class TCompartiment
    {
        public string[] Nom;
        public int[] Piece;
        public string[] Status;

        public TCompartiment(int Taille)
        {
            Nom = new string[Taille];
            Piece = new int[Taille];
            Status = new string[Taille];
            for (int i = 0; i < Taille; i++)
            {
                Nom[i] = "";
                Status[i] = "";
            }
        }
    }
}
