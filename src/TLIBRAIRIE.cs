/*
 * Holds process-wide settings as static fields, with defaults that ChargerConfiguration can
 * override from an XML file in the working directory and that SauveConfiguration writes back using
 * the same twelve tags. RecupereChemin should run first: it sets CheminApplication and CheminLog,
 * and SauvegarderLog builds its daily log file names from CheminLog. The class also turns numeric
 * result, status and device-status codes into French display strings, and flattens two drawer
 * inventories into one semicolon-separated frame. Failures in loading, saving and logging are
 * reported through the FichePrincipale's Log method instead of being thrown to the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;


namespace TORRIZO
{
    /// <summary>
    /// Every member is static, so each setting and flag here is one value shared by the whole
    /// process.
    /// </summary>
    class TLibrairie
    {
        /// <summary>
        /// ChargerConfiguration overwrites this flag and the next five only when their tag occurs
        /// exactly once in the file. The tag names differ from the field names; this one is read
        /// from TRACE_ECHANGE_BRITELOR_INTERFACE.
        /// </summary>
        public static bool TraceEchangeInterface = false;   // repertorier les échange avec La boite melronix      
        public static bool TraceEvenement = false;          // repertorier les eventuelles modifications des états caisse.
        public static bool TraceXML = false;                // repertorier les échanges xml avec le cash engine
        public static bool NotTraceHeartBeat = false;       // ne pas montrer le HeartBeat
        public static bool TraceTrameBritelor = false;       // traces des trames avec le pc Caisse
        public static bool SauveLog = false;                // sauvegarder les logs
        /// <summary>
        /// Replaced by ADRESSE_IP_CASH when that tag is present. UrlCash below also reads it during
        /// static initialization, so this declaration must stay above UrlCash.
        /// </summary>
        public static string AdresseIPCash = "192.168.0.25";
        public static int PortCash = 55561;
        public static string AdresseIPAttenteCash = "192.168.0.1";
        /// <summary>
        /// ChargerConfiguration does not read this value and SauveConfiguration does not write it,
        /// so the configuration file never changes it.
        /// </summary>
        public static int DelaiAttente = 1;
        public static int PortBritelor = 6212;
        public static int TimeOutEvenement = 30;
        /// <summary>
        /// Static initializers run in textual order, so this concatenation uses the initial value
        /// of AdresseIPCash, placed between the scheme prefix and the service path.
        /// </summary>
        public static string UrlCash = "http://"+AdresseIPCash+"/axis2/services/BrueBoxService/";
        /// <summary>
        /// This field, AdresseIPBritelor and PortEvenementBritelor have no tag in the configuration
        /// file, so load and save leave them out.
        /// </summary>
        public static bool TransmetEvenementBritelor = false;
        public static string AdresseIPBritelor = "127.0.0.1";
        public static int PortEvenementBritelor = 6213;
        /// <summary>
        /// Empty until RecupereChemin sets it to the current working directory.
        /// </summary>
        public static string CheminApplication = "";
        /// <summary>
        /// This is a relative name, so Exists, Load and the writer resolve it against the working
        /// directory at the time of the call, not against CheminApplication.
        /// </summary>
        public static string NomFichierIni = "TORRIZO.XML";
        public static bool ForcerReset = false;
        /// <summary>
        /// Starts at 0, and no method in this class changes it.
        /// </summary>
        public static int TraitementEnCours = 0;
        public static int TypeTraitementEnCours = __TRAITEMENT_NONE;

        /// <summary>
        /// Null until RecupereChemin runs. SauvegarderLog puts it in front of every daily file
        /// name.
        /// </summary>
        public static string CheminLog;

        // Unit ids of the events, the same as the devid values of TGlory.
        public const int __CID_RBW100 = TGlory.__DEVID_RBW100;
        public const int __CID_RCW100 = TGlory.__DEVID_RCW100;
        // Operation under way (TypeTraitementEnCours): the Britelor request that started it, -1 for none.
        public const int __TRAITEMENT_NONE = -1;
        /// <summary>
        /// Each value is copied at compile time from the matching TServeurBritelor request
        /// constant, so TypeTraitementEnCours can be compared directly with a request code.
        /// </summary>
        public const int __TRAITEMENT_TEST_CONNEXION = TServeurBritelor.__DEMANDE_TEST_CONNEXION;
        public const int __TRAITEMENT_GETSTATUS = TServeurBritelor.__DEMANDE_GETSTATUS;
        public const int __TRAITEMENT_ETATINTERFACE = TServeurBritelor.__DEMANDE_ETAT_INTERFACE;
        public const int __TRAITEMENT_INVENTAIRE = TServeurBritelor.__DEMANDE_INVENTAIRE;
        public const int __TRAITEMENT_ENCAISSEMENT = TServeurBritelor.__DEMANDE_ENCAISSEMENT;
        public const int __TRAITEMENT_ANNULE_ENCAISSEMENT = TServeurBritelor.__DEMANDE_ANNULE_ENCAISSEMENT;
        public const int __TRAITEMENT_COLLECT = TServeurBritelor.__DEMANDE_COLLECT;
        public const int __TRAITEMENT_COMMENCER_REMPLISSAGE_ENTRANCE = TServeurBritelor.__DEMANDE_COMMENCER_REMPLISSAGE_ENTRANCE;
        public const int __TRAITEMENT_ARRETER_REMPLISSAGE_ENTRANCE = TServeurBritelor.__DEMANDE_ARRETER_REMPLISSAGE_ENTRANCE;
        public const int __TRAITEMENT_ANNULER_REMPLISSAGE_ENTRANCE = TServeurBritelor.__DEMANDE_ANNULER_REMPLISSAGE_ENTRANCE;
        public const int __TRAITEMENT_RESET = TServeurBritelor.__DEMANDE_RESET;
        public const int __TRAITEMENT_DEMARRER_EVENEMENT = TServeurBritelor.__DEMANDE_DEMARRER_EVENEMENT;
        public const int __TRAITEMENT_ARRETER_EVENEMENT = TServeurBritelor.__DEMANDE_ARRETER_EVENEMENT;
        public const int __TRAITEMENT_COMMENCER_CASHIN = TServeurBritelor.__DEMANDE_COMMENCER_CASHIN;
        public const int __TRAITEMENT_ARRETER_CASHIN = TServeurBritelor.__DEMANDE_ARRETER_CASHIN;
        public const int __TRAITEMENT_ANNULER_CASHIN = TServeurBritelor.__DEMANDE_ANNULER_CASHIN;
        public const int __TRAITEMENT_CASHOUT = TServeurBritelor.__DEMANDE_CASHOUT;
        public const int __TRAITEMENT_COMMENCER_REMPLISSAGE_CASSETTE = TServeurBritelor.__DEMANDE_COMMENCER_REMPLISSAGE_CASSETTE;
        public const int __TRAITEMENT_ARRETER_REMPLISSAGE_CASSETTE = TServeurBritelor.__DEMANDE_ARRETER_REMPLISSAGE_CASSETTE;
        // Cash types of an inventory: drawer 0 takes the machine inventory, drawer 1 the dispensable one.
        public const int __NO_BAC_INVENTAIRE = TGlory.__FCC_RES_MACHINE_INV;
        public const int __NO_CASSETTE_INVENTAIRE = TGlory.__FCC_RES_DISPENSABLE_INV;
        // Unit statuses of the eventStatusChange event.
        public const int __STATUS_INTERNAL_ERROR = 1;
        /// <summary>
        /// Status values run from 1 to 8 with no gaps. No constant is defined for 0.
        /// </summary>
        public const int __STATUS_IDLE = 2;
        public const int __STATUS_COUNTING = 3;
        public const int __STATUS_USING_OWN = 4;
        public const int __STATUS_BUSY = 5;
        public const int __STATUS_ERROR = 6;
        public const int __STATUS_ERROR_COMMUNICATION = 7;
        public const int __STATUS_DLL_INITIALIZE_BUSY = 8;
        // Positions of the position events.
        public const int __PID_ENTRANCE = 1;
        /// <summary>
        /// Position ids run from 1 to 61 with no gaps, but they are not grouped by name. CPS9 and
        /// CPS10 come at 28 and 29, after ESCROW, and the C2 counters take 49 to 58.
        /// </summary>
        public const int __PID_EXIT = 2;
        public const int __PID_CPS1_COUNTER = 3;
        public const int __PID_CPS2_COUNTER = 4;
        public const int __PID_CPS3_COUNTER = 5;
        public const int __PID_CPS4_COUNTER = 6;
        public const int __PID_CPS5_COUNTER = 7;
        public const int __PID_CPS6_COUNTER = 8;
        public const int __PID_CPS7_COUNTER = 9;
        public const int __PID_CPS8_COUNTER = 10;
        public const int __PID_CONTAINER_C1_COUNTER = 11;
        public const int __PID_CONTAINER_C2_COUNTER = 12;
        public const int __PID_CONTAINER_C3_COUNTER = 13;
        public const int __PID_CONTAINER_C4A_COUNTER = 14;
        public const int __PID_CONTAINER_C4B_COUNTER = 15;
        public const int __PID_CPS1_C3_COUNTER = 16;
        public const int __PID_CPS2_C3_COUNTER = 17;
        public const int __PID_CPS3_C3_COUNTER = 18;
        public const int __PID_CAPTUREBIN_COUNTER = 19;
        public const int __PID_CONTAINER_FIT_COUNTER = 20;
        public const int __PID_COLLECTION_BOX = 21;
        public const int __PID_CPS4_C3_COUNTER = 22;
        public const int __PID_CPS5_C3_COUNTER = 23;
        public const int __PID_CPS6_C3_COUNTER = 24;
        public const int __PID_CPS7_C3_COUNTER = 25;
        public const int __PID_CPS8_C3_COUNTER = 26;
        public const int __PID_ESCROW = 27;
        public const int __PID_CPS9_COUNTER = 28;
        public const int __PID_CPS10_COUNTER = 29;
        public const int __PID_CPS9_C3_COUNTER = 30;
        public const int __PID_CPS10_C3_COUNTER = 31;
        public const int __PID_CPS1_C4B_COUNTER = 32;
        public const int __PID_CPS2_C4B_COUNTER = 33;
        public const int __PID_CPS3_C4B_COUNTER = 34;
        public const int __PID_CPS4_C4B_COUNTER = 35;
        public const int __PID_CPS5_C4B_COUNTER = 36;
        public const int __PID_CPS6_C4B_COUNTER = 37;
        public const int __PID_CPS7_C4B_COUNTER = 38;
        public const int __PID_CPS8_C4B_COUNTER = 39;
        public const int __PID_CPS9_C4B_COUNTER = 40;
        public const int __PID_CPS10_C4B_COUNTER = 41;
        public const int __PID_RCW100_JAM_DOOR = 42;
        public const int __PID_RCW100_TRANSPORT_UNIT = 43;
        public const int __PID_RCW100_ENTRANCE_UNIT = 44;
        public const int __PID_RBW100_MAINTE_DOOR = 45;
        public const int __PID_RBW100_UPPER_DOOR = 46;
        public const int __PID_RBW100_IF_CASETTE = 47;
        public const int __PID_RBW100_STACK_CASETTE = 48;
        public const int __PID_CPS1_C2_COUNTER = 49;
        public const int __PID_CPS2_C2_COUNTER = 50;
        public const int __PID_CPS3_C2_COUNTER = 51;
        public const int __PID_CPS4_C2_COUNTER = 52;
        public const int __PID_CPS5_C2_COUNTER = 53;
        public const int __PID_CPS6_C2_COUNTER = 54;
        public const int __PID_CPS7_C2_COUNTER = 55;
        public const int __PID_CPS8_C2_COUNTER = 56;
        public const int __PID_CPS9_C2_COUNTER = 57;
        public const int __PID_CPS10_C2_COUNTER = 58;
        public const int __PID_UPPER_UNIT = 59;
        public const int __PID_LOWER_UNIT = 60;
        public const int __PID_COFB = 61;

        // Récupère le chemin de l'appli
        //---------------------------------------------------
        public static bool RecupereChemin()
        {
            // Récupère le chemin de l'application
            CheminApplication = Directory.GetCurrentDirectory()  ; 
            
            //Et le chemin du fichier de log
            CheminLog = CheminApplication + @"\" + "LOG_CASH";
            // The folder is LOG_CASH under the current working directory, not under the
            // executable's folder. Starting the program from another folder therefore moves both
            // the logs and the configuration file.
            if (!System.IO.Directory.Exists(CheminLog))
            {
                // Any failure here, such as missing rights or a bad path, is not caught and goes
                // up to the caller.
                System.IO.Directory.CreateDirectory(CheminLog);
            }

            // Whenever no exception escapes, the result is true, so callers cannot use it to
            // detect failure.
            return true;

        }
        // Charge la configuration de la passerelle
        public static void ChargerConfiguration(FichePrincipale Fiche)
        {
            // The catch below covers XML parse errors and failed conversions alike. Fields
            // assigned before the failing step keep their new values, and the later ones keep
            // their defaults.
            try
            {
                // If the file does not exist, no tag is read and every setting keeps its default
                // without any log entry.
                XmlDocument XmlConf = new XmlDocument();

                // verifie que le fichier de configuration existe
                if (System.IO.File.Exists(NomFichierIni))
                {
                    /* chargement du fichier de configuration */
                    XmlConf.Load(NomFichierIni);

                    // GetElementsByTagName searches the whole document, not only the root's
                    // children. The count must be exactly 1, so a missing tag and a duplicated tag
                    // both leave the default in place.
                    XmlNodeList elemList1 = XmlConf.GetElementsByTagName("ADRESSE_IP_CASH");
                    if (elemList1.Count == 1)
                    {
                        AdresseIPCash = Routine.NodeText(elemList1[0]);
                    }

                    XmlNodeList elemList2 = XmlConf.GetElementsByTagName("PORT_CASH");
                    if (elemList2.Count == 1)
                    {
                        // The text is converted by Routine.Entier, so its handling of non-numeric
                        // text decides what PortCash becomes.
                        PortCash = Routine.Entier(Routine.NodeText(elemList2[0]));
                    }
                    XmlNodeList elemList3 = XmlConf.GetElementsByTagName("ADRESSE_IP_ATTENTE_CASH");
                    if (elemList3.Count == 1)
                    {
                        AdresseIPAttenteCash = Routine.NodeText(elemList3[0]);
                    }


                    XmlNodeList elemList4 = XmlConf.GetElementsByTagName("PORT_BRITELOR");
                    if (elemList4.Count == 1)
                    {
                        PortBritelor = Routine.Entier(Routine.NodeText(elemList4[0]));
                    }


                    XmlNodeList elemList5 = XmlConf.GetElementsByTagName("TRACE_ECHANGE_BRITELOR_INTERFACE");
                    if (elemList5.Count == 1)
                    {
                        // Boolean settings go through Routine.Booleen. SauveConfiguration writes
                        // them with bool.ToString(), which gives True or False, so the two methods
                        // must agree for a save followed by a load to give back the same values.
                        TraceEchangeInterface = Routine.Booleen(Routine.NodeText(elemList5[0]));
                    }

                    XmlNodeList elemList6 = XmlConf.GetElementsByTagName("TRACE_EVENEMENT_CASH");
                    if (elemList6.Count == 1)
                    {
                        TraceEvenement = Routine.Booleen(Routine.NodeText(elemList6[0]));
                    }

                    XmlNodeList elemList7 = XmlConf.GetElementsByTagName("TRACE_XML_CASH");
                    if (elemList7.Count == 1)
                    {
                        TraceXML = Routine.Booleen(Routine.NodeText(elemList7[0]));
                    }

                    XmlNodeList elemList8 = XmlConf.GetElementsByTagName("NE_PAS_TRACER_HEARTBEAT");
                    if (elemList8.Count == 1)
                    {
                        NotTraceHeartBeat = Routine.Booleen(Routine.NodeText(elemList8[0]));
                    }

                    XmlNodeList elemList9 = XmlConf.GetElementsByTagName("SAUVEGARDER_LOG");
                    if (elemList9.Count == 1)
                    {
                        SauveLog = Routine.Booleen(Routine.NodeText(elemList9[0]));
                    }

                     XmlNodeList elemList10 = XmlConf.GetElementsByTagName("TIMEOUT_EVENEMENT");
                    if (elemList10.Count == 1)
                    {
                        TimeOutEvenement = Routine.Entier(Routine.NodeText(elemList10[0]));
                    }

                    XmlNodeList elemList11 = XmlConf.GetElementsByTagName("FORCER_RESET");
                    if (elemList11.Count == 1)
                    {
                        ForcerReset = Routine.Booleen(Routine.NodeText(elemList11[0]));
                    }

                    XmlNodeList elemList12 = XmlConf.GetElementsByTagName("TRACE_ECHANGE_TRAME_BRITELOR_INTERFACE");
                    if (elemList12.Count == 1)
                    {
                        TraceTrameBritelor = Routine.Booleen(Routine.NodeText(elemList12[0]));
                    }

                }
                    
            }
            catch (Exception e)
            {
                // The failure is only logged and the method returns normally, so the caller cannot
                // tell a partial load from a complete one.
                Fiche.Log("Une exception est survenue lors du chargement du fichier de configuration -> " + e.ToString() + "" + System.Environment.NewLine);
            }
        }

           /// <summary>
           /// Writes the same twelve tags that ChargerConfiguration reads, so a save followed by a
           /// load restores those settings. Returns true on success, or false after logging the
           /// exception.
           /// </summary>
           public static bool SauveConfiguration(FichePrincipale Fiche)
        {
            try
            {
                // XmlTextWriter creates NomFichierIni or truncates it if it exists, in the working
                // directory. Encoding.UTF8 writes a byte order mark, which XmlDocument.Load
                // accepts.
                using (XmlTextWriter Xml = new XmlTextWriter(NomFichierIni, Encoding.UTF8))
                {
                    // Formatting.None writes the whole document on one line with no indentation.
                    Xml.Formatting = Formatting.None;


                    // The false argument writes standalone="no" in the XML declaration.
                    Xml.WriteStartDocument(false);

                    Xml.WriteComment("Configuration de l'application TORRIZO");
            
                    // CONFIGURATION is the single root element. The loader never checks it, since
                    // it matches tags at any depth.
                    Xml.WriteStartElement("CONFIGURATION");
                
                    Xml.WriteElementString("ADRESSE_IP_CASH", AdresseIPCash.ToString());
                    Xml.WriteElementString("PORT_CASH", PortCash.ToString());
                    Xml.WriteElementString("ADRESSE_IP_ATTENTE_CASH", AdresseIPAttenteCash.ToString());
                    Xml.WriteElementString("PORT_BRITELOR", PortBritelor.ToString());
                    Xml.WriteElementString("TRACE_ECHANGE_BRITELOR_INTERFACE", TraceEchangeInterface.ToString());
                    Xml.WriteElementString("TRACE_EVENEMENT_CASH", TraceEvenement.ToString());
                    Xml.WriteElementString("TRACE_XML_CASH", TraceXML.ToString());
                    Xml.WriteElementString("NE_PAS_TRACER_HEARTBEAT", NotTraceHeartBeat.ToString());
                    Xml.WriteElementString("SAUVEGARDER_LOG", SauveLog.ToString());
                    Xml.WriteElementString("TIMEOUT_EVENEMENT", TimeOutEvenement.ToString());
                    Xml.WriteElementString("FORCER_RESET", ForcerReset.ToString());
                    Xml.WriteElementString("TRACE_ECHANGE_TRAME_BRITELOR_INTERFACE", TraceTrameBritelor.ToString());
               
                    Xml.WriteEndElement();

                    // Flush and Close run before the return. The using block then disposes a
                    // writer that is already closed, which has no further effect.
                    Xml.Flush();
                    Xml.Close();

                    return true;
                }


            }
            catch (Exception e)
            {

                Fiche.Log("Une Exception est survenue lors de la sauvegarde du fichier de configuration -> " + e.ToString() + "" + System.Environment.NewLine);
                // Callers get false only when an exception was thrown before the return true
                // above.
                return false;
            }

        }

           /// <summary>
           /// Builds a display string from a prefix holding the raw code in brackets, followed by a
           /// French label. For example, 22 gives "CODE RESULTAT: [22] : SESSION [TIMEOUT]". Codes
           /// 16, 20 and 21 share one label, and any code not listed, negatives included, falls to
           /// the default label.
           /// </summary>
           public static string GetMsgResultat(int valeur)
        {
            string retour = "CODE RESULTAT: ["+ valeur.ToString()+ "] : ";

            switch (valeur)
            {
                case 0:
                    return retour + "OK";
                    
                case 1:
                    return retour + "ANNULATION";
                    
                case 2:
                    return retour + "REINITIALISATION";
                  
                case 3:
                    return retour + "OCCUPE";
                   
                case 4:
                    return retour + "OCCUPE [OFF]";
                   
                case 5:
                    return retour + "OCCUPE [NON]";
                   
                case 6:
                    return retour + "DENOMINATION [INSUFFISANT]";
                    
                case 7:
                    return retour + "RECUPERATION [ECHOUEE]";
                    
                case 8:
                    return retour + "RECUPERATION [OK]";
                   
                case 9:
                    return retour + "ENCAISSEMENT INSUFFISANT [ANNULATION]";
                    
                case 10:
                    return retour + "ENCAISSEMENT [INSUFFISANT]";
                    
                case 11:
                    return retour + "ERREUR [EXCLUSIVE]";
                    
                case 12:
                    return retour + "DISPENSE [INCOHERENT]";
                   
                case 13:
                    return retour + "REINITIALISATION [ENCAISSEMENT]";
                   
                case 16:
                    return retour + "SESSION [INVALIDE]";
                   
                case 20:
                    return retour + "SESSION [INVALIDE]";
                   
                case 21:
                    return retour + "SESSION [INVALIDE]";
                  
                case 22:
                    return retour + "SESSION [TIMEOUT]";
                  
                case 32:
                    return retour + "VERIFICATION [ERREUR]";
                  
                case 33:
                    return retour + "I/F COLLECTION CASSETTE DENOMINATION [ILLEGAL]";
                    
                case 34:
                    return retour + "CAPACITE DU STACKER [INSUFFISANT]";
                    
                case 35:
                    return retour + "CI-SERVER COMMUNICATION [ERREUR]";
                    
                case 40:
                    return retour + "NUMERO DE CASSETTE [INVALIDE]";
                   
                case 98:
                    return retour + "PARAMETRE [ERREUR]";
                   
                case 99:
                    return retour + " PROGRAMME [ERREUR INTERNE]";
                   
                case 100:
                    return retour + "APPAREIL [ERREUR]";

                default:
                    return retour + "RESULTAT INCONNUE";
             
            }
        }


           /// <summary>
           /// Follows the same pattern for status codes. The cases are listed out of numeric order
           /// (11 before 10 and 9, and 20 and 21 before 19), which does not affect a switch. Both
           /// 20 and 21 read OCCUPE, and codes 22 to 29 and above 30 get the default label.
           /// </summary>
           public static string GetMsgStatusCode(int valeur)
        {
            string retour = "CODE STATUS ["+ valeur.ToString()+ "] : ";

            switch (valeur)
            { 
                case 0:
                    return retour + "INITIALISATION";
                    
                case 1:
                    return retour + "LIBRE";
                    
                case 2:
                    return retour + "DEBUT CHANGE";
                    
                case 3:
                    return retour + "ATTENTE INSERTION";
                   
                case 4:
                    return retour + "COMPTAGE";
                    
                case 5:
                    return retour + "DISTRIBUTION";
                    
                case 6:
                    return retour + "ATTENTE DE RETRAIT [REJET]";
                    
                case 7:
                    return retour + "ATTENTE DE RETRAIT [SORTIE]";
                    
                case 8:
                    return retour + "REINITIALISATION";
                    
                case 11:
                    return retour + "ANNULATION ENCAISSEMENT";
                    
                case 10:
                    return retour + "CALCUL ENCAISSEMENT";
                    
                case 9:
                    return retour + "ANNULATION [DEPOT]";
                    
                case 12:
                    return retour + "COLLECTE";
                   
                case 13:
                    return retour + "ERREUR";
                   
                case 14:
                    return retour + "CHARGEMENT FIRMWARE";
                    
                case 15:
                    return retour + "LECTURE LOG";
                    
                case 16:
                    return retour + "ATTENTE REMPLISSAGE";
                    
                case 17:
                    return retour + "CALCUL REMPLISSAGE";
                    
                case 18:
                    return retour + "DEBLOQUAGE";
                    
                case 20:
                    return retour + "OCCUPE";
                    
                case 21:
                    return retour + "OCCUPE";
                    
                case 19:
                    return retour + "ATTENTE INVENTAIRE";
                   
                case 30:
                    return retour + "ATTENTE RECUPERATION ERREUR";
                   
                default:
                    return retour + "ERREUR INCONNUE";
               
            
            }
        }

           /// <summary>
           /// Device status codes are sparse, so only exact matches get a label. For example, 2051
           /// gives "CODE DEVICE STATUS [2051] : ETAT INCONNUE", even though 2050 and 2055 are
           /// known.
           /// </summary>
           public static string GetMsgDevStatus(int valeur)
        {
            string retour = "CODE DEVICE STATUS [" + valeur.ToString() + "] : ";

            switch (valeur)
            { 

                case 0:
                    return retour + "INITIALISATION";
                   
                case 1000:
                    return retour + "LIBRE";
                    
                case 1500:
                    return retour + "OCCUPE";
                    
                case 2000:
                    return retour + "DEPOT [OCCUPE]";
                    
                case 2050:
                    return retour + "DEPOT [CALCUL]";
                    
                case 2055:
                    return retour + "DEPOT [FIN]";
                   
                case 2100:
                    return retour + "MAGASIN [ATTENTE]";
                    
                case 2200:
                    return retour + "MAGASIN [OCCUPE]";
                    
                case 2300:
                    return retour + "MAGASIN [FIN]";
                   
                case 2500:
                    return retour + "ATTENTE RETOUR";
                   
                case 2600:
                    return retour + "CALCUL [OCCUPE]";
                    
                case 2610:
                    return retour + "CALCUL [EN COURS]";
                    
                case 2700:
                    return retour + "REMPLISSAGE [OCCUPE]";
                    
                case 3000:
                    return retour + "RETRAIT [OCCUPE]";
                   
                case 3100:
                    return retour + "RETRAIT [ATTENTE]";
                    
                case 4000:
                    return retour + "RECHARGEMENT";
                   
                case 4050:
                    return retour + "RECHARGEMENT [CALCUL]";
                    
                case 4055:
                    return retour + "RECHARGEMENT [FIN]";
                   
                case 5000:
                    return retour + "REINITIALISATION";
                    
                case 6000:
                    return retour + "COLLECT [OCCUPE]";
                   
                case 6500:
                    return retour + "VERIFICATION [OCCUPE]";
                    
                case 6600:
                    return retour + "VERIFICATION COLLECT [OCCUPE]";
                   
                case 7000:
                    return retour + "INVENTAIRE [EFFACEMENT]";
                   
                case 7100:
                    return retour + "INVENTAIRE [ADJUSTEMENT]";
                    
                case 8000:
                    return retour + "CHARGEMENT [OCCUPE]";
                    
                case 8100:
                    return retour + "LECTURE LOG [OCCUPE]";
                    
                case 9100:
                    return retour + "OCCUPE";
                    
                case 9200:
                    return retour + "ERREUR";
                  
                case 9300:
                    return retour + "PORT SERIE [ERREUR]";
                    
                case 9400:
                    return retour + "REINITIALISATION [ATTENTE]";
                   
                case 9500:
                    return retour + "CONFIGURATION [ERREUR]";
                   
                case 50000:
                    return retour + "BLOQUE PAR UNE AUTRE SESSION";
                   
                default:
                    return retour + "ETAT INCONNUE";
                   
            }
        }

         /// <summary>
         /// Unlike the other three methods, this one adds no prefix with the code and returns only
         /// the label, on a scale from 0 (VIDE) to 4 (PLEIN). For example, 3 gives PRESQUE PLEIN,
         /// while 5 or -1 give INCONNUE.
         /// </summary>
         public static string GetStringStatus(int valeur)
        {
           

            switch (valeur)
            {
                
                case 0:
                    return "VIDE";
                    
                case 1:
                    return "PRESQUE VIDE";
                    
                case 2:
                    return "EXISTE";
                    
                case 3:
                    return "PRESQUE PLEIN";
                  
                case 4:
                    return "PLEIN";
                   
                default:
                    return "INCONNUE";
                    
            }
        }

         /// <summary>
         /// Reads only indexes 0 and 1 of the array, so it needs at least two drawers. Each drawer
         /// needs at least 8 entries in its note arrays and 9 in its coin arrays; a shorter array
         /// or a null drawer throws.
         /// </summary>
         public static string FormateTrameTiroir(TTiroir[] Tiroir)
         {

             // Each drawer gives 51 fields in this order: 8 note names, 8 note counts and 8 note
             // statuses, then 9 coin names, 9 counts and 9 statuses. Two drawers give 102 fields,
             // each followed by ';', so the frame ends with ';'.
             string Trame = "";
             int i = 0;

             //billet
             for (i = 0; i <= 7; i++)
             {
                 // The concatenation calls ToString on each element. A null entry adds nothing,
                 // which leaves two separators next to each other.
                 Trame = Trame + Tiroir[0].RBW100_Billet.Nom[i] + ";";
             }

             for (i = 0; i <= 7; i++)
             {
                 Trame = Trame + Tiroir[0].RBW100_Billet.Piece[i] + ";";
             }
             for (i = 0; i <= 7; i++)
             {
                 Trame = Trame + Tiroir[0].RBW100_Billet.Status[i] + ";";
             }


             //piece        

             for (i = 0; i <= 8; i++)
             {
                 // The coin loops run up to 8 inclusive, giving nine entries, one more than for
                 // notes.
                 Trame = Trame + Tiroir[0].RCW100_Piece.Nom[i] + ";";
             }
             for (i = 0; i <= 8; i++)
             {
                 Trame = Trame + Tiroir[0].RCW100_Piece.Piece[i] + ";";
             }
             for (i = 0; i <= 8; i++)
             {
                 Trame = Trame + Tiroir[0].RCW100_Piece.Status[i] + ";";
             }

             //---------------------------------------------------------------
             //billet
             for (i = 0; i <= 7; i++)
             {
                 // Drawer 1 repeats exactly the layout of drawer 0, so its fields start at field
                 // 52 when counting from 1.
                 Trame = Trame + Tiroir[1].RBW100_Billet.Nom[i] + ";";
             }

             for (i = 0; i <= 7; i++)
             {
                 Trame = Trame + Tiroir[1].RBW100_Billet.Piece[i] + ";";
             }
             for (i = 0; i <= 7; i++)
             {
                 Trame = Trame + Tiroir[1].RBW100_Billet.Status[i] + ";";
             }


             //piece        

             for (i = 0; i <= 8; i++)
             {
                 Trame = Trame + Tiroir[1].RCW100_Piece.Nom[i] + ";";
             }
             for (i = 0; i <= 8; i++)
             {
                 Trame = Trame + Tiroir[1].RCW100_Piece.Piece[i] + ";";
             }
             for (i = 0; i <= 8; i++)
             {
                 Trame = Trame + Tiroir[1].RCW100_Piece.Status[i] + ";";
             }


             return Trame;

         }

         /// <summary>
         /// Appends Texte exactly as given, with no newline or timestamp added, so callers must
         /// supply their own line endings.
         /// </summary>
         public static void SauvegarderLog(string Texte, FichePrincipale Fiche)
         {
             try
             {
                 // Gives one file per calendar day, named from the year plus the month and day
                 // padded to two digits; for example, month 3 and day 5 give ...0305.TXT. The
                 // folder comes from CheminLog, so RecupereChemin must have run first.
                 string Fichier = CheminLog + "\\LOG_" + DateTime.Now.Year.ToString() + string.Format("{0:00}",DateTime.Now.Month) + string.Format("{0:00}",DateTime.Now.Day) + ".TXT";

                 // The true argument opens the file in append mode, and the first write of the day
                 // creates the file.
                 using (StreamWriter SR = new StreamWriter(Fichier, true))
                 {
                     SR.Write(Texte);
                     SR.Close();
                 }
             }
             catch (Exception e)
             {
                 // A failure, such as a locked file or a missing folder, is only reported through
                 // Fiche.Log and is not thrown again.
                 Fiche.Log("Une Exception est survenue dans la fonction [TLibrairie.SauvegarderLog] -> " + e.ToString() + "" + System.Environment.NewLine);
             }
         }

    }


}
