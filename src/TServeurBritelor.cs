/*
 * Runs a TCP listener that reads semicolon-separated request frames, picks a handler from the
 * numeric code in the first field, and writes back a newline-terminated, semicolon-separated reply
 * built by FormateReponse. Handlers copy fields of the frame into a TRequete, call an operation on
 * FFichePrincipale.Glory, and report that object's Reponse fields. Some handlers reply with the
 * finished result straight away. Others reply only accepted or refused and leave their code in
 * TLibrairie.TypeTraitementEnCours; the interface-state request later reads that code, reports the
 * stored result once and resets it. DemarrerServeurTCP creates the listener and ArreterServeurTCP
 * disposes it, and trace flags in TLibrairie control what is logged along the way.
 */
using System;
using System.Net.Sockets;
using System.Text;


namespace TORRIZO
{
    /// <summary>
    /// The class keeps only the listener and the main form. Operation progress lives in static
    /// TLibrairie fields and in FFichePrincipale.Glory, so the handlers read and write state that
    /// the rest of the program shares.
    /// </summary>
    public class TServeurBritelor
    {
        #region DECLARATIONS
		
		/// <summary>
		/// Request codes, matched against field 0 of an incoming frame. The numbering skips 5, so a
		/// frame starting with 5 falls into the unknown-command branch of TraitementTrame. Start
		/// handlers also store these values in TLibrairie.TypeTraitementEnCours, and replies carry
		/// them in field 1.
		/// </summary>
		public const int __DEMANDE_TEST_CONNEXION =1;
		public const int __DEMANDE_GETSTATUS =2;
		public const int __DEMANDE_ETAT_INTERFACE =3;
		public const int __DEMANDE_INVENTAIRE =4;
		/// <summary>
		/// Code 6 follows 4 directly; StrDemande and TraitementTrame both rely on the constants
		/// rather than on a continuous range.
		/// </summary>
		public const int __DEMANDE_ENCAISSEMENT =6;
		public const int __DEMANDE_ANNULE_ENCAISSEMENT=7;
		public const int __DEMANDE_COLLECT =8;
		public const int __DEMANDE_COMMENCER_REMPLISSAGE_ENTRANCE =9;
		public const int __DEMANDE_ARRETER_REMPLISSAGE_ENTRANCE =10;
		public const int __DEMANDE_ANNULER_REMPLISSAGE_ENTRANCE =11;
		public const int __DEMANDE_RESET =12;
		public const int __DEMANDE_DEMARRER_EVENEMENT =13;
		public const int __DEMANDE_ARRETER_EVENEMENT =14;
		public const int __DEMANDE_COMMENCER_CASHIN =15;
		public const int __DEMANDE_ARRETER_CASHIN =16;
		public const int __DEMANDE_ANNULER_CASHIN =17;
		public const int __DEMANDE_CASHOUT =18;
		public const int __DEMANDE_LOCKUNIT =19;
		public const int __DEMANDE_UNLOCKUNIT =20;
		public const int __DEMANDE_CLEARCOUNTER =21;
		public const int __DEMANDE_OPENEXITCOVER =22;
		public const int __DEMANDE_RETURNCASH =23;
		public const int __DEMANDE_POWERCONTROL =24;
		public const int __DEMANDE_COMMENCER_REMPLISSAGE_CASSETTE =25;
		public const int __DEMANDE_ARRETER_REMPLISSAGE_CASSETTE =26;
		public const int __DEMANDE_CLOSEEXITCOVER=27;
		public const int __DEMANDE_ENABLE_DENOMINATION=28;
		public const int __DEMANDE_DISABLE_DENOMINATION=29;
		
		/// <summary>
		/// Reply kinds, written as field 0 of every frame FormateReponse builds. 1 answers the
		/// connection test, 2 and 3 answer start or stop requests, 5 and 6 carry a finished result,
		/// 4 and 7 answer the interface-state poll, and 9 and 10 come from the exception and
		/// unknown-command paths.
		/// </summary>
		public const int __REPONSETCP_SERVEUR_TCP_PRET=1;
		public const int __REPONSETCP_DEMANDE_ACCEPTEE=2;
		public const int __REPONSETCP_DEMANDE_REFUSEE=3;
		/// <summary>
		/// Sent only by DemandeEtatInterface while TLibrairie.TraitementEnCours is above zero.
		/// </summary>
		public const int __REPONSETCP_TRAITEMENT_EN_COURS=4;
		public const int __REPONSETCP_TRAITEMENT_TERMINE_OK=5;
		public const int __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR=6;
		/// <summary>
		/// Sent only by DemandeEtatInterface when nothing runs and no unreported result is waiting.
		/// </summary>
		public const int __REPONSETCP_AUCUN_TRAITEMENT_EN_COURS=7;
		public const int __REPONSETCP_DEMANDE_REFUSEE_TRAITEMENT_EN_COURS=8;
		public const int __REPONSETCP_EXCEPTION=9;
		public const int __REPONSETCP_MESSAGE_INCONNU = 10;

		#endregion DECLARATIONS


		/// <summary>
		/// Listener created by DemarrerServeurTCP and disposed by ArreterServeurTCP; it is null
		/// before the first start, after a stop and after a failed start.
		/// </summary>
		private TTCPServeur ServeurTCP;

        /// <summary>
        /// Main form, used for every log line and as the owner of the Glory object whose methods
        /// and Reponse fields most handlers use.
        /// </summary>
        private FichePrincipale FFichePrincipale;

        /// <summary>
        /// Only stores the form; no listener exists until DemarrerServeurTCP is called.
        /// </summary>
        public TServeurBritelor(FichePrincipale LFichePrincipale)
        {
            FFichePrincipale = LFichePrincipale;
        }

        /// <summary>
        /// Builds a TTCPServeur on TLibrairie.PortBritelor and passes TraitementTrame as its run
        /// delegate. Returns true once construction succeeds, and false after logging any exception
        /// that construction raises. The IP address appears in the log line only; it is not passed
        /// to TTCPServeur here.
        /// </summary>
        public bool DemarrerServeurTCP()
        {
            bool Result;
            try
            {
                FFichePrincipale.Log(new string[] { "ACTIVATION DU SERVEUR TCP POUR BRITELOR SUR LE PORT : " + TLibrairie.PortBritelor.ToString().ToUpper() + " SUR L'ADRESSE IP : "  + TLibrairie.AdresseIPBritelor + System.Environment.NewLine });
                ServeurTCP = null;
                // TraitementTrame is handed over as a TTCPServeurRunDelegate, so every frame the
                // listener delivers reaches the dispatcher below along with the client's stream.
                ServeurTCP = new TTCPServeur(TLibrairie.PortBritelor, new TTCPServeur.TTCPServeurRunDelegate(TraitementTrame), 10, false, "ECOUTEUR BRITELOR", FFichePrincipale);		
                Result = true;
            }
            catch (Exception exception)
            {
                FFichePrincipale.Log(new string[] { "EXCEPTION SUR LA FONCTION [TServeurBritelor.DemarrerServeurTCP] -> " + exception.ToString().ToUpper() + System.Environment.NewLine });
                if (ServeurTCP != null)
                {
                    // Releases an instance if one is still referenced, so after a failed start
                    // ServeurTCP is null and a later ArreterServeurTCP only writes its log lines.
                    ServeurTCP.Dispose();
                }
                ServeurTCP = null;
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Disposes the listener, pauses, then clears the reference. When no listener exists it
        /// only writes the two log lines. It always returns true, so a caller cannot tell from the
        /// result whether a server was running.
        /// </summary>
        public bool ArreterServeurTCP()
        {
            FFichePrincipale.Log(new string[] { "ARRET DU SERVEUR TCP POUR BRITELOR EN COURS..." + System.Environment.NewLine });
            if (ServeurTCP != null)
            {
                ServeurTCP.Dispose();
                // Blocks the calling thread for 500 ms; during the pause ServeurTCP still
                // references the disposed instance.
                System.Threading.Thread.Sleep(500);
                ServeurTCP = null;
            }
            FFichePrincipale.Log(new string[] { "ARRET DU SERVEUR TCP POUR BRITELOR TERMINE." + System.Environment.NewLine });
            return true;
        }

		/// <summary>
		/// Maps a request code to the label that TraitementTrame logs when request tracing is on.
		/// Any value outside 1–4 and 6–29 returns DEMANDE INCONNUE, for example 5.
		/// </summary>
		public string StrDemande(int Demande)
		{
			switch(Demande)
			{
				case __DEMANDE_TEST_CONNEXION:
					return "TEST CONNEXION";
				case __DEMANDE_GETSTATUS:
					return "GETSTATUS";
				case __DEMANDE_ETAT_INTERFACE:
					return "ETAT INTERFACE";
				case __DEMANDE_INVENTAIRE:
					return "INVENTAIRE";
				case __DEMANDE_ENCAISSEMENT:
					return "ENCAISSEMENT";
				case __DEMANDE_ANNULE_ENCAISSEMENT:
					return "ANNULE ENCAISSEMENT";
				case __DEMANDE_COLLECT:
					return "COLLECT";
				case __DEMANDE_COMMENCER_REMPLISSAGE_ENTRANCE:
					return "COMMENCER REMPLISSAGE ENTRANCE";
				case __DEMANDE_ARRETER_REMPLISSAGE_ENTRANCE:
					return "ARRETER REMPLISSAGE ENTRANCE";
				case __DEMANDE_ANNULER_REMPLISSAGE_ENTRANCE:
					return "ANNULER REMPLISSAGE ENTRANCE";
				case __DEMANDE_RESET:
					return "RESET";
				case __DEMANDE_DEMARRER_EVENEMENT:
					return "DEMARRER EVENEMENT";
				case __DEMANDE_ARRETER_EVENEMENT:
					return "ARRETER EVENEMENT";
				case __DEMANDE_COMMENCER_CASHIN:
					return "COMMENCER CASHIN";
				case __DEMANDE_ARRETER_CASHIN:
					return "ARRETER CASHIN";
				case __DEMANDE_ANNULER_CASHIN:
					return "ANNULER CAHSIN";
				case __DEMANDE_CASHOUT:
					return "CASHOUT";
				case __DEMANDE_LOCKUNIT:
					return "LOCK UNIT";
				case __DEMANDE_UNLOCKUNIT:
					return "UNLOCK UNIT";
				case __DEMANDE_CLEARCOUNTER:
					return "CLEAR COUNTER";
				case __DEMANDE_OPENEXITCOVER:
					return "OPEN EXIT COVER";
				case __DEMANDE_RETURNCASH:
					return "RETURN CASH";
				case __DEMANDE_POWERCONTROL:
					return "POWER CONTROL";
				case __DEMANDE_COMMENCER_REMPLISSAGE_CASSETTE:
					return "COMMENCER REMPLISSAGE CASSETTE";
				case __DEMANDE_ARRETER_REMPLISSAGE_CASSETTE:
					return "ARRETER REMPLISSAGE ENTRANCE CASSETTE";
				case __DEMANDE_CLOSEEXITCOVER:
					return "DEMANDE CLOSE EXIT COVER";
				case __DEMANDE_ENABLE_DENOMINATION:
					return "DEMANDE ENABLE DENOMINATION";
				case __DEMANDE_DISABLE_DENOMINATION:
					return "DEMANDE DISABLE DENOMINATION";
				default:
					return "DEMANDE INCONNUE";
			}
		}

		/// <summary>
		/// Handles each frame the listener delivers. It splits the message on ';', parses field 0
		/// as the request code and passes the split array and the client's stream to the matching
		/// Demande handler, which writes its own reply. The connection test and unknown codes are
		/// answered inline. An exception that escapes, such as a null message, is turned into a
		/// reply with code 9 and the exception text instead of propagating to the listener.
		/// </summary>
		private void TraitementTrame(TParametreDelegate Client)
		{
			string reponse;
			try
			{
				// Field 0 is the request code, and the layout of the later fields depends on the
				// request. Handlers index split from 1 upward, so a frame with too few fields
				// throws inside the handler, and that handler's catch block sends an exception
				// reply.
				string[] split = Client.Message.Split(';');

				// The trace line is written before dispatch, so the request label is logged even
				// when the handler then fails.
				if(TLibrairie.TraceEchangeInterface)
					FFichePrincipale.Log(new string[]{"DEMANDE : " + StrDemande(Routine.Entier(split[0])) + System.Environment.NewLine});

				// Field 0 is parsed a second time here; the trace step does not keep its value.
				switch(Routine.Entier(split[0]))
				{
					case __DEMANDE_TEST_CONNEXION:
						// Answers without calling FFichePrincipale.Glory: error flag false, every
						// device field zero or empty. Resulting frame: 1;0;False;R;LE SERVEUR EST
						// PRET;0;;0;0;;0;0;;0;0; where R is TGlory.__RESULT_SERVEUR_TCP_PRET
						// printed as an integer.
						reponse = FormateReponse(__REPONSETCP_SERVEUR_TCP_PRET, 0, false, TGlory.__RESULT_SERVEUR_TCP_PRET, "LE SERVEUR EST PRET", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
						Repondre(Client.ClientStream, reponse);
						break;
					case __DEMANDE_GETSTATUS:
						// Handlers from here on get the full split array, field 0 included, and
						// read their own fields by absolute index.
						DemandeStatus(Client.ClientStream, split);
						break;
					case __DEMANDE_ETAT_INTERFACE:
						DemandeEtatInterface(Client.ClientStream);
						break;
					case __DEMANDE_INVENTAIRE:
						DemandeInventaire(Client.ClientStream, split);
						break;
					case __DEMANDE_ENCAISSEMENT:
						DemandeEncaissement(Client.ClientStream, split);
						break;
					case __DEMANDE_ANNULE_ENCAISSEMENT:
						DemandeAnnuleEncaissement(Client.ClientStream, split);
						break;
					case __DEMANDE_COLLECT:
						DemandeCollect(Client.ClientStream, split);
						break;
					case __DEMANDE_COMMENCER_REMPLISSAGE_ENTRANCE:
						DemandeCommencerRemplissageEntrance(Client.ClientStream, split);
						break;
					case __DEMANDE_ARRETER_REMPLISSAGE_ENTRANCE:
						DemandeArreterRemplissageEntrance(Client.ClientStream, split);
						break;
					case __DEMANDE_ANNULER_REMPLISSAGE_ENTRANCE:
						DemandeAnnulerRemplissageEntrance(Client.ClientStream, split);
						break;
					case __DEMANDE_RESET:
						DemandeReset(Client.ClientStream, split);
						break;
					case __DEMANDE_DEMARRER_EVENEMENT:
						DemandeDemarrerEvenement(Client.ClientStream, split);
						break;
					case __DEMANDE_ARRETER_EVENEMENT:
						DemandeArreterEvenement(Client.ClientStream, split);
						break;
					case __DEMANDE_COMMENCER_CASHIN:
						DemandeCommencerCashIn(Client.ClientStream, split);
						break;
					case __DEMANDE_ARRETER_CASHIN:
						DemandeArreterCashIn(Client.ClientStream, split);
						break;
					case __DEMANDE_ANNULER_CASHIN:
						DemandeAnnulerCashIn(Client.ClientStream, split);
						break;
					case __DEMANDE_CASHOUT:
						DemandeCashOut(Client.ClientStream, split);
						break;
					case __DEMANDE_LOCKUNIT:
						DemandeLockUnit(Client.ClientStream, split);
						break;
					case __DEMANDE_UNLOCKUNIT:
						DemandeUnLockUnit(Client.ClientStream, split);
						break;
					case __DEMANDE_CLEARCOUNTER:
						DemandeCounterClear(Client.ClientStream, split);
						break;
					case __DEMANDE_OPENEXITCOVER:
						DemandeOpenExitCover(Client.ClientStream, split);
						break;
					case __DEMANDE_RETURNCASH:
						DemandeReturnCash(Client.ClientStream, split);
						break;
					case __DEMANDE_POWERCONTROL:
						DemandePowerControl(Client.ClientStream, split);
						break;
					case __DEMANDE_COMMENCER_REMPLISSAGE_CASSETTE:
						DemandeCommencerRemplissageCassette(Client.ClientStream, split);
						break;
					case __DEMANDE_ARRETER_REMPLISSAGE_CASSETTE:
						DemandeArreterRemplissageCassette(Client.ClientStream, split);
						break;
					case __DEMANDE_CLOSEEXITCOVER:
						DemandeCloseExitCover(Client.ClientStream, split);
						break;
					case __DEMANDE_ENABLE_DENOMINATION:
						DemandeEnableDenomination(Client.ClientStream, split);
						break;
					case __DEMANDE_DISABLE_DENOMINATION:
						DemandeDisableDenomination(Client.ClientStream, split);
						break;
					default:
						// Codes with no case, such as 5, 0 or anything above 29, get reply code 10
						// with the error flag set; the connection is left to the listener.
						reponse = FormateReponse(__REPONSETCP_MESSAGE_INCONNU, 0, true, TGlory.__RESULT_MESSAGE_INCONNU, "COMMANDE INCONNUE", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
						Repondre(Client.ClientStream, reponse);
						break;
				}
			}
			catch(Exception E)
			{
				// Covers failures before a handler runs, and anything that escapes a handler's own
				// catch block. Field 1 of this reply is 0, while handler catch blocks send
				// TypeTraitementEnCours there.
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, 0, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.TraitementTrame] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(Client.ClientStream, reponse);
			}
		}


		/// <summary>
		/// Sends the reply as ASCII with a trailing '\n' marking the end of the frame, so any
		/// character outside ASCII goes out as '?'. A write failure is logged and not rethrown, so
		/// the calling handler's catch block never sees it and the client simply gets no reply.
		/// </summary>
		private void Repondre(NetworkStream ClientStream, string Reponse)
		{
			try
			{
				Byte[] send = System.Text.Encoding.ASCII.GetBytes(Reponse + "\n");
				ClientStream.Write(send, 0, send.Length);
			}
			catch (Exception E)
			{
					FFichePrincipale.Log(new string[]{ "EXCEPTION SUR FONCTION [TServeurBritelor.Repondre] -> " + E.ToString() + System.Environment.NewLine});
			}
		}

		#region REPONSES

        /// <summary>
        /// Maps a reply code to the label that FormateReponse uses in its field-by-field trace;
        /// codes outside 1–10 return REPONSE INCONNUE.
        /// </summary>
        public string StrReponseTCP(int Reponse)
		{
			switch(Reponse)
			{
				case __REPONSETCP_SERVEUR_TCP_PRET:
					return "SERVEUR TCP PRET";
				case __REPONSETCP_DEMANDE_ACCEPTEE:
					return "DEMANDE ACCEPTEE";
				case __REPONSETCP_DEMANDE_REFUSEE:
					return "DEMANDE REFUSEE";
				case __REPONSETCP_TRAITEMENT_EN_COURS:
					return "TRAITEMENT EN COURS";
				case __REPONSETCP_TRAITEMENT_TERMINE_OK:
					return "TRAITEMENT TERMINE [OK]";
				case __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR:
					return "TRAITEMENT TERMINE [ERREUR]";
				case __REPONSETCP_AUCUN_TRAITEMENT_EN_COURS:
					return "AUCUN TRAITEMENT EN COURS";
				case __REPONSETCP_DEMANDE_REFUSEE_TRAITEMENT_EN_COURS:
					return "TRAITEMENT REFUSE [TRAITEMENT EN COURS]";
				case __REPONSETCP_EXCEPTION:
					return "EXCEPTION";
				case __REPONSETCP_MESSAGE_INCONNU:
					return "MESSAGE INCONNU";
				default:
					return "REPONSE INCONNUE";
			}
		}

		/// <summary>
		/// Builds the 16-field reply frame and, depending on two TLibrairie flags, logs it field by
		/// field, as raw text, or both. Fields are joined by ';' with no escaping, so a ';' inside
		/// any text field, an exception message for example, shows up to the reader as an extra
		/// field. Erreur is written with bool.ToString and so arrives as True or False.
		/// </summary>
		public string FormateReponse(int ReponseTCP, int TypeTraitement, bool Erreur, int Resultat, string Message, int StatusCode, string StatusMessage, int RBWCode, int RBWID, string RBWMessage, int RCWCode, int RCWID, string RCWMessage, string MontantTotal, string MontantManuel, string Complement)
		{
            string Result;
            // The field-by-field trace runs before the frame is built. Each label goes through
            // Routine.JustifieD with width 20, followed by ':' and the value, and TypeTraitement
            // is shown through TEvenementCash.StrTraitementEnCours.
            if (TLibrairie.TraceEchangeInterface)
            {
                FFichePrincipale.Log(new string[] { 
                    Routine.JustifieD("REPONSE INTERFACE",20) + ":" + Environment.NewLine,
			        Routine.JustifieD("REPONSE",20) + ":" + StrReponseTCP(ReponseTCP) + Environment.NewLine,
			        Routine.JustifieD("TRAITEMENT EN COURS",20) + ":" + TEvenementCash.StrTraitementEnCours(TypeTraitement) + Environment.NewLine,
			        Routine.JustifieD("ERREUR",20) + ":" + Erreur.ToString() + Environment.NewLine,
			        Routine.JustifieD("RESULTAT",20) + ":" + Resultat.ToString() + Environment.NewLine,
			        Routine.JustifieD("MESSAGE",20) + ":" + Message + Environment.NewLine,
			        Routine.JustifieD("STATUSCODE",20) + ":" + StatusCode.ToString() + Environment.NewLine,
			        Routine.JustifieD("MESSAGE STATUS",20) + ":" + StatusMessage + Environment.NewLine,
			        Routine.JustifieD("RBWCODE",20) + ":" + RBWCode.ToString() + Environment.NewLine,
			        Routine.JustifieD("RBWID",20) + ":" + RBWID.ToString() + Environment.NewLine,
			        Routine.JustifieD("MESSAGE RBW",20) + ":" + RBWMessage + Environment.NewLine,
			        Routine.JustifieD("RCWCODE",20) + ":" + RCWCode.ToString() + Environment.NewLine,
			        Routine.JustifieD("RCWID",20) + ":" + RCWID.ToString() + Environment.NewLine,
			        Routine.JustifieD("MESSAGE RCW",20) + ":" + RCWMessage + Environment.NewLine,
			        Routine.JustifieD("MONTANTOTAL",20) + ":" + MontantTotal + Environment.NewLine,
			        Routine.JustifieD("MONTANTMANUEL",20) + ":" + MontantManuel + Environment.NewLine,
			        Routine.JustifieD("COMPLEMENT",20) + ":" + Complement + Environment.NewLine,
                    });
            }
			// Wire order: 0 reply code, 1 operation type, 2 error flag, 3 result, 4 message, 5
			// status code, 6 status message, 7 RBWCode, 8 RBWID, 9 RBW message, 10 RCWCode, 11
			// RCWID, 12 RCW message, 13 MontantTotal, 14 MontantManuel, 15 Complement. Example:
			// FormateReponse(5, 4, false, 0, "OK", 0, "", 0, 0, "", 0, 0, "", "10", "0", "") gives
			// 5;4;False;0;OK;0;;0;0;;0;0;;10;0; which has 15 separators and an empty last field.
			Result =	ReponseTCP.ToString() + ";" +
						TypeTraitement.ToString() + ";" +
						Erreur.ToString() + ";" +
						Resultat.ToString() + ";" +
						Message + ";" +
						StatusCode.ToString() + ";" +
						StatusMessage + ";" +
						RBWCode.ToString() + ";" +
						RBWID.ToString() + ";" +
						RBWMessage + ";" +
						RCWCode.ToString() + ";" +
						RCWID.ToString() + ";" +
						RCWMessage + ";" +
						MontantTotal + ";" +
						MontantManuel + ";" +
						Complement;
			
            // The raw-frame trace holds the text without the terminator; Repondre appends '\n'
            // when it sends.
            if (TLibrairie.TraceTrameBritelor)
                FFichePrincipale.Log(new string[] { "TRAME INTERFACE : " + Result + System.Environment.NewLine });

			return Result;
		}

		#endregion REPONSES

		/// <summary>
		/// Fills a TTiroir from 45 consecutive fields starting at loffset: 7 names, 7 counts and 7
		/// statuses into RBW100_Billet, then 8 names, 8 counts and 8 statuses into RCW100_Piece.
		/// Counts go through Routine.Entier, and names and statuses are copied as strings. With
		/// loffset 6 the blocks are fields 6–12, 13–19, 20–26, 27–34, 35–42 and 43–50, so the frame
		/// needs at least 51 fields; with loffset 3 it needs at least 48. A shorter frame throws
		/// partway through and leaves the TTiroir partly filled.
		/// </summary>
		private void InterpreteTrameTiroir(TTiroir Tiroir, int loffset, string[] split)
		{
			int idx,i;
			idx =loffset;
			for(i=0;i<7;i++)
				Tiroir.RBW100_Billet.Nom[i] = split[idx + i];
			// When a loop ends, i equals its bound, so idx moves past exactly the block just read:
			// 7 for the RBW100 blocks and 8 for the RCW100 blocks.
			idx += i;
			for(i=0;i<7;i++)
				Tiroir.RBW100_Billet.Piece[i] = Routine.Entier(split[idx + i]);
			idx += i;
			for(i=0;i<7;i++)
				Tiroir.RBW100_Billet.Status[i] = split[idx + i];
			idx += i;
			// The RCW100_Piece arrays are filled at indices 0–7, so they must hold at least 8
			// entries; the RBW100_Billet arrays need 7.
			for(i=0;i<8;i++)
				Tiroir.RCW100_Piece.Nom[i] = split[idx + i];
			idx += i;
			for(i=0;i<8;i++)
				Tiroir.RCW100_Piece.Piece[i] = Routine.Entier(split[idx + i]);
			idx += i;
			for(i=0;i<8;i++)
				Tiroir.RCW100_Piece.Status[i] = split[idx + i];
		}

		#region DEMANDES

		/// <summary>
		/// Poll for the outcome of an operation started by one of the start handlers, with three
		/// cases. While TLibrairie.TraitementEnCours is above zero, it answers code 4 with the
		/// running type. When nothing runs and TypeTraitementEnCours is __TRAITEMENT_NONE, it
		/// answers code 7. Otherwise a finished result has not yet been handed out, so it sends
		/// Glory.Reponse with code 5 or 6 plus the inventory and then sets the type to none. For
		/// example, after a cash-in finishes, the first poll returns code 5 or 6 and a second poll
		/// returns 7.
		/// </summary>
		private void DemandeEtatInterface(NetworkStream ClientStream)
		{
			string reponse="";
			try
			{
				// Checked first, so a running operation is never reported as finished, whatever
				// Glory.Reponse holds at that moment.
				if (TLibrairie.TraitementEnCours > 0) //traitement encours
				{
					reponse = FormateReponse(__REPONSETCP_TRAITEMENT_EN_COURS, TLibrairie.TypeTraitementEnCours, false, TGlory.__RESULT_TRAITEMENT_EN_COURS, "TRAITEMENT EN COURS", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
					Repondre(ClientStream, reponse);
					return;
				}
				else
				{
					// None with nothing running means either that nothing was started or that an
					// earlier poll already handed out the result.
					if (TLibrairie.TypeTraitementEnCours==TLibrairie.__TRAITEMENT_NONE) //aucun traitement en cours
					{
						reponse = FormateReponse(__REPONSETCP_AUCUN_TRAITEMENT_EN_COURS, 0, false, TGlory.__RESULT_AUCUN_TRAITEMENT_EN_COURS, "AUCUN TRAITEMENT EN COURS", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
						Repondre(ClientStream, reponse);
						return;
					}
				}
				// The inventory text goes into the last field, Complement, in both the error reply
				// and the success reply.
				string inventory = TLibrairie.FormateTrameTiroir(FFichePrincipale.Glory.Reponse.Tiroir);
				if(FFichePrincipale.Glory.Reponse.Erreur)
				{
					// The error flag comes from Reponse.Erreur, which is true on this branch. The
					// type field still names the finished operation because the reset happens
					// after the reply.
					reponse = FormateReponse(__REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, inventory);
					Repondre(ClientStream, reponse);
					// The reset follows Repondre, which swallows write errors, so the result
					// counts as delivered even if the client never received it.
					TLibrairie.TypeTraitementEnCours=TLibrairie.__TRAITEMENT_NONE;
					return;
				}
				// On this branch the error flag is written as false; Resultat, the message and the
				// device codes all come from the same Reponse.
				reponse = FormateReponse(__REPONSETCP_TRAITEMENT_TERMINE_OK, TLibrairie.TypeTraitementEnCours, false, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, inventory);
				Repondre(ClientStream, reponse);
				TLibrairie.TypeTraitementEnCours=TLibrairie.__TRAITEMENT_NONE;
			}
			catch (Exception E)
			{
				// An exception raised before the reset leaves TypeTraitementEnCours unchanged, so
				// the next poll tries to report the same result again.
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeEtatInterface] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Synchronous status query. Field 1 is the ID, field 2 the sequence number, field 3 the
		/// type and field 4 the verification type. Once GetStatus returns, the outcome is read back
		/// from Glory.Reponse rather than from a return value. The reply's type field is the
		/// request code 2 itself, and Complement carries the inventory.
		/// </summary>
		private void DemandeStatus(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				Requete.TypeVerification = Routine.Entier(split[4]);
				FFichePrincipale.Glory.GetStatus(Requete);
				// The reply code depends on the Erreur flag alone: 6 when it is set, 5 otherwise.
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_GETSTATUS, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, TLibrairie.FormateTrameTiroir(FFichePrincipale.Glory.Reponse.Tiroir));
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				// Catch replies send TypeTraitementEnCours as the type field, not this request's
				// code, so they name whatever operation is being tracked at that moment.
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeStatus] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Inventory query with field 1 the ID, field 2 the sequence and field 3 the type. It
		/// follows the DemandeStatus flow with GetInventory, uses type field 4 and puts the
		/// inventory in Complement.
		/// </summary>
		private void DemandeInventaire(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				FFichePrincipale.Glory.GetInventory(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_INVENTAIRE, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, TLibrairie.FormateTrameTiroir(FFichePrincipale.Glory.Reponse.Tiroir));
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeInventaire] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Starts the operation behind StartChangeAsync, with field 1 the ID, field 2 the sequence
		/// and field 3 the amount kept as text. The boolean result chooses code 2 or 3; the final
		/// outcome is left for DemandeEtatInterface.
		/// </summary>
		private void DemandeEncaissement(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Montant = split[3];
				// The type is stored only when nothing is running, so a request that arrives
				// during another operation keeps the running type, and the reply's type field
				// names that operation.
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ENCAISSEMENT;
				if(FFichePrincipale.Glory.StartChangeAsync(Requete))
				{
					// Accept and refuse replies leave Complement empty, and their device fields
					// are whatever Glory.Reponse holds after the start call.
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeEncaissement] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Cancels the StartChangeAsync operation, with field 1 the ID and field 2 the sequence. It
		/// does not write TypeTraitementEnCours, so the reply reports whatever type is tracked, and
		/// CancelChangeOperation's result chooses code 2 or 3.
		/// </summary>
		private void DemandeAnnuleEncaissement(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(FFichePrincipale.Glory.CancelChangeOperation(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeAnnuleEncaissement] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Collect. Field 1 is the ID, field 2 the sequence, field 3 the option, field 4 the
		/// verification flag and field 5 the partial flag, followed by the 45-field drawer block
		/// from index 6. Because the block is parsed before the type is stored, a frame that is too
		/// short fails before any TLibrairie state changes.
		/// </summary>
		private void DemandeCollect(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Option = Routine.Entier(split[3]);
				Requete.RequireVerification = Routine.Entier(split[4]);
				Requete.Partial = Routine.Entier(split[5]);
				InterpreteTrameTiroir(Requete.Tiroir, 6, split);
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_COLLECT;
				// CollectOperationAsync's boolean alone chooses between accepted and refused.
				if(FFichePrincipale.Glory.CollectOperationAsync(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCollect] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Starts replenishment from the entrance, with field 1 the ID and field 2 the sequence. It
		/// stores the type only when idle, and StartReplenishmentFromEntranceOperation's result
		/// chooses code 2 or 3.
		/// </summary>
		private void DemandeCommencerRemplissageEntrance(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_COMMENCER_REMPLISSAGE_ENTRANCE;
				if(FFichePrincipale.Glory.StartReplenishmentFromEntranceOperation(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCommencerRemplissageEntrance] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Ends entrance replenishment. The accepted reply, with empty device fields, is written
		/// before EndReplenishmentFromEntranceOperation runs, so the call's outcome is not part of
		/// this reply. If the call throws, the catch block writes a second line, with code 9, after
		/// the accepted one.
		/// </summary>
		private void DemandeArreterRemplissageEntrance(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ARRETER_REMPLISSAGE_ENTRANCE;
				// Replying first keeps the acknowledgement independent of the device call; moving
				// it after the call would hold the reply until the call returns.
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.EndReplenishmentFromEntranceOperation(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeArreterRemplissageEntrance] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Cancels entrance replenishment, replying first in the same way as
		/// DemandeArreterRemplissageEntrance, then calling
		/// ReplenishmentFromEntranceCancelOperation.
		/// </summary>
		private void DemandeAnnulerRemplissageEntrance(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ANNULER_REMPLISSAGE_ENTRANCE;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.ReplenishmentFromEntranceCancelOperation(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeAnnulerRemplissageEntrance] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Starts replenishment from the cassette, with field 1 the ID and field 2 the sequence. It
		/// follows the entrance start, and StartReplenishmentFromCassetteOperation's result chooses
		/// code 2 or 3.
		/// </summary>
		private void DemandeCommencerRemplissageCassette(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_COMMENCER_REMPLISSAGE_CASSETTE;
				if(FFichePrincipale.Glory.StartReplenishmentFromCassetteOperation(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCommencerRemplissageCassette] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Ends cassette replenishment. It acknowledges with code 2 first and then calls
		/// EndReplenishmentFromCassetteOperation; the call's outcome is not in this reply.
		/// </summary>
		private void DemandeArreterRemplissageCassette(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ARRETER_REMPLISSAGE_CASSETTE;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.EndReplenishmentFromCassetteOperation(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeArreterRemplissageCassette] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Starts cash-in, with field 1 the ID and field 2 the sequence. It stores the type only
		/// when idle, and StartCashIn's result chooses code 2 or 3.
		/// </summary>
		private void DemandeCommencerCashIn(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();
				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_COMMENCER_CASHIN;
				if(FFichePrincipale.Glory.StartCashIn(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCommencerCashIn] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Ends cash-in. It acknowledges before EndCashIn runs, so an exception from EndCashIn puts
		/// a second line, with code 9, on the same stream.
		/// </summary>
		private void DemandeArreterCashIn(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ARRETER_CASHIN;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.EndCashIn(Requete);					
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeArreterCashIn] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Cancels cash-in, acknowledging first and calling CancelCashIn afterwards.
		/// </summary>
		private void DemandeAnnulerCashIn(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_ANNULER_CASHIN;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.CancelCashIn(Requete);			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeAnnulerCashIn] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Cash-out, with field 1 the ID, field 2 the sequence and the drawer block at fields 3–47
		/// copied into Requete.Tiroir. The block is parsed before the type is stored, and
		/// CashOutAsync's result chooses code 2 or 3.
		/// </summary>
		private void DemandeCashOut(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				InterpreteTrameTiroir(Requete.Tiroir, 3, split);
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_CASHOUT;
				if(FFichePrincipale.Glory.CashOutAsync(Requete))
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
				else
				{
					reponse = FormateReponse(__REPONSETCP_DEMANDE_REFUSEE, TLibrairie.TypeTraitementEnCours, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
					Repondre(ClientStream, reponse);
				}
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCashOut] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Reset, acknowledged before ResetOperation runs. The reply's type field is 12 only if
		/// nothing was already being tracked as running.
		/// </summary>
		private void DemandeReset(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_RESET;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.ResetOperation(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeReset] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Stores field 1 in TLibrairie.AdresseIPBritelor and field 2, parsed, in
		/// TLibrairie.PortEvenementBritelor, then sets TransmetEvenementBritelor. This overwrites
		/// the same address field that DemarrerServeurTCP writes to its log. The reply takes
		/// StatusCode, RBWCode and RCWCode from Glory.ReponsePermanente rather than Glory.Reponse,
		/// and sends 0 as the type.
		/// </summary>
		private void DemandeDemarrerEvenement(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			string IP = "";
			string port = "";
			try
			{
				IP = split[1];
				port = split[2];
                // The port is stored before the address, so if parsing it throws, neither the
                // address nor the flag changes.
                TLibrairie.PortEvenementBritelor = Routine.Entier(port);

				TLibrairie.AdresseIPBritelor = IP;
				TLibrairie.TransmetEvenementBritelor = true;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, 0, false, 0, "", FFichePrincipale.Glory.ReponsePermanente.StatusCode, "", FFichePrincipale.Glory.ReponsePermanente.RBWCode, 0, "", FFichePrincipale.Glory.ReponsePermanente.RCWCode, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeDemarrerEvenement] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Only clears TransmetEvenementBritelor. The stored address and port are kept, and split
		/// is not read, so any frame starting with 14 receives an accepted reply.
		/// </summary>
		private void DemandeArreterEvenement(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TLibrairie.TransmetEvenementBritelor = false;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, 0, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeArreterEvenement] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Lock, with field 1 the ID, field 2 the sequence and field 3 the type. It runs
		/// synchronously like DemandeStatus, with type field 19 and an empty Complement.
		/// </summary>
		private void DemandeLockUnit(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				FFichePrincipale.Glory.LockOperation(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_LOCKUNIT, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeLockUnit] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Unlock, with the same fields and flow as DemandeLockUnit; the type field is 20.
		/// </summary>
		private void DemandeUnLockUnit(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				FFichePrincipale.Glory.UnLockOperation(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_UNLOCKUNIT, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeUnLockUnit] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Counter clear, with fields 1–3 as in DemandeLockUnit, a synchronous call and type field
		/// 21.
		/// </summary>
		private void DemandeCounterClear(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				FFichePrincipale.Glory.CounterClearOperation(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_CLEARCOUNTER, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCounterClear] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Opens the exit cover using only fields 1 and 2; the reply is synchronous, with type
		/// field 22.
		/// </summary>
		private void DemandeOpenExitCover(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				FFichePrincipale.Glory.OpenExitCover(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_OPENEXITCOVER, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeOpenExitCover] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Closes the exit cover, with the same fields and flow as DemandeOpenExitCover; the type
		/// field is 27.
		/// </summary>
		private void DemandeCloseExitCover(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				FFichePrincipale.Glory.CloseExitCover(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_CLOSEEXITCOVER, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);				
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeCloseExitCover] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Return cash, with field 1 the ID, field 2 the sequence and field 3 the type. It stores
		/// the type only when idle, acknowledges with code 2 and then calls ReturnCash, whose
		/// outcome is not in this reply.
		/// </summary>
		private void DemandeReturnCash(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_RETURNCASH;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.ReturnCash(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeReturnCash] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Power control, with the same fields as DemandeReturnCash. It acknowledges with code 2
		/// before PowerControl runs, so an exception from the call adds a second line with code 9.
		/// </summary>
		private void DemandePowerControl(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				Requete.Type = Routine.Entier(split[3]);
				if(TLibrairie.TraitementEnCours==0)
					TLibrairie.TypeTraitementEnCours = __DEMANDE_POWERCONTROL;
				reponse = FormateReponse(__REPONSETCP_DEMANDE_ACCEPTEE, TLibrairie.TypeTraitementEnCours, false, 0, "", 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
				FFichePrincipale.Glory.PowerControl(Requete);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandePowerControl] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Enables denominations, with field 1 the ID, field 2 the sequence and the drawer block at
		/// fields 3–47 copied into Requete.Tiroir. The reply is synchronous, with type field 28
		/// chosen by the Erreur flag.
		/// </summary>
		private void DemandeEnableDenomination(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				InterpreteTrameTiroir(Requete.Tiroir, 3, split);
				FFichePrincipale.Glory.EnableDenomination(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_ENABLE_DENOMINATION, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeEnableDenomination] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		/// <summary>
		/// Disables denominations, with the same layout and flow as DemandeEnableDenomination; the
		/// type field is 29.
		/// </summary>
		private void DemandeDisableDenomination(NetworkStream ClientStream, string[] split)
		{
			string reponse;
			try
			{
				int typeReponse;
				TRequete Requete = new TRequete();

				Requete.ID = split[1];
				Requete.NumSequence = split[2];
				InterpreteTrameTiroir(Requete.Tiroir, 3, split);
				FFichePrincipale.Glory.DisableDenomination(Requete);
				if(FFichePrincipale.Glory.Reponse.Erreur)
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_SUR_ERREUR;
				else
					typeReponse = __REPONSETCP_TRAITEMENT_TERMINE_OK;
				reponse = FormateReponse(typeReponse, __DEMANDE_DISABLE_DENOMINATION, FFichePrincipale.Glory.Reponse.Erreur, FFichePrincipale.Glory.Reponse.Resultat, FFichePrincipale.Glory.Reponse.Message, FFichePrincipale.Glory.Reponse.StatusCode, FFichePrincipale.Glory.Reponse.StatusMessage, FFichePrincipale.Glory.Reponse.RBWCode, FFichePrincipale.Glory.Reponse.RBWID, FFichePrincipale.Glory.Reponse.RBWMessage, FFichePrincipale.Glory.Reponse.RCWCode, FFichePrincipale.Glory.Reponse.RCWID, FFichePrincipale.Glory.Reponse.RCWMessage, FFichePrincipale.Glory.Reponse.Info1, FFichePrincipale.Glory.Reponse.Info2, "");
				Repondre(ClientStream, reponse);
			}
			catch (Exception E)
			{
				reponse = FormateReponse(__REPONSETCP_EXCEPTION, TLibrairie.TypeTraitementEnCours, true, TGlory.__RESULT_EXCEPTION_INTERFACE, "EXCEPTION SUR FONCTION [TServeurBritelor.DemandeDisableDenomination] -> " + E.Message, 0, "", 0, 0, "", 0, 0, "", "0", "0", "");
				Repondre(ClientStream, reponse);
			}
		}

		#endregion
	}
}
