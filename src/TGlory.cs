/*
 * Drives a note unit (RBW) and a coin unit (RCW) through the BrueBoxService SOAP proxies. Each
 * public method copies a TRequete into a service request, calls the service, and writes the
 * outcome into the shared Reponse object instead of returning it. Synchronous methods fill Reponse
 * before they return. The ...Async methods only record that the request was sent; a Completed
 * handler wired in Initialisation later overwrites Reponse with the real answer.
 * TLibrairie.TraitementEnCours is a shared counter that goes up when a long operation starts and
 * down when it ends, fails or its handler runs. Returned denominations are sorted into TTiroir
 * drawers by AlimenteTiroir and AlimenteUnTiroir, whose slot order matches the face-value arrays
 * used to build outgoing requests.
 */
using System;
using System.Windows.Forms;
using System.Net.Security;
using System.Threading;
using System.Runtime.Remoting;
using TORRIZO.BrueBox;

namespace TORRIZO
{
	/// <summary>
	/// Stateful wrapper: Initialisation must run before any other method, because every call goes
	/// through BrueBoxAsync or BrueBoxAsync2, which are created there. Before that, each method
	/// hits a null proxy, lands in its catch block and reports __RESULT_EXCEPTION.
	/// </summary>
	public class TGlory
	{
		/// <summary>
		/// Single result record shared by every call and every completion handler. Each method
		/// starts with Reinit(), so a caller must read it before issuing the next request. After an
		/// ...Async call returns, its handler can replace the contents at any moment once the
		/// service answers.
		/// </summary>
		public TReponse Reponse = new TReponse();
		public TResultatEvenement ResultatEvenement = new TResultatEvenement();
		public TReponse ReponsePermanente = new TReponse();
		
		/// <summary>
		/// Main form, used here only to write log lines and, in the change handler, to reach the
		/// drawer being logged.
		/// </summary>
		private FichePrincipale FFichePrincipale;

		/// <summary>
		/// Carries change, cash-in, cash-out, collect, reset, replenishment, denomination and
		/// event-registration calls, plus the asynchronous status request. The Completed handlers
		/// for all of those asynchronous calls are subscribed on this proxy.
		/// </summary>
		private BrueBoxService BrueBoxAsync;
		/// <summary>
		/// Second proxy on the same URL, used for synchronous status, inventory, lock, unlock,
		/// counter clear and exit-cover calls. InventoryOperationCompleted is subscribed only here,
		/// so UpdateInventory must keep using this proxy or its answer would never reach a handler.
		/// </summary>
		private BrueBoxService BrueBoxAsync2;
		/// <summary>
		/// Verification details from the latest successful status reply. The synchronous GetStatus
		/// expands them into the drawers at once; the asynchronous handler only stores them here.
		/// </summary>
		private RequireVerifyInfosType GVerify;

		public const int __MODELE_CI10 = 0;
		public const int __MODELE_RBW_RCW = 1;
		/// <summary>
		/// __RBW and __RCW hold the same values as __DEVID_RBW100 and __DEVID_RCW100 (1 and 2). The
		/// drawer-filling code compares devid with the first pair while the request builders send
		/// the second, so the two sets must stay equal.
		/// </summary>
		public const int __RBW = 1;
		public const int __RCW = 2;
		
		/// <summary>
		/// Machine status codes returned in Status.Code. Values 0 to 18 are also the indexes of the
		/// text entries in GetStatusString, so renumbering one side breaks the other.
		/// </summary>
		public const int __STATUS_CODE_INIT = 0;
		public const int __STATUS_CODE_IDLE = 1;
		public const int __STATUS_CODE_CHANGE = 2;
		public const int __STATUS_CODE_DEPOSIT_WAIT = 3;
		public const int __STATUS_CODE_DEPOSIT_COUNTING = 4;
		public const int __STATUS_CODE_DISPENSE = 5;
		public const int __STATUS_CODE_DEPOSITREMOVWAIT = 6;
		public const int __STATUS_CODE_DISPENSEREMOVWAIT = 7;
		public const int __STATUS_CODE_RESET = 8;
		public const int __STATUS_CODE_DEPOSITCANCEL = 9;
		public const int __STATUS_CODE_CALCAMOUNT = 10;
		public const int __STATUS_CODE_CASHINCANCEL = 11;
		public const int __STATUS_CODE_COLLECT = 12;
		public const int __STATUS_CODE_ERROR = 13;
		public const int __STATUS_CODE_UPFARMA = 14;
		public const int __STATUS_CODE_READLOG = 15;
		public const int __STATUS_CODE_WAITREPLENISH = 16;
		public const int __STATUS_CODE_CALCREPLENISH = 17;
		public const int __STATUS_CODE_UNLOCKING = 18;

		public const int __STATUS_WAITING_INVENTORY = 19;

		public const int __STATUS_FIXED_DEPOSIT_AMOUNT = 20;
		public const int __STATUS_FIXED_DISPENSE_AMOUNT = 21;
		
		public const int __STATUS_CODE_WAITERRORRECOVERY = 30;

		/// <summary>
		/// Cash-unit numbers as reported in inventory replies. AlimenteTiroir sums counts only from
		/// the five CTGY units on the RBW side and from the OVF unit on the RCW side. RBW and RCW
		/// stacker numbers overlap (4043 to 4045), so the devid of the enclosing cash-units entry
		/// is what tells them apart.
		/// </summary>
		public const int __UNITNO_RBW_STK1 = 4043;
		public const int __UNITNO_RBW_STK2 = 4044;
		public const int __UNITNO_RBW_STK3 = 4045;
		public const int __UNITNO_RBW_CTGY1 = 4056;
		public const int __UNITNO_RBW_CTGY2 = 4057;
		public const int __UNITNO_RBW_CTGY3 = 4058;
		public const int __UNITNO_RBW_CTGY4A = 4059;
		public const int __UNITNO_RBW_CTGY4B = 4060;
		public const int __UNITNO_RBW_CAPBIN = 4069;

		public const int __UNITNO_RCW_STK1 = 4043;
		public const int __UNITNO_RCW_STK2 = 4044;
		public const int __UNITNO_RCW_STK3 = 4045;
		public const int __UNITNO_RCW_STK4 = 4046;
		public const int __UNITNO_RCW_STK5 = 4047;
		public const int __UNITNO_RCW_STK6 = 4048;
		public const int __UNITNO_RCW_STK7 = 4054;
		public const int __UNITNO_RCW_STK8 = 4055;
		public const int __UNITNO_RCW_OVF = 4084;
		
		public const int __DEVID_RBW100 = 1;
		public const int __DEVID_RCW100 = 2;
		
		public const int __FCC_REQ_All_INV = 0;
		public const int __FCC_REQ_MACHINE_INV = 1;
		public const int __FCC_REQ_DISPENSABLE_INV = 2;
		
		public const int __FCC_RES_CASSETTE_INV = 3;

		/// <summary>
		/// Cash.type values in replies. AlimenteTiroir routes types 3 and 4 (inventory) or 1 and 2
		/// (change and cancel replies) to drawers 0 and 1. __FCC_RES_CASSETTE_INV and
		/// __FCC_RES_MACHINE_INV share the value 3. CashOutAsync reuses __FCC_RES_RENDU as the
		/// request's Cash.type.
		/// </summary>
		public const int __FCC_RES_BOTH_INV = 0;
		public const int __FCC_RES_MACHINE_INV = 3;
		public const int __FCC_RES_DISPENSABLE_INV = 4;
		public const int __FCC_RES_ENCAISSEMENT = 1;
		public const int __FCC_RES_RENDU = 2;

		public const int __FCC_REQ_GETST_WITHOUT_CASH = 0;
		public const int __FCC_REQ_GETST_WITH_CASH = 1;

		public const int __FCC_REQ_GETST_VERIFY_OFF = 0;
		public const int __FCC_REQ_GETST_VERIFY_ON = 1;
		
		/// <summary>
		/// AlimenteVerifyInfo compares val fields with the string form of
		/// __FCC_RES_GETST_VERIFY_ON, so an entry counts as flagged only when its val is exactly
		/// "1".
		/// </summary>
		public const int __FCC_RES_GETST_VERIFY_OFF = 0;
		public const int __FCC_RES_GETST_VERIFY_ON = 1;
		
		public const int __FCC_REQ_COLLECTION_TO_CST = 0;
		public const int __FCC_REQ_COLLECTION_TO_EXIT = 1;
		/// <summary>
		/// Cash.type sent by CollectOperationAsync together with the full fifteen-slot denomination
		/// table.
		/// </summary>
		public const int __FCC_REQ_COLLECTION_CASH_INFO = 5;
		
		public const int __CURRENCY_TYPE_OTHER = 0;
		public const int __CURRENCY_TYPE_NOTE = 1;
		public const int __CURRENCY_TYPE_COIN = 2;
		public const int __CURRENCY_TYPE_CREDIT = 3;
		public const int __CURRENCY_TYPE_CHECK = 4;
		public const int __CURRENCY_TYPE_COUPON = 5;
		
		public const int __COLLECT_PRTL_TYPE_CASH = 1;
		public const int __COLLECT_PRTL_TYPE_FILE = 2;
		
		/// <summary>
		/// AlimenteTiroir writes these names into drawer 1 next to the summed counts: note slot 7
		/// and coin slot 8. AlimenteVerifyInfo also reuses the coin name as its Info1 value for any
		/// collection container whose devid is not 1.
		/// </summary>
		public const string __COLLECT_CAS_NAME_NOTE = "CST"; //VARIABLE POUR CENTRALISER LES BILLETS : ERREUR VECTORIELLE
		public const string __COLLECT_CAS_NAME_COIN = "COFB"; //VARIABLE POUR CENTRALISER LES PIECES : ERREUR VECTORIELLE

		public const int __FCC_REQ_GETSTATUS_WITHOUT_CASH = 0;
		public const int __FCC_REQ_GETSTATUS_WITH_CASH = 1;
		
		/// <summary>
		/// Operation states grouped in blocks by activity: 2000s for deposit, store and count,
		/// 3000s for dispense, 4000s for refill, 6000s for collect and verify, 7000s for inventory
		/// and cash-unit clearing, 8000s for download and log reading, and 9000s for busy and error
		/// states.
		/// </summary>
		public const int __STATE_INITIALIZE = 0;
		public const int __STATE_IDLE = 1000;
		public const int __STATE_IDLE_OCCUPY = 1500;
		public const int __STATE_DEPOSIT_BUSY = 2000;
		public const int __STATE_DEPOSIT_COUNTING = 2050;
		public const int __STATE_DEPOSIT_END = 2055;
		public const int __STATE_WAIT_STORE = 2100;
		public const int __STATE_STORE_BUSY = 2200;
		public const int __STATE_STORE_END = 2300;
		public const int __STATE_WAIT_RETURN = 2500;
		public const int __STATE_COUNT_BUSY = 2600;
		public const int __STATE_COUNT_COUNTING = 2610;
		public const int __STATE_REPLENISH_BUSY = 2700;
		public const int __STATE_DISPENSE_BUSY = 3000;
		public const int __STATE_WAIT_DISPENSE = 3100;
		public const int __STATE_REFILL = 4000;
		public const int __STATE_REFILL_COUNTING = 4050;
		public const int __STATE_REFILL_END = 4055;
		public const int __STATE_RESET = 5000;
		public const int __STATE_COLLECT_BUSY = 6000;
		public const int __STATE_VERIFY_BUSY = 6500;
		public const int __STATE_VERIFYCOLLECT_BUSY = 6600;
		public const int __STATE_INVENTORY_CLEAR = 7000;
		public const int __STATE_INVENTORY_ADJUST = 7100;
		public const int __STATE_CLEAR_CASH_UNITS = 7200;
		public const int __STATE_DOWNLOAD_BUSY = 8000;
		public const int __STATE_LOG_READ_BUSY = 8100;
		public const int __STATE_BUSY = 9100;
		public const int __STATE_ERROR = 9200;
		public const int __STATE_COM_ERROR = 9300;
		public const int __STATE_WAIT_FOR_RESET = 9400;
		public const int __STATE_CONFIG_ERROR = 9500;
		public const int __STATE_LOCKED_BY_OTHER_SESSION = 50000;

		/// <summary>
		/// Result codes returned by the service as strings and compared after conversion through
		/// Routine.Entier. Only 0 counts as success in this class. Catch blocks set 501 for local
		/// exceptions, and handlers set 502 when the proxy reports arg.Error.
		/// </summary>
		public const int __RESULT_COMPLETE = 0;
		public const int __RESULT_CANCEL = 1;
		public const int __RESULT_RESET = 2;
		public const int __RESULT_OCCUPY_OTHER = 3;
		public const int __RESULT_OCCUPY_OFF = 4;
		public const int __RESULT_NOT_OCCUPY = 5;
		public const int __RESULT_CHANGE_INVALID_ORDER = 6;
		public const int __RESULT_RECOVERY_FAILD = 7;
		public const int __RESULT_RECOVERY_SUCCESS = 8;
		public const int __RESULT_SHORTAGECASH_CANCEL = 9;
		public const int __RESULT_SHORTAGECASH = 10;
		public const int __RESULT_EXCERROR = 11;
		public const int __RESULT_DISCORD = 12;
		public const int __RESULT_STOPDEPOSIT_ERROR = 13;
		public const int __RESULT_SESSION_COUNT_OVER = 16;
		public const int __RESULT_SESSION_OFF = 20;
		public const int __RESULT_SESSION_NOT_GET = 21;
		public const int __RESULT_SESSION_TIMEOUT = 22;		
		public const int __RESULT_VERIFICATION_ERROR = 32;
		public const int __RESULT_ILLEGAL_DENOMI_ERROR = 33;
		public const int __RESULT_SHORTAGE_STK_ERROR = 34;

		public const int __RESULT_CI_SERVEUR_COM_ERROR = 35;
		public const int __RESULT_INVALID_CASSETTE_NUMBER = 40;
		public const int __RESULT_PARAMERROR = 98;
		public const int __RESULT_PGERROR = 99;
		public const int __RESULT_DEVICE_ERROR = 100;
		public const int __RESULT_EXCEPTION = 501;
		public const int __RESULT_EXCEPTION_CASH = 502;
		public const int __RESULT_ECOUTEUR_DEJA_INITIALISE = 503;
		public const int __RESULT_ECOUTEUR_NON_INITIALISE = 504;

		public const int __RESULT_SERVEUR_TCP_PRET = 1001;
		public const int __RESULT_DEMANDE_ACCEPTEE = 1002;
		public const int __RESULT_DEMANDE_REFUSEE = 1003;
		public const int __RESULT_TRAITEMENT_EN_COURS = 1004;
		public const int __RESULT_TRAITEMENT_TERMINE_OK = 1005;
		public const int __RESULT_TRAITEMENT_TERMINE_SUR_ERREUR = 1006;
		public const int __RESULT_AUCUN_TRAITEMENT_EN_COURS = 1007;
		public const int __RESULT_DEMANDE_REFUSEE_TRAITEMENT_EN_COURS = 1008;
		public const int __RESULT_EXCEPTION_INTERFACE = 1009;
		public const int __RESULT_MESSAGE_INCONNU = 1010;

		public const int __STATUS_EMPTY = 0;
		public const int __STATUS_NEAR_EMPTY = 1;
		public const int __STATUS_EXIST = 2;
		public const int __STATUS_NEAR_FULL = 3;
		public const int __STATUS_FULL = 4;
		
		/// <summary>
		/// Set in Resultat by every ...Async starter. It equals __RESULT_CANCEL numerically, so a
		/// Resultat of 1 straight after an async start means "sent", and the real outcome arrives
		/// later through the handler.
		/// </summary>
		public const int __DEMANDE_TRANSMISE = 1;

		/// <summary>
		/// Only stores the form; no proxy exists until Initialisation is called.
		/// </summary>
		public TGlory(FichePrincipale LFichePrincipale)
		{
			FFichePrincipale = LFichePrincipale;
		}

		public bool Initialisation()
		{
			try
			{
				// Clears the previous answer first, so a failure here is not mixed with leftovers
				// from an earlier call.
				this.Reponse.Reinit();
				// Both proxies get the same endpoint built from TLibrairie.AdresseIPCash. The URL
				// is also kept in TLibrairie.UrlCash for use elsewhere.
				TLibrairie.UrlCash = "http://" + TLibrairie.AdresseIPCash + "/axis2/services/BrueBoxService/";
				BrueBoxAsync = new BrueBoxService();
				BrueBoxAsync.Url = TLibrairie.UrlCash;
				BrueBoxAsync2 = new BrueBoxService();
				BrueBoxAsync2.Url = TLibrairie.UrlCash;
				// Handlers are attached to the freshly created proxies. A second call to
				// Initialisation builds new proxies rather than subscribing twice on the same
				// ones, so each reply raises its handler once.
				BrueBoxAsync.GetStatusCompleted += new GetStatusCompletedEventHandler(GetStatusCompletedEventHandler);
				BrueBoxAsync2.InventoryOperationCompleted += new InventoryOperationCompletedEventHandler(InventoryOperationCompletedEventHandler);
				BrueBoxAsync.ChangeOperationCompleted += new ChangeOperationCompletedEventHandler(ChangeOperationCompletedEventHandler);
				BrueBoxAsync.StartCashinOperationCompleted += new StartCashinOperationCompletedEventHandler(StartCashinOperationCompletedEventHandler);
				BrueBoxAsync.EndCashinOperationCompleted += new EndCashinOperationCompletedEventHandler(EndCashinOperationCompletedEventHandler);
				BrueBoxAsync.CashinCancelOperationCompleted += new CashinCancelOperationCompletedEventHandler(CashinCancelOperationCompletedEventHandler);
				BrueBoxAsync.CashoutOperationCompleted += new CashoutOperationCompletedEventHandler(CashoutOperationCompletedEventHandler);
				BrueBoxAsync.CollectOperationCompleted += new CollectOperationCompletedEventHandler(CollectOperationCompletedEventHandler);
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				// On failure the shared operation counter is forced back to 0, since no operation
				// can be running without working proxies.
				TLibrairie.TraitementEnCours = 0;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION DU FONCTION [TGlory.Initialisation] : " + e.Message;
				return false;
			}
		}
		
		public bool DemarrerEcouteCash(TRequete Requete)
		{
			try
			{
				// Registers this host, given by TLibrairie.AdresseIPAttenteCash and PortCash, with
				// the service so it can push events. The call is synchronous on BrueBoxAsync and
				// returns false whenever the result is not __RESULT_COMPLETE.
				FFichePrincipale.Log("ACTIVATION EMISSION EVENEMENT A PARTIR DU GLORY..." + System.Environment.NewLine);
				Reponse.Reinit();
				RegisterEventRequestType ARegisterEvent = new RegisterEventRequestType();
				ARegisterEvent.Id = Requete.ID;
				ARegisterEvent.SeqNo = Requete.NumSequence;
				// The port travels as a string because the generated request type declares it that
				// way.
				ARegisterEvent.Url = TLibrairie.AdresseIPAttenteCash;
				ARegisterEvent.Port = TLibrairie.PortCash.ToString();
				RegisterEventResponseType response = BrueBoxAsync.RegisterEventOperation(ARegisterEvent);
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				// Resultat and Message are filled before this test, so the caller gets the
				// service's own code and text even when the method returns false.
				if (Reponse.Resultat != __RESULT_COMPLETE)
				{
					Reponse.Erreur = true; 
					return false;
				}
				return true;
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.DemarrerEcouteCash] -> " + e.Message;
				return false;
			}
		}

		public bool ArreterEcouteCash(TRequete Requete)
		{
			try
			{
				// Counterpart of DemarrerEcouteCash: it sends the same address and port to stop
				// event delivery. It returns the negation of Reponse.Erreur, which is true only
				// for a complete result.
				FFichePrincipale.Log("DESACTIVATION EMISSION EVENEMENT A PARTIR DU GLORY..." + System.Environment.NewLine);
				Reponse.Reinit();
				UnRegisterEventRequestType AUnRegisterEvent = new UnRegisterEventRequestType();
				AUnRegisterEvent.Id = Requete.ID;
				AUnRegisterEvent.SeqNo = Requete.NumSequence;
				AUnRegisterEvent.Url = TLibrairie.AdresseIPAttenteCash;
				AUnRegisterEvent.Port = TLibrairie.PortCash.ToString();
				UnRegisterEventResponseType response = BrueBoxAsync.UnRegisterEventOperation(AUnRegisterEvent);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.ArreterEcouteCash] -> " + e.Message;
				return false;
			}
		}

		public void GetStatus(TRequete Requete)
		{
			try
			{
				// Synchronous status query on BrueBoxAsync2. It blocks until the reply arrives and
				// leaves the shared operation counter unchanged.
				this.Reponse.Reinit();
				StatusRequestType request = new StatusRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new StatusOptionType();
				// Requete.Type and Requete.TypeVerification are sent as their ToString text. The
				// __FCC_REQ_GETST_* constants list the values they take.
				request.Option.type = Requete.Type.ToString();
				request.RequireVerification = new RequireVerificationType();
				request.RequireVerification.type = Requete.TypeVerification.ToString();
				StatusResponseType response = BrueBoxAsync2.GetStatus(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				// Status fields are read only on a complete result; on any other code the reply's
				// Status block is not touched at all.
				if (Reponse.Erreur == false)
				{
					Reponse.StatusCode = Routine.Entier(response.Status.Code);
					Reponse.StatusMessage = TLibrairie.GetMsgStatusCode(Reponse.StatusCode);
					AlimenteDevStatusGetStatus(response.Status.DevStatus);
					GVerify = response.RequireVerifyInfos;
					// RequireVerifyInfos is optional in the reply. When present,
					// AlimenteVerifyInfo fills drawer 0 and may set Info1 and Info2.
					if (GVerify != null)
					{
						AlimenteVerifyInfo(GVerify, Reponse.Tiroir);
					}
				}
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.GetStatusAsync] -> " + e.Message;
			}
		}

		public void GetInventory(TRequete Requete)
		{
			try
			{
				// Synchronous inventory on BrueBoxAsync2, with no change to the operation counter.
				this.Reponse.Reinit();
				InventoryRequestType request = new InventoryRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new InventoryOptionType();
				request.Option.type = Requete.Type.ToString();
				InventoryResponseType response = BrueBoxAsync2.InventoryOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				// Machine inventory (type 3) goes to Tiroir[0] and dispensable inventory (type 4)
				// to Tiroir[1]. Info1 receives the unit-status marker built by AlimenteTiroir. The
				// drawers are filled even when the result is not complete.
				AlimenteTiroir(response.Cash, response.CashUnits, Reponse.Tiroir, __FCC_RES_MACHINE_INV, __FCC_RES_DISPENSABLE_INV, ref Reponse.Info1);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.UpdateInventory] -> " + e.Message;
			}
		}

		public void LockOperation(TRequete Requete)
		{
			try
			{
				// Uses the same synchronous pattern as the other simple commands: build the
				// request from ID, NumSequence and Type, call BrueBoxAsync2, then copy the result
				// code and its message. The operation counter is not touched.
				this.Reponse.Reinit();
				LockUnitRequestType request = new LockUnitRequestType();
				LockUnitResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new LockUnitOptionType();
				request.Option.type = Requete.Type.ToString();
				response = BrueBoxAsync2.LockUnitOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.LockOperation] -> " + e.Message;
			}
		}

		public void UnLockOperation(TRequete Requete)
		{
			try
			{
				// Mirror of LockOperation, with the unlock request types and Requete.Type as the
				// option.
				this.Reponse.Reinit();
				UnLockUnitRequestType request = new UnLockUnitRequestType();
				UnLockUnitResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new UnLockUnitOptionType();
				request.Option.type = Requete.Type.ToString();
				response = BrueBoxAsync2.UnLockUnitOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.UnLockOperation] -> " + e.Message;
			}
		}

		public void CounterClearOperation(TRequete Requete)
		{
			try
			{
				// Same synchronous pattern; Requete.Type selects which counters the service
				// clears.
				this.Reponse.Reinit();
				CounterClearRequestType request = new CounterClearRequestType();
				CounterClearResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new CounterClearOptionType();
				request.Option.type = Requete.Type.ToString();
				response = BrueBoxAsync2.CounterClearOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CounterClearOperation] -> " + e.Message;
			}
		}

		public void OpenExitCover(TRequete Requete)
		{
			try
			{
				// This request carries only ID and sequence number; there is no option to set.
				this.Reponse.Reinit();
				OpenExitCoverRequestType request = new OpenExitCoverRequestType();
				OpenExitCoverResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync2.OpenExitCoverOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.OpenExitCover] -> " + e.Message;
			}
		}

		public void CloseExitCover(TRequete Requete)
		{
			try
			{
				// Mirror of OpenExitCover, with the close request types.
				this.Reponse.Reinit();
				CloseExitCoverRequestType request = new CloseExitCoverRequestType();
				CloseExitCoverResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync2.CloseExitCoverOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CloseExitCover] -> " + e.Message;
			}
		}

		//////////////// WAC130384 DEBUT /////////////
		public bool StartChangeAsync(TRequete Requete)
		{
			try
			{
				// The counter is raised before sending and lowered by
				// ChangeOperationCompletedEventHandler. If sending itself throws, the catch lowers
				// it instead, keeping increments and decrements paired.
				TLibrairie.TraitementEnCours++;
				this.Reponse.Reinit();
				ChangeRequestType ARequest = new ChangeRequestType();
				ARequest.Id = Requete.ID;
				ARequest.SeqNo = Requete.NumSequence;
				ARequest.Amount = Requete.Montant.ToString();
				// The proxy timeout is in milliseconds, so 6000000 means 100 minutes. It is set on
				// the shared BrueBoxAsync and stays in force for every later call on that proxy.
				BrueBoxAsync.Timeout = 6000000;
				BrueBoxAsync.ChangeOperationAsync(ARequest);
				Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE D'ENCAISSEMENT TRANSMISE.";
				Reponse.Erreur = false;
				FFichePrincipale.Log("StartChangeAsync : Montant : " + ARequest.Amount + System.Environment.NewLine);
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartChangeAsync] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Runs when the change request answers. It replaces Reponse with the result, the machine
		/// status, the amount, the manual deposit and both drawers, then lowers the operation
		/// counter raised by StartChangeAsync.
		/// </summary>
		private void ChangeOperationCompletedEventHandler(object sender, ChangeOperationCompletedEventArgs arg)
		{
			// Receives the unit-status marker from AlimenteTiroir, but the marker is not kept
			// after this method. In this reply Info1 carries the amount instead.
			string Tiroir_OVF = "";
			try
			{
				Reponse.Reinit();
				// When the proxy reports an error, arg.Result must not be read, because the
				// event-args class throws on access in that case. So the handler records 502,
				// lowers the counter and leaves.
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				// Status is optional in the change reply; without it, StatusCode and the RCW and
				// RBW fields keep the values left by Reinit.
				if (arg.Result.Status != null)
				{
					Reponse.StatusCode = Routine.Entier(arg.Result.Status.Code);
					Reponse.StatusMessage = TLibrairie.GetMsgStatusCode(Reponse.StatusCode);
					AlimenteDevStatus(arg.Result.Status.DevStatus);
				}
				// Only the empty string is filtered out. A null Amount or ManualDeposit passes the
				// test and is copied as null.
				if (arg.Result.Amount != "") { Reponse.Info1 = arg.Result.Amount; }
				if (arg.Result.ManualDeposit != "") { Reponse.Info2 = arg.Result.ManualDeposit; }
				// Cash blocks of type 1 fill Tiroir[0] and type 2 fill Tiroir[1]; no cash-unit
				// detail is passed for this reply.
				AlimenteTiroir(arg.Result.Cash, null, Reponse.Tiroir, __FCC_RES_ENCAISSEMENT, __FCC_RES_RENDU, ref Tiroir_OVF);
				// One log call writes every field of the answer, each label right-justified to 20
				// characters.
				FFichePrincipale.Log(Routine.JustifieD("ChangeOperationCompletedEventHandler", 20) + ":" + System.Environment.NewLine,
					Routine.JustifieD("Reponse.Resultat", 20) + ":" + Reponse.Resultat.ToString() + System.Environment.NewLine,
					Routine.JustifieD("Reponse.Message", 20) + ":" + Reponse.Message + System.Environment.NewLine,
					Routine.JustifieD("Reponse.StatusCode", 20) + ":" + Reponse.StatusCode.ToString() + System.Environment.NewLine,
					Routine.JustifieD("Reponse.StatusMessage", 20) + ":" + Reponse.StatusMessage + System.Environment.NewLine,
					Routine.JustifieD("Reponse.info1", 20) + ":" + Reponse.Info1 + System.Environment.NewLine,
					Routine.JustifieD("Reponse.info2", 20) + ":" + Reponse.Info2 + System.Environment.NewLine,
					Routine.JustifieD("Reponse.tiroir", 20) + ":" + TLibrairie.FormateTrameTiroir(FFichePrincipale.Glory.Reponse.Tiroir) + System.Environment.NewLine);
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.ChangeOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC130384 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool CancelChangeOperation(TRequete Requete)
		{
			try
			{
				// Synchronous cancel of a pending change. It leaves the counter alone, because the
				// pending change still completes through ChangeOperationCompletedEventHandler,
				// which lowers it.
				Reponse.Reinit();
				ChangeCancelRequestType ARequest = new ChangeCancelRequestType();
				ChangeCancelResponseType response;
				ARequest.Id = Requete.ID;
				ARequest.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.ChangeCancelOperation(ARequest);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CancelChangeOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool StartCashInAsync(TRequete Requete)
		{
			try
			{
				// Opens a cash-in session. The counter raised here is lowered by the start handler
				// only on failure. On success it stays raised until EndCashInAsync or
				// CancelCashInAsync completes.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				StartCashinRequestType ARequest = new StartCashinRequestType();
				ARequest.Id = Requete.ID;
				ARequest.SeqNo = Requete.NumSequence;
				BrueBoxAsync.StartCashinOperationAsync(ARequest);
				this.Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE START CASH IN TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartCashInAsync] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Completion of the cash-in start. It lowers the counter only on error, so a successful
		/// session keeps one unit counted until an end or cancel handler runs.
		/// </summary>
		private void StartCashinOperationCompletedEventHandler(object sender, StartCashinOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (Reponse.Erreur == true) { TLibrairie.TraitementEnCours--; }
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartCashinOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool EndCashInAsync(TRequete Requete)
		{
			try
			{
				// Closes the session opened by StartCashInAsync or StartCashIn. There is
				// deliberately no increment, because the end handler's decrement balances the one
				// from the start.
				Reponse.Reinit();
				EndCashinRequestType request = new EndCashinRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				BrueBoxAsync.EndCashinOperationAsync(request);
				Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE END CASH IN TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EndCashInAsync] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Completion of the cash-in end. It copies the manual deposit and the counted
		/// denominations, then lowers the counter that the start left raised.
		/// </summary>
		private void EndCashinOperationCompletedEventHandler(object sender, EndCashinOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (arg.Result.ManualDeposit != "") { Reponse.Info2 = arg.Result.ManualDeposit; }
				// Here Cash is a single block rather than an array, so everything lands in
				// Tiroir[0] whatever its type.
				if (arg.Result.Cash != null)
				{
					AlimenteUnTiroir(arg.Result.Cash.Denomination, Reponse.Tiroir[0]);
				}
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EndCashinOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool CancelCashInAsync(TRequete Requete)
		{
			try
			{
				// Like EndCashInAsync, this sends without incrementing; its handler releases the
				// count held by the open session.
				Reponse.Reinit();
				CashinCancelRequestType ARequest = new CashinCancelRequestType();
				ARequest.Id = Requete.ID;
				ARequest.SeqNo = Requete.NumSequence;
				BrueBoxAsync.CashinCancelOperationAsync(ARequest);
				this.Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE CANCEL CASH IN TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CancelCashInAsync] -> " + e.Message;
				return false;
			}
		}
		
		/// <summary>
		/// Completion of the cash-in cancel. Info1 receives the unit-status marker from
		/// AlimenteTiroir rather than an amount.
		/// </summary>
		private void CashinCancelOperationCompletedEventHandler(object sender, CashinCancelOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (arg.Result.ManualDeposit != "") { Reponse.Info2 = arg.Result.ManualDeposit; }
				AlimenteTiroir(arg.Result.Cash, null, Reponse.Tiroir, __FCC_RES_ENCAISSEMENT, __FCC_RES_RENDU, ref Reponse.Info1);
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CashinCancelOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool CashOutAsync(TRequete Requete)
		{
			// Face values in hundredths, listed in the same order as the slots chosen by
			// IndicePieceID and IndiceBilletID. Slot i of each drawer therefore always maps to
			// element i here.
			string[] denominationRCWData = new String[8] { "200", "100", "50", "20", "10", "5", "2", "1" };
			string[] denominationRBWData = new String[7] { "50000", "20000", "10000", "5000", "2000", "1000", "500" };
			try
			{
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				CashoutRequestType request = new CashoutRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Cash = new CashType();
				request.Cash.type = __FCC_RES_RENDU.ToString();
				// Fifteen slots: 0 to 7 for coins and 8 to 14 for notes. Only denominations with a
				// positive count get an element; the rest stay null. For example,
				// RCW100_Piece.Piece[2] = 3 fills slot 2 with fv "50" and Piece "3".
				request.Cash.Denomination = new DenominationType[15];
				for (int i = 0; i < 8; i++)
				{
					if (Requete.Tiroir.RCW100_Piece.Piece[i] > 0)
					{
						request.Cash.Denomination[i] = new DenominationType();
						request.Cash.Denomination[i].devid = __DEVID_RCW100.ToString();
						request.Cash.Denomination[i].Status = "0";
						request.Cash.Denomination[i].cc = "EUR";
						request.Cash.Denomination[i].fv = denominationRCWData[i];
						request.Cash.Denomination[i].Piece = Requete.Tiroir.RCW100_Piece.Piece[i].ToString();
					}
				}
				for (int i = 0; i < 7; i++)
				{
					if (Requete.Tiroir.RBW100_Billet.Piece[i] > 0)
					{
						request.Cash.Denomination[i + 8] = new DenominationType();
						request.Cash.Denomination[i + 8].devid = __DEVID_RBW100.ToString();
						request.Cash.Denomination[i + 8].Status = "0";
						request.Cash.Denomination[i + 8].cc = "EUR";
						request.Cash.Denomination[i + 8].fv = denominationRBWData[i];
						request.Cash.Denomination[i + 8].Piece = Requete.Tiroir.RBW100_Billet.Piece[i].ToString();
					}
				}
                // Sent asynchronously. The counter raised above is lowered by
                // CashoutOperationCompletedEventHandler, or by the catch if the send throws.
                BrueBoxAsync.CashoutOperationAsync(request);
				this.Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE CASH OUT TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CashOutAsync] -> " + e.Message;
				return false;
			}
		}
	
		/// <summary>
		/// Completion of the cash-out. It copies the dispensed denominations into Tiroir[0] and
		/// lowers the counter raised by CashOutAsync.
		/// </summary>
		private void CashoutOperationCompletedEventHandler(object sender, CashoutOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (arg.Result.Cash != null)
				{
					AlimenteUnTiroir(arg.Result.Cash.Denomination, Reponse.Tiroir[0]);
				}
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CashoutOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool StartCashIn(TRequete Requete)
		{
			try
			{
				// Synchronous version of StartCashInAsync. The counter is lowered at once on
				// failure and otherwise stays raised until EndCashIn or CancelCashIn.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				StartCashinRequestType request = new StartCashinRequestType();
				StartCashinResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.StartCashinOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (Reponse.Erreur == true) { TLibrairie.TraitementEnCours--; }
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartCashIn] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool EndCashIn(TRequete Requete)
		{
			try
			{
				// Synchronous session end. It lowers the counter taken by StartCashIn whether or
				// not the result is complete.
				Reponse.Reinit();
				EndCashinRequestType request = new EndCashinRequestType();
				EndCashinResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.EndCashinOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				// Both Cash and its Denomination array are optional in this reply, so both are
				// checked before filling Tiroir[0].
				if ((response.Cash != null) && (response.Cash.Denomination != null))
				{
					AlimenteUnTiroir(response.Cash.Denomination, Reponse.Tiroir[0]);
				}
				// Info2 is set unconditionally here, unlike the asynchronous handler, so a missing
				// ManualDeposit becomes null.
				Reponse.Info2 = response.ManualDeposit;
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EndCashIn] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool CancelCashIn(TRequete Requete)
		{
			try
			{
				// Synchronous cancel. It releases the count held by the session whatever the
				// result.
				Reponse.Reinit();
				CashinCancelRequestType request = new CashinCancelRequestType();
				CashinCancelResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.CashinCancelOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				Reponse.Info2 = response.ManualDeposit;
				// Info1 receives the marker built by AlimenteTiroir. With no cash-unit detail it
				// reads "S????????"; when response.Cash is null it stays "S??????", because
				// AlimenteTiroir returns before appending.
				AlimenteTiroir(response.Cash, null, Reponse.Tiroir, __FCC_RES_ENCAISSEMENT, __FCC_RES_RENDU, ref Reponse.Info1);
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CancelCashIn] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public bool ResetOperation(TRequete Requete)
		{
			try
			{
				// A successful call forces the counter to 0 rather than decrementing it, which
				// also clears counts held by sessions or async operations still pending. Only the
				// catch path uses a decrement.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				ResetRequestType request = new ResetRequestType();
				ResetResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.ResetOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (response.Status != null)
				{
					Reponse.StatusCode = Routine.Entier(response.Status.Code);
					Reponse.StatusMessage = TLibrairie.GetMsgStatusCode(Reponse.StatusCode);
					AlimenteDevStatus(response.Status.DevStatus);
				}
				TLibrairie.TraitementEnCours = 0;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.ResetOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160784 FIN /////////////
		
		//////////////// WAC110484 DEBUT /////////////
		public bool CollectOperationAsync(TRequete Requete)
		{
			string[] denominationRCWData = new String[8] { "200", "100", "50", "20", "10", "5", "2", "1" };
			string[] denominationRBWData = new String[7] { "50000", "20000", "10000", "5000", "2000", "1000", "500" };
			try
			{
				// Asynchronous collect. The counter raised here is lowered by
				// CollectOperationCompletedEventHandler.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				CollectRequestType request = new CollectRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new CollectOptionType();
				request.Option.type = Requete.Option.ToString();
				// A value of -1 in RequireVerification or Partial leaves that element out of the
				// request; any other value is sent as its text.
				if (Requete.RequireVerification > -1)
				{
					request.RequireVerification = new RequireVerificationType();
					request.RequireVerification.type = Requete.RequireVerification.ToString();
				}
				if (Requete.Partial > -1)
				{
					request.Partial = new CollectPartialType();
					request.Partial.type = Requete.Partial.ToString();
				}
				request.Cash = new CashType();
				request.Cash.type = __FCC_REQ_COLLECTION_CASH_INFO.ToString();
				// Unlike CashOutAsync, all fifteen slots are filled, including zero counts. The
				// service therefore receives a full table using the same slot layout.
				request.Cash.Denomination = new DenominationType[15];
				for (int i = 0; i < 8; i++)
				{
					request.Cash.Denomination[i] = new DenominationType();
					request.Cash.Denomination[i].devid = __DEVID_RCW100.ToString();
					request.Cash.Denomination[i].Status = "0";
					request.Cash.Denomination[i].cc = "EUR";
					request.Cash.Denomination[i].fv = denominationRCWData[i];
					request.Cash.Denomination[i].Piece = Requete.Tiroir.RCW100_Piece.Piece[i].ToString();
				}
				for (int i = 0; i < 7; i++)
				{
					request.Cash.Denomination[i + 8] = new DenominationType();
					request.Cash.Denomination[i + 8].devid = __DEVID_RBW100.ToString();
					request.Cash.Denomination[i + 8].Status = "0";
					request.Cash.Denomination[i + 8].cc = "EUR";
					request.Cash.Denomination[i + 8].fv = denominationRBWData[i];
					request.Cash.Denomination[i + 8].Piece = Requete.Tiroir.RBW100_Billet.Piece[i].ToString();
				}
				BrueBoxAsync.CollectOperationAsync(request);
				this.Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE DE COLLECT TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CollectOperationAsync] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Completion of the collect. Here Cash is an array and only its first element is read into
		/// Tiroir[0]; an empty array throws and ends in the catch with result 501.
		/// </summary>
		private void CollectOperationCompletedEventHandler(object sender, CollectOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				// Starting from true and clearing it on success gives the same outcome as the
				// one-line test used in the other handlers.
				Reponse.Erreur = true;
				if (Routine.Entier(arg.Result.result) == __RESULT_COMPLETE)
				{
					Reponse.Erreur = false;
				}
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (arg.Result.Cash != null)
				{
					AlimenteUnTiroir(arg.Result.Cash[0].Denomination, Reponse.Tiroir[0]);
				}
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.CollectOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC110484 FIN /////////////

		//////////////// WAC150484 DEBUT /////////////
		public bool StartReplenishmentFromEntranceOperation(TRequete Requete)
		{
			try
			{
				// Synchronous start of a replenishment from the entrance. The counter stays raised
				// on success until the matching end or cancel call lowers it.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				StartReplenishmentFromEntranceRequestType request = new StartReplenishmentFromEntranceRequestType();
				StartReplenishmentFromEntranceResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.StartReplenishmentFromEntranceOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (Reponse.Erreur == true) { TLibrairie.TraitementEnCours--; }
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartReplenishmentFromEntranceOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC150484 FIN /////////////

		//////////////// WAC150484 DEBUT /////////////
		public bool EndReplenishmentFromEntranceOperation(TRequete Requete)
		{
			try
			{
				// Closes the replenishment session opened above and lowers its count whatever the
				// result.
				Reponse.Reinit();
				EndReplenishmentFromEntranceRequestType request = new EndReplenishmentFromEntranceRequestType();
				EndReplenishmentFromEntranceResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.EndReplenishmentFromEntranceOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if ((response.Cash != null) && (response.Cash.Denomination != null))
				{
					AlimenteUnTiroir(response.Cash.Denomination, Reponse.Tiroir[0]);
				}
				Reponse.Info2 = response.ManualDeposit;
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EndReplenishmentFromEntranceOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC150484 FIN /////////////


		//////////////// WAC150484 DEBUT /////////////
		public bool ReplenishmentFromEntranceCancelOperation(TRequete Requete)
		{
			try
			{
				// Cancels the entrance replenishment. Info1 receives the AlimenteTiroir marker, as
				// in CancelCashIn.
				Reponse.Reinit();
				ReplenishmentFromEntranceCancelRequestType request = new ReplenishmentFromEntranceCancelRequestType();
				ReplenishmentFromEntranceCancelResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.ReplenishmentFromEntranceCancelOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				Reponse.Info2 = response.ManualDeposit;
				AlimenteTiroir(response.Cash, null, Reponse.Tiroir, __FCC_RES_ENCAISSEMENT, __FCC_RES_RENDU, ref Reponse.Info1);
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.ReplenishmentFromEntranceCancelOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC150484 FIN /////////////

		//////////////// WAC160484 DEBUT /////////////
		public bool ReturnCash(TRequete Requete)
		{
			try
			{
				// Self-contained synchronous call: the counter goes up and back down within the
				// same call, so its net effect is zero.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				ReturnCashRequestType request = new ReturnCashRequestType();
				ReturnCashResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new ReturnCashOptionType();
				request.Option.type = Requete.Type.ToString();
				response = BrueBoxAsync.ReturnCashOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.ReturnCash] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC160484 FIN /////////////

		//////////////// WAC170384 DEBUT /////////////
		public bool PowerControl(TRequete Requete)
		{
			try
			{
				// As with ResetOperation, success resets the counter to 0 instead of decrementing
				// it.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				PowerControlRequestType request = new PowerControlRequestType();
				PowerControlResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new PowerControlOptionType();
				request.Option.type = Requete.Type.ToString();
				response = BrueBoxAsync.PowerControlOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				TLibrairie.TraitementEnCours = 0;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.PowerControl] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC170384 FIN /////////////

		//////////////// WAC150484 DEBUT /////////////
		public bool StartReplenishmentFromCassetteOperation(TRequete Requete)
		{
			try
			{
				// Cassette counterpart of the entrance replenishment start, with the same counter
				// rule: it stays raised only on success.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				StartReplenishmentFromCassetteRequestType request = new StartReplenishmentFromCassetteRequestType();
				StartReplenishmentFromCassetteResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.StartReplenishmentFromCassetteOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if (Reponse.Erreur == true) { TLibrairie.TraitementEnCours--; }
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.StartReplenishmentFromCassetteOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC150484 FIN /////////////

		//////////////// WAC150484 DEBUT /////////////
		public bool EndReplenishmentFromCassetteOperation(TRequete Requete)
		{
			try
			{
				// Closes the cassette replenishment and lowers its count. Unlike the entrance
				// version, it copies no manual deposit into Info2.
				Reponse.Reinit();
				EndReplenishmentFromCassetteRequestType request = new EndReplenishmentFromCassetteRequestType();
				EndReplenishmentFromCassetteResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				response = BrueBoxAsync.EndReplenishmentFromCassetteOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }

				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				if ((response.Cash != null) && (response.Cash.Denomination != null))
				{
					AlimenteUnTiroir(response.Cash.Denomination, Reponse.Tiroir[0]);
				}
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EndReplenishmentFromCassetteOperation] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC150484 FIN /////////////

		#region Status

		//////////////// WAC170384 DEBUT /////////////
		public bool GetStatusAsync(TRequete Requete)
		{
			try
			{
				// Asynchronous status on BrueBoxAsync. GetStatusCompletedEventHandler, subscribed
				// on that proxy, lowers the counter raised here.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				StatusRequestType request = new StatusRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new StatusOptionType();
				request.Option.type = Requete.Type.ToString();
				request.RequireVerification = new RequireVerificationType();
				request.RequireVerification.type = Requete.TypeVerification.ToString();
				BrueBoxAsync.GetStatusAsync(request);
				Reponse.Erreur = false;
				Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE DE STATUS TRANSMISE.";
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.GetStatusAsync] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Completion of the asynchronous status request. On success it fills the status code and
		/// device states and stores GVerify, but does not expand verification data into the drawers
		/// as the synchronous GetStatus does.
		/// </summary>
		private void GetStatusCompletedEventHandler(object sender, GetStatusCompletedEventArgs arg)
		{
			Reponse.Reinit();
			if (arg.Error != null)
			{
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION_CASH;
				Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
				TLibrairie.TraitementEnCours--;
				return;
			}
			if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
			Reponse.Resultat = Routine.Entier(arg.Result.result);
			Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
			if (Reponse.Erreur == false)
			{
				Reponse.StatusCode = Routine.Entier(arg.Result.Status.Code);
				Reponse.StatusMessage = TLibrairie.GetMsgStatusCode(Reponse.StatusCode);
				AlimenteDevStatusGetStatus(arg.Result.Status.DevStatus);
				GVerify = arg.Result.RequireVerifyInfos;
			}
			TLibrairie.TraitementEnCours--;
		}
		//////////////// WAC170384 FIN /////////////
		#endregion

		#region Inventory
		//////////////// WAC160784 DEBUT /////////////
		public bool UpdateInventory(TRequete Requete)
		{
			try
			{
				// Goes through BrueBoxAsync2 because that proxy holds the
				// InventoryOperationCompleted subscription.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				InventoryRequestType request = new InventoryRequestType();
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Option = new InventoryOptionType();
				request.Option.type = Requete.Type.ToString();
				BrueBoxAsync2.InventoryOperationAsync(request);
				this.Reponse.Resultat = __DEMANDE_TRANSMISE;
				Reponse.Message = "DEMANDE D'INVENTAIRE TRANSMISE.";
				Reponse.Erreur = false;
				return true;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				this.Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.UpdateInventory] -> " + e.Message;
				return false;
			}
		}

		/// <summary>
		/// Completion of the asynchronous inventory. Drawer 0 gets machine inventory, drawer 1 gets
		/// dispensable inventory and the collection totals, and Info1 gets the marker. It then
		/// lowers the counter.
		/// </summary>
		private void InventoryOperationCompletedEventHandler(object sender, InventoryOperationCompletedEventArgs arg)
		{
			try
			{
				Reponse.Reinit();
				if (arg.Error != null)
				{
					Reponse.Erreur = true;
					Reponse.Resultat = __RESULT_EXCEPTION_CASH;
					Reponse.Message = "CASH EXCEPTION REPONSE -> " + arg.Error.Message;
					TLibrairie.TraitementEnCours--;
					return;
				}
				if (Routine.Entier(arg.Result.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(arg.Result.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				AlimenteTiroir(arg.Result.Cash, arg.Result.CashUnits, Reponse.Tiroir, __FCC_RES_MACHINE_INV, __FCC_RES_DISPENSABLE_INV, ref Reponse.Info1);
				TLibrairie.TraitementEnCours--;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.InventoryOperationCompletedEventHandler] -> " + e.Message;
			}
		}
		//////////////// WAC160784 FIN /////////////
		#endregion		
		
		#region Denomination
		//////////////// WAC170384 DEBUT /////////////
		public bool EnableDenomination(TRequete Requete)
		{
			string[] denominationRCWData = new String[8] { "200", "100", "50", "20", "10", "5", "2", "1" };
			string[] denominationRBWData = new String[7] { "50000", "20000", "10000", "5000", "2000", "1000", "500" };
			try
			{
				// Denominations are chosen by Status == "1" in the request's drawers. The request
				// carries only the selected face values, with Piece and Status both set to "0".
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				EnableDenomRequestType request = new EnableDenomRequestType();
				EnableDenomResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Cash = new CashType();
				request.Cash.type = __CURRENCY_TYPE_COUPON.ToString();
				// First pass counts the selected entries so the array can be sized exactly. For
				// example, coin statuses "1" at slots 0 and 3 and a note status "1" at slot 6 give
				// count = 3.
				int count = 0;
                for (int i = 0; i < 8; i++)
                {
					if (Requete.Tiroir.RCW100_Piece.Status[i] == "1") { count = count + 1; }
                }
                for (int i = 0; i < 7; i++)
                {
					if (Requete.Tiroir.RBW100_Billet.Status[i] == "1") { count = count + 1; }
                }
				// The second pass reuses count as the write position. With the example above, the
				// array holds fv "200", "20" and "500" in that order, coins first. If nothing is
				// selected, an empty array is sent.
				request.Cash.Denomination = new DenominationType[count];
                count = 0;
                for (int i = 0; i < 8; i++)
                {
					if (Requete.Tiroir.RCW100_Piece.Status[i] == "1")
					{
						request.Cash.Denomination[count] = new DenominationType();
						request.Cash.Denomination[count].devid = __DEVID_RCW100.ToString();
						request.Cash.Denomination[count].Status = "0";
						request.Cash.Denomination[count].cc = "EUR";
						request.Cash.Denomination[count].fv = denominationRCWData[i];
						request.Cash.Denomination[count].Piece = "0";
						count = count + 1;
					}
                }
                for (int i = 0; i < 7; i++)
                {
					if (Requete.Tiroir.RBW100_Billet.Status[i] == "1")
					{
						request.Cash.Denomination[count] = new DenominationType();
						request.Cash.Denomination[count].devid = __DEVID_RBW100.ToString();
						request.Cash.Denomination[count].Status = "0";
						request.Cash.Denomination[count].cc = "EUR";
						request.Cash.Denomination[count].fv = denominationRBWData[i];
						request.Cash.Denomination[count].Piece = "0";
						count = count + 1;
					}
				}
				response = BrueBoxAsync.EnableDenomOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.EnableDenomination] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC170384 FIN /////////////

		//////////////// WAC170384 DEBUT /////////////
		public bool DisableDenomination(TRequete Requete)
		{
			string[] denominationRCWData = new String[8] { "200", "100", "50", "20", "10", "5", "2", "1" };
			string[] denominationRBWData = new String[7] { "50000", "20000", "10000", "5000", "2000", "1000", "500" };
			try
			{
				// Uses the same selection as EnableDenomination: entries whose Status is "1" are
				// the ones sent, here to be disabled.
				TLibrairie.TraitementEnCours++;
				Reponse.Reinit();
				DisableDenomRequestType request = new DisableDenomRequestType();
				DisableDenomResponseType response;
				request.Id = Requete.ID;
				request.SeqNo = Requete.NumSequence;
				request.Cash = new CashType();
				request.Cash.type = __CURRENCY_TYPE_COUPON.ToString();
				int count = 0;
				for (int i = 0; i < 8; i++)
				{
					if (Requete.Tiroir.RCW100_Piece.Status[i] == "1") { count = count + 1; }
				}
				for (int i = 0; i < 7; i++)
				{
					if (Requete.Tiroir.RBW100_Billet.Status[i] == "1") { count = count + 1; }
				}
				request.Cash.Denomination = new DenominationType[count];
				count = 0;
				for (int i = 0; i < 8; i++)
				{
					if (Requete.Tiroir.RCW100_Piece.Status[i] == "1")
					{
						request.Cash.Denomination[count] = new DenominationType();
						request.Cash.Denomination[count].devid = __DEVID_RCW100.ToString();
						request.Cash.Denomination[count].Status = "0";
						request.Cash.Denomination[count].cc = "EUR";
						request.Cash.Denomination[count].fv = denominationRCWData[i];
						request.Cash.Denomination[count].Piece = "0";
						count = count + 1;
					}
				}
				for (int i = 0; i < 7; i++)
				{
					if (Requete.Tiroir.RBW100_Billet.Status[i] == "1")
					{
						request.Cash.Denomination[count] = new DenominationType();
						request.Cash.Denomination[count].devid = __DEVID_RBW100.ToString();
						request.Cash.Denomination[count].Status = "0";
						request.Cash.Denomination[count].cc = "EUR";
						request.Cash.Denomination[count].fv = denominationRBWData[i];
						request.Cash.Denomination[count].Piece = "0";
						count = count + 1;
					}
				}
				response = BrueBoxAsync.DisableDenomOperation(request);
				if (Routine.Entier(response.result) != __RESULT_COMPLETE) { Reponse.Erreur = true; }
				Reponse.Resultat = Routine.Entier(response.result);
				Reponse.Message = TLibrairie.GetMsgResultat(Reponse.Resultat);
				TLibrairie.TraitementEnCours--;
				return !Reponse.Erreur;
			}
			catch (System.Exception e)
			{
				TLibrairie.TraitementEnCours--;
				Reponse.Erreur = true;
				Reponse.Resultat = __RESULT_EXCEPTION;
				Reponse.Message = "EXCEPTION SUR FONCTION [TGlory.DisableDenomination] -> " + e.Message;
				return false;
			}
		}
		//////////////// WAC170384 FIN /////////////
		#endregion		
		
		#region Outils

		//////////////// WAC160784 DEBUT /////////////
		public int IndiceBilletID(string nom)
		{
			// Maps a note face value in hundredths to its drawer slot, in the order of
			// denominationRBWData. Any other text returns -1, which AlimenteUnTiroir skips. The
			// match is exact, so "05000" does not match.
			switch (nom)
			{
				case "50000":
					return 0;
				case "20000":
					return 1;
				case "10000":
					return 2;
				case "5000":
					return 3;
				case "2000":
					return 4;
				case "1000":
					return 5;
				case "500":
					return 6;
				default:
					return -1;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public int IndicePieceID(string nom)
		{
			// Maps a coin face value in hundredths to its drawer slot, in the order of
			// denominationRCWData, and returns -1 for any other text.
			switch (nom)
			{
				case "200":
					return 0;
				case "100":
					return 1;
				case "50":
					return 2;
				case "20":
					return 3;
				case "10":
					return 4;
				case "5":
					return 5;
				case "2":
					return 6;
				case "1":
					return 7;
				default:
					return -1;
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public void AlimenteDevStatus(DevStatusType[] DevStatus)
		{
			// Copies each device's status code, its text and its val field into the RCW or RBW
			// fields. Other devids are ignored, and a later entry for the same device overwrites
			// an earlier one.
			if (DevStatus == null) return;
			for (int i = 0; i < DevStatus.Length; i++)
			{
				if (Routine.Entier(DevStatus[i].devid) == __DEVID_RCW100) 
				{
					Reponse.RCWCode = Routine.Entier(DevStatus[i].st);
					Reponse.RCWMessage = TLibrairie.GetMsgDevStatus(Reponse.RCWCode);
					Reponse.RCWID = Routine.Entier(DevStatus[i].val);
				}
				if (Routine.Entier(DevStatus[i].devid) == __DEVID_RBW100) 
				{
					Reponse.RBWCode = Routine.Entier(DevStatus[i].st);
					Reponse.RBWMessage = TLibrairie.GetMsgDevStatus(Reponse.RBWCode);
					Reponse.RBWID = Routine.Entier(DevStatus[i].val);
				}
			}			
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public void AlimenteDevStatusGetStatus(DevStatusType[] DevStatus)
		{
			// Same as AlimenteDevStatus, except the ID fields receive the fixed __RCW or __RBW
			// value instead of the reply's val field.
			if (DevStatus == null) return;
			for (int i = 0; i < DevStatus.Length; i++)
			{
				if (Routine.Entier(DevStatus[i].devid) == __DEVID_RCW100) 
				{
					Reponse.RCWCode = Routine.Entier(DevStatus[i].st);
					Reponse.RCWMessage = TLibrairie.GetMsgDevStatus(Reponse.RCWCode);
					Reponse.RCWID = __RCW;
				}
				if (Routine.Entier(DevStatus[i].devid) == __DEVID_RBW100) 
				{
					Reponse.RBWCode = Routine.Entier(DevStatus[i].st);
					Reponse.RBWMessage = TLibrairie.GetMsgDevStatus(Reponse.RBWCode);
					Reponse.RBWID = __RBW;
				}
			}			
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public void AlimenteUnTiroir(DenominationType[] denominations, TTiroir Tiroir)
		{
			// Writes each recognised denomination into one drawer: devid 1 selects the note table
			// and devid 2 the coin table. Slots not mentioned in the list keep whatever the drawer
			// already held, and a null list changes nothing.
			int indicePiece = 0;
			int indiceBillet = 0;
			if (denominations != null)
			{
				for (int i = 0; i < denominations.Length; i++)
				{
					if (Routine.Entier(denominations[i].devid) == __RBW)
					{
						indiceBillet = IndiceBilletID(denominations[i].fv);
						if (indiceBillet > -1)
						{
							// The face value is divided by 100 to give the display name. For
							// example, "50000" becomes 500 and is stored as "500", while "50"
							// becomes 0.5 and is formatted with the current culture, so it may
							// appear as "0,5".
							float val = Routine.Entier(denominations[i].fv);
							val = val / 100;
							Tiroir.RBW100_Billet.Nom[indiceBillet] = val.ToString();
							Tiroir.RBW100_Billet.Piece[indiceBillet] = Routine.Entier(denominations[i].Piece);
							Tiroir.RBW100_Billet.Status[indiceBillet] = denominations[i].Status;
						}
                    }
                    else if (Routine.Entier(denominations[i].devid) == __RCW)
                    {
						indicePiece = IndicePieceID(denominations[i].fv);
						if (indicePiece > -1)
						{
							float val = Routine.Entier(denominations[i].fv);
							val = val / 100;
							Tiroir.RCW100_Piece.Nom[indicePiece] = val.ToString();
							Tiroir.RCW100_Piece.Piece[indicePiece] = Routine.Entier(denominations[i].Piece);
							Tiroir.RCW100_Piece.Status[indicePiece] = denominations[i].Status;
						}
					}
				}
			}
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public void AlimenteTiroir(CashType[] Cash, CashUnitsType[] cashUnits, TTiroir[] Tiroir, int TypeTiroir0, int TypeTiroir1, ref string Tiroir_OVF)
		{
			// Spreads a reply's cash blocks over two drawers by Cash.type, then adds collection
			// totals from cash-unit detail into drawer 1. Through Tiroir_OVF it returns a marker
			// carrying the status of two units.
			int i, j;
			int nbr_bb = 0;
			int nbr_piece = 0;
			string unitno_ctgy4a = "?";
			string unitno_ovf = "?";
			// The marker is preset so that an early return on null Cash still leaves a defined
			// value, "S??????", without the two status characters appended at the end.
			Tiroir_OVF = "S??????";
			if (Cash == null) 
			{ 
				return;
			}
			// A block whose type matches TypeTiroir0 fills Tiroir[0], and one matching TypeTiroir1
			// fills Tiroir[1]; a block with any other type is ignored.
			for (i = 0; i < Cash.GetLength(0); i++)
			{
				if (Routine.Entier(Cash[i].type) == TypeTiroir0)
				{
					AlimenteUnTiroir(Cash[i].Denomination, Tiroir[0]);
				}
				if (Routine.Entier(Cash[i].type) == TypeTiroir1)
				{
					AlimenteUnTiroir(Cash[i].Denomination, Tiroir[1]);
				}
			}
			// Cash-unit detail is present only for inventory replies; every other caller passes
			// null and skips this part.
			if (cashUnits != null)
			{
				for (i = 0; i < cashUnits.Length; i++)
				{
					DenominationType[] denoms;
					CashUnitType[] cashunit = cashUnits[i].CashUnit;
					// For the note device, counts from the five CTGY units are added together, and
					// the status of unit CTGY4A is remembered for the marker.
					if (Routine.Entier(cashUnits[i].devid) == __RBW)
					{
						for (j = 0; j < cashunit.Length; j++)
						{
							int iunitno = Routine.Entier(cashunit[j].unitno);
							if (iunitno == __UNITNO_RBW_CTGY1 || iunitno == __UNITNO_RBW_CTGY2 || iunitno == __UNITNO_RBW_CTGY3 || iunitno == __UNITNO_RBW_CTGY4A || iunitno == __UNITNO_RBW_CTGY4B)
							{
								denoms = cashunit[j].Denomination;
								for (int k = 0; denoms != null && k < denoms.Length; k++)
								{
									nbr_bb += Routine.Entier(denoms[k].Piece);
								}
								if (iunitno == __UNITNO_RBW_CTGY4A)
								{
									unitno_ctgy4a = cashunit[j].st.ToString();
								}
							}
						}
						Tiroir[1].RBW100_Billet.Nom[7] = __COLLECT_CAS_NAME_NOTE; //VARIABLE POUR CENTRALISER LES BILLETS : ERREUR VECTORIELLE
						// nbr_bb is not reset between cash-units entries, so several note-device
						// entries keep adding to one total, which is rewritten each time.
						Tiroir[1].RBW100_Billet.Piece[7] = nbr_bb;
					}
					else if (Routine.Entier(cashUnits[i].devid) == __RCW)
					{
						// For the coin device, only the overflow unit's counts are summed, and its
						// status is remembered for the marker.
						for (j = 0; j < cashunit.Length; j++)
						{
							int iunitno = Routine.Entier(cashunit[j].unitno);
							if (iunitno == __UNITNO_RCW_OVF)
							{
								denoms = cashunit[j].Denomination;
								if (denoms != null)
								{
									for (int k = 0; k < denoms.Length; k++)
									{
										nbr_piece += Routine.Entier(denoms[k].Piece);
									}
									if (iunitno == __UNITNO_RCW_OVF)
									{
										unitno_ovf = cashunit[j].st.ToString();
									}
								}
							}
						}
						Tiroir[1].RCW100_Piece.Nom[8] = __COLLECT_CAS_NAME_COIN; //VARIABLE POUR CENTRALISER LES PIECES : ERREUR VECTORIELLE
						Tiroir[1].RCW100_Piece.Piece[8] = nbr_piece;
					}
				}
			}
			// The two status characters are appended in a fixed order: overflow first, then
			// CTGY4A. For example, statuses 2 and 3 give "S??????23", and a unit that was never
			// found leaves its "?".
			Tiroir_OVF = Tiroir_OVF + unitno_ovf + unitno_ctgy4a;
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC160784 DEBUT /////////////
		public void AlimenteVerifyInfo(RequireVerifyInfosType objVerify, TTiroir[] Tiroir)
		{
			// Expands verification flags from a status reply. Flagged denomination blocks fill
			// Tiroir[0], flagged collection containers set Info1, and a flagged mix stacker sets
			// Info2.
			RequireVerifyDenominationType[] reqVerifyDenomType;
			RequireVerifyCollectionContainerType[] reqVerifyClctType;
			RequireVerifyMixStackerType[] reqVerifyMixType;
			CashType cashResInfo;
			int i = 0;
			reqVerifyDenomType = objVerify.RequireVerifyDenominationInfos;
			if (reqVerifyDenomType != null)
			{
				// Only entries whose val is "1" and that carry cash data are copied. Several such
				// entries all write into the same drawer 0.
				for (i = 0; i <= reqVerifyDenomType.GetLength(0)-1; i++)
				{
					string val = reqVerifyDenomType[i].val;
					cashResInfo = reqVerifyDenomType[i].Cash;
					if (val == __FCC_RES_GETST_VERIFY_ON.ToString() && cashResInfo != null)
					{
						AlimenteUnTiroir(cashResInfo.Denomination, Tiroir[0]);
					}
				}
            }
			reqVerifyClctType = objVerify.RequireVerifyCollectionContainerInfos;
            if (reqVerifyClctType != null)
            {
				// Devid 1 gives "IF_CASSETTE" and any other devid gives the coin collection name.
				// When several containers are flagged, the last one decides Info1.
				for (i = 0; i <= reqVerifyClctType.GetLength(0)-1; i++)
                {
					string devid = reqVerifyClctType[i].devid;
					string val = reqVerifyClctType[i].val;
					if (val == __FCC_RES_GETST_VERIFY_ON.ToString())
                    {
						if (Routine.Entier(devid) == __FCC_RES_ENCAISSEMENT)
						{
							Reponse.Info1 = "IF_CASSETTE";
						}
						else
						{
							Reponse.Info1 = __COLLECT_CAS_NAME_COIN; //VARIABLE POUR CENTRALISER LES PIECES : ERREUR VECTORIELLE
						}
                    }
                }
            }
			reqVerifyMixType = objVerify.RequireVerifyMixStackerInfos;
            if (reqVerifyMixType != null)
            {
				// Any flagged mix-stacker entry sets the same fixed text, so how many are flagged
				// makes no difference.
				for (i = 0; i <= reqVerifyMixType.GetLength(0)-1; i++)
                {
					string val = reqVerifyMixType[i].val;
					if (val == __FCC_RES_GETST_VERIFY_ON.ToString())
					{
						Reponse.Info2 = "MIX_STACKER";
					}
				}
            }
		}
		//////////////// WAC160784 FIN /////////////

		//////////////// WAC130484 DEBUT /////////////
		public string GetStatusString(int st)
		{
			// Returns the "French,English" text for a status code by indexing the table directly.
			// Code 19 has an empty entry, and 20 is the last one defined.
			string[] StatusString = new String[] { 
				"INITIALISATION,INIT",								//00 __STATUS_CODE_INIT
				"LIBRE,IDLE",										//01
				"ENCAISSEMENT,CHANGE",								//02
				"ATTENTE DEPOT,DEPOSIT WAIT",						//03
				"COMPTAGE DEPOT,DEPOSIT COUNTING",					//04
				"DISPENSE",											//05
				"WAIT REMOVING REJECTS",							//06
				"WAIT REMOVING DISPENSE",							//07
				"RESET",											//08
				"ABANDON DEPOT,DEPOSIT CANCEL",						//09
				"CALCUL DU MONTANT,CALCULATING AMOUNT",				//10
				"ABANDON ENCAISSEMENT EN COURS,CASH IN CANCEL",		//11
				"COLLECTE EN COURS,COLLECTING",						//12
				"ERREUR,ERROR",										//13
				"CHARGEMENT FIRMWARE,DOWNLOADING FARMWARE",			//14
				"LECTURE LOGS,READING LOGS",						//15
				"ATTENTE REMPLISSAGE,WAIT REPLENISH",				//16
				"CALCUL DU MONTANT DE REMPLISSAGE,CALCULATING REPLENISH AMOUNT",//17
				"DEBLOQUER,UNLOCKING",								//18
				"",
				"OCCUPPE,OCCUPY"									//20	
			};
            // Codes from 21 upward fall outside the table and get the unknown text instead of an
            // index error.
            if (StatusString.Length <= st) return "INCONNU,Unknown";
			return StatusString[st];
		}
		//////////////// WAC130484 FIN /////////////

		//////////////// WAC130484 DEBUT /////////////
		public string CalculMontantTiroir(TTiroir Tiroir)
		{
			// Sums the drawer in hundredths, using the same face values as the request tables. For
			// example, one note in slot 3 (5000) and two coins in slot 1 (100 each) give 5200,
			// returned as "5200".
			int montant = 0;
			montant = montant + Tiroir.RBW100_Billet.Piece[0] * 50000;
			montant = montant + Tiroir.RBW100_Billet.Piece[1] * 20000;
			montant = montant + Tiroir.RBW100_Billet.Piece[2] * 10000;
			montant = montant + Tiroir.RBW100_Billet.Piece[3] * 5000;
			montant = montant + Tiroir.RBW100_Billet.Piece[4] * 2000;
			montant = montant + Tiroir.RBW100_Billet.Piece[5] * 1000;
			montant = montant + Tiroir.RBW100_Billet.Piece[6] * 500;
			montant = montant + Tiroir.RCW100_Piece.Piece[0] * 200;
			montant = montant + Tiroir.RCW100_Piece.Piece[1] * 100;
			montant = montant + Tiroir.RCW100_Piece.Piece[2] * 50;
			montant = montant + Tiroir.RCW100_Piece.Piece[3] * 20;
			montant = montant + Tiroir.RCW100_Piece.Piece[4] * 10;
			montant = montant + Tiroir.RCW100_Piece.Piece[5] * 5;
			montant = montant + Tiroir.RCW100_Piece.Piece[6] * 2;
			montant = montant + Tiroir.RCW100_Piece.Piece[7];
			return montant.ToString();
		}
		//////////////// WAC130484 FIN /////////////

		//////////////// WAC130484 DEBUT /////////////
		public string StrCalculTiroir(TTiroir Tiroir)
		{
			// Builds one line per non-empty slot, notes before coins, using the Nom text set by
			// AlimenteUnTiroir. Note slot 7 and coin slot 8, where the collection totals go, are
			// not included.
			string s = "";
			int i;
			for (i = 0; i < 7; i++)
			{
				if (Tiroir.RBW100_Billet.Piece[i] > 0)
				{
					s = s + System.Environment.NewLine + Tiroir.RBW100_Billet.Piece[i].ToString() + " billet(s) de " + Tiroir.RBW100_Billet.Nom[i] + " Euro";
				}
			}
            for (i = 0; i < 8; i++)
            {
				if (Tiroir.RCW100_Piece.Piece[i] > 0)
                {
					s = s + System.Environment.NewLine + Tiroir.RCW100_Piece.Piece[i].ToString() + " piece(s) de " + Tiroir.RCW100_Piece.Nom[i] + " Euro";
                }
            }
			if (s == "") s = "Rien";
			return s;
		}
		//////////////// WAC130484 FIN /////////////

		#endregion
	}
}
