namespace TORRIZO
{
    // Tiroirs d'une réponse
    public enum TEnumTiroir
    {
        tctTransAmount = 0,
        tctTRejectAmount = 1
    }

    // Evènement qui porte le montant déposé dans Info
    public enum TEnumCodeEvenement
    {
        codeinformation = TEvenementCash.__EVENEMENT_STATUS_CHANGE
    }

    // Etats du Cash pendant lesquels le montant déposé est suivi
    public enum TEnumAppareilCode
    {
        EvDispCashTotalAmount = TGlory.__STATUS_CODE_DEPOSIT_WAIT,
        EvDispMoveCashTotalAmount = TGlory.__STATUS_CODE_DEPOSIT_COUNTING,
        EvDispChargeCashTotalAmount = TGlory.__STATUS_CODE_CALCREPLENISH
    }
}
