/*
 * Receives XML event messages from a cash device over TCP and turns each one into the shared
 * Glory.ResultatEvenement record of the main form, then can forward a semicolon-separated summary
 * by UDP. Initialisation starts a background thread running ReceptionDonnees. That thread accepts
 * one client at a time, splits the byte stream on NUL bytes and hands the non-empty messages to
 * AnalyseCommandeRecu. That method resets ResultatEvenement and dispatches on each child of the
 * BbxEventRequest root. It fills fields through AffecteEvenement, SetEventInventory and
 * SetEventDepositCountMonitor, updates the form's status and instruction text, then calls Envoyer
 * once. The StopEcouteur flag, the listener and the UDP client are shared between that thread and
 * callers of ArreterThread, which ends the loop by setting the flag and stopping the listener.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Net;
using System.Xml;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace TORRIZO
{
    /// <summary>
    /// Owns one listener thread and one UDP client per successful Initialisation. Parsed results
    /// are written into objects reached through FFichePrincipale.Glory rather than kept here, so
    /// readers of ResultatEvenement see whatever the last processed message left there.
    /// </summary>
    class TEvenementCash
    {
        // EVENEMENT
        public const int __EVENEMENT_STATUS_CHANGE = 1;
        /// <summary>
        /// GLY_CASHIER is the event kind that makes AffecteEvenement also copy codes into
        /// ReponsePermanente, besides filling the RBW or RCW fields of ResultatEvenement.
        /// </summary>
        public const int __EVENEMENT_GLY_CASHIER = 2;
        public const int __EVENEMENT_INVENTAIRE_REPONSE = 3;
        /// <summary>
        /// STATUS_REPONSE switches AffecteEvenement to storing the device state as the code and a
        /// fixed device constant as the ID. It is also passed as the Code argument in that branch,
        /// where that argument is not stored.
        /// </summary>
        public const int __EVENEMENT_STATUS_REPONSE = 4;
        // STATUS EVENEMENT
        public const int __STATUS_EVENEMENT_WAIT_FOR_REMOVING = 1;
        /// <summary>
        /// These status codes, like WAIT_FOR_REMOVING above, are passed as the Code argument of
        /// AffecteEvenement for GlyCashierEvent children. They end up in RBWCode or RCWCode, and
        /// for GlyCashier events also in ReponsePermanente. The UDP frame carries them as plain
        /// numbers, so their values are part of what the receiver gets.
        /// </summary>
        public const int __STATUS_EVENEMENT_REMOVED = 2;
        public const int __STATUS_EVENEMENT_STATUS_CHANGE = 3;
        public const int __STATUS_EVENEMENT_EMPTY = 4;
        public const int __STATUS_EVENEMENT_LOW = 5;
        public const int __STATUS_EVENEMENT_EXIST = 6;
        public const int __STATUS_EVENEMENT_HIGH = 7;
        public const int __STATUS_EVENEMENT_FULL = 8;
        public const int __STATUS_EVENEMENT_MISSING = 9;
        public const int __STATUS_EVENEMENT_DEPOSIT_COUNT_CHANGE = 10;
        public const int __STATUS_EVENEMENT_REPLENISH_COUNT_CHANGE = 11;
        public const int __STATUS_EVENEMENT_ERROR = 12;
        public const int __STATUS_EVENEMENT_CASSETTE_INSERTED = 13;
        public const int __STATUS_EVENEMENT_POWER_OFF_ON_REQUEST = 14;
        public const int __STATUS_EVENEMENT_DOWNLOAD_PROGRESS = 15;
        public const int __STATUS_EVENEMENT_LOG_READ_PROGRESS = 16;
        public const int __STATUS_EVENEMENT_REQUIRE_VERIFY_DENOMONATION = 17;
        public const int __STATUS_EVENEMENT_REQUIRE_VERIFY_COLLECTION_CONTAINER = 18;
        public const int __STATUS_EVENEMENT_EXACT_DENOMINATION = 19;
        public const int __STATUS_EVENEMENT_EXACT_COLLECTION_CONTAINER = 20;
        public const int __STATUS_EVENEMENT_WAIT_FOR_OPENING = 21;
        public const int __STATUS_EVENEMENT_OPENED = 22;
        public const int __STATUS_EVENEMENT_CLOSED = 23;
        public const int __STATUS_EVENEMENT_LOCKED = 24;
        public const int __STATUS_EVENEMENT_WAIT_FOR_INSERTION = 25;
        /// <summary>
        /// The three count events, DEPOSIT_COUNT_CHANGE, REPLENISH_COUNT_CHANGE and this monitor
        /// code, are all raised with a StatusID of 0, so RBWID or RCWID becomes 0 for them.
        /// </summary>
        public const int __STATUS_EVENEMENT_DEPOSIT_COUNT_MONITOR = 26;
        /// <summary>
        /// Set false by ActiveThreadEcouteur just before the thread starts, and true by
        /// ArreterThread or a failed Initialisation. The listener loop checks it only before each
        /// new Start and Accept, so a set flag takes effect once the current client is finished or
        /// the blocking Accept is broken by Ecouteur.Stop.
        /// </summary>
        protected bool StopEcouteur;
        /// <summary>
        /// Created by the listener thread itself at the start of ReceptionDonnees, so it stays null
        /// until that thread runs. It is started before each accept and stopped after each client,
        /// so one connection is served at a time.
        /// </summary>
        TcpListener Ecouteur;
        /// <summary>
        /// Reference to the background thread; ActiveThreadEcouteur reuses it only while it has
        /// never run and replaces it once it is Stopped.
        /// </summary>
        Thread ThreadEcouteur;
        /// <summary>
        /// Sender used by Envoyer. It is created in Initialisation after the listener thread has
        /// been started, and is closed and set to null by ArreterThread or by a failed
        /// Initialisation.
        /// </summary>
        UdpClient ClientUDP;
        /// <summary>
        /// Main form used for logging, SetStatus and SetInstruction, and as the route to the Glory
        /// object whose ResultatEvenement, ReponsePermanente and Tiroir data this class fills;
        /// these calls are made from the listener thread.
        /// </summary>
        private FichePrincipale FFichePrincipale;
        //----- Fonctions privees -----
        #region Fonctions prives

        //=====================================================
        public TEvenementCash(FichePrincipale LFichePrincipale)
        //=====================================================
        {
            // Only stores the form; nothing listens until Initialisation is called.
            FFichePrincipale = LFichePrincipale;
        }

        //--------------------------------
        public bool Initialisation()
        //--------------------------------
        {
            // Returns true once the thread has been started and the UDP client created. On any
            // exception it logs, undoes what it can and returns false, so callers should treat
            // false as the module being stopped.
            try
            {
                FFichePrincipale.Log("ACTIVATION SERVEUR TCP D'EVENEMENTS CASH SUR LE PORT : " + TLibrairie.PortCash.ToString().ToUpper() + Environment.NewLine);
                // The listener thread is started first. If Start throws, for instance because the
                // thread is still running, control goes to the catch and ClientUDP is never
                // created.
                ActiveThreadEcouteur();
                // UdpClient with no local binding; the first Send picks a local endpoint, and
                // every datagram names its destination explicitly.
                ClientUDP = new UdpClient();
                return true;

            }
            catch (Exception E)
            {
                // affiche l'erreur
                FFichePrincipale.Log("EXCEPTION SUR LA FONCTION " + "[TEvenementCash.Initialisation]" + " -> -> " + E.Message.ToUpper() + Environment.NewLine);
                // ClientUDP can still be null here, because the exception may come from
                // ActiveThreadEcouteur before it is assigned.
                if (ClientUDP != null)
                {
                    ClientUDP.Close();
                }
                ClientUDP = null;
                // Setting the flag keeps a thread that did start from looping again. Ecouteur is
                // checked for null because the thread may not have created it yet.
                StopEcouteur = true;
                if (Ecouteur != null)
                    Ecouteur.Stop();
                // Dropping the reference makes the next Initialisation build a fresh Thread
                // instead of reusing this one.
                ThreadEcouteur = null;
            }
            return false;
        }

        //-------------------------------------
        private void ActiveThreadEcouteur()
        //-------------------------------------
        {
            // A Thread can be started only once, so a new one is built when none exists or when
            // the previous one has finished. A thread that is still running is kept, and Start
            // then throws ThreadStateException, which Initialisation catches.
            if (ThreadEcouteur == null)
            {
                ThreadEcouteur = new Thread(new ThreadStart(ReceptionDonnees));
            }
            // Thread mort
            if (ThreadEcouteur.ThreadState == System.Threading.ThreadState.Stopped)
            {
                ThreadEcouteur = new Thread(new ThreadStart(ReceptionDonnees));
            }
            // Background, so the listener does not keep the process alive after the form closes.
            // StopEcouteur is cleared next so the loop runs even after an earlier ArreterThread
            // set it.
            ThreadEcouteur.IsBackground = true;
            StopEcouteur = false;
            ThreadEcouteur.Start();

        }

        //-----------------------------
        private void ReceptionDonnees()
        //-----------------------------
        {
            // init Ecouteur
            Ecouteur = new TcpListener(IPAddress.Parse(TLibrairie.AdresseIPAttenteCash), TLibrairie.PortCash);
            // The outer try ends the thread on any exception not handled per client. One example
            // is the SocketException that AcceptTcpClient throws when ArreterThread stops the
            // listener while it is waiting.
            try
            {
                // Each pass serves one client: start listening, accept, read until the peer closes
                // or a read fails, close, then stop the listener.
                while (!StopEcouteur) //Server running
                {
                    FFichePrincipale.Log("ECOUTE EVENEMENT SUR LE PORT : " + TLibrairie.PortCash.ToString() + " SUR L'ADRESSE IP : " + TLibrairie.AdresseIPAttenteCash + Environment.NewLine);
                    // Log waits for the UI thread, which may have stopped the module meanwhile.
                    if (StopEcouteur) break;
                    // Start is called on every pass because the listener was stopped at the end of
                    // the previous client.
                    Ecouteur.Start();
                    //	Attente Nouvelle Connexion
                    TcpClient NouveauClient = Ecouteur.AcceptTcpClient();
                    FFichePrincipale.Log("ECOUTE EVENEMENT - CLIENT CONNECTE " + Environment.NewLine);
                    // recupere le canal de réponse
                    NetworkStream ClientStream = NouveauClient.GetStream();
                    // TimeOutEvenement is in seconds: a value of 30 gives 30000 ms. The socket
                    // timeout on the next line is the one that governs reads here, because the
                    // loop reads with Client.Receive rather than through the stream. A timeout
                    // raises a SocketException that ends this client.
                    ClientStream.ReadTimeout = TLibrairie.TimeOutEvenement * 1000;
                    NouveauClient.Client.ReceiveTimeout = TLibrairie.TimeOutEvenement * 1000;
                    // reception de tous les octets presents dans le buffer ( peut y avoir plusieurs messages dans la reception )
                    string Message = "";
                    // Message is declared outside the read loop, so a message whose bytes arrive
                    // in two Receive calls is joined. With passes of A B NUL C D and then E NUL,
                    // the first pass dispatches AB and keeps CD, and the second completes and
                    // dispatches CDE.
                    try
                    {
                        int BytesRead;
                        // Loops until Receive returns 0, which means the peer has shut down its
                        // side. Each pass handles the complete messages found and carries an
                        // unfinished one forward.
                        do
                        {
                            // lecture de la reception ( attente bloquante)
                            Byte[] ReceiveBytes = new Byte[32768];
                            if (TLibrairie.TraceXML)
                            {
                                FFichePrincipale.Log("EVENEMENT ENTREE DANS ClientStream.Read" + Environment.NewLine);
                            }
                            // Blocks until at least one byte arrives, the peer closes (returning
                            // 0) or ReceiveTimeout expires (throwing). The 32768-byte buffer is
                            // allocated afresh for each pass, so it only has to hold this pass's
                            // data.
                            BytesRead = NouveauClient.Client.Receive(ReceiveBytes);
                            if (TLibrairie.TraceXML)
                                FFichePrincipale.Log("TAILLE BUFFER : " + BytesRead.ToString() + "  ETAT CONNEXION : " + NouveauClient.Connected.ToString() + Environment.NewLine);
                            // Anything already queued on the socket is read into the same buffer
                            // right after the bytes received so far, grown when it lacks room, so
                            // one pass can hold several NUL-terminated messages.
                            while (NouveauClient.Client.Available > 0)
                            {
                                if (TLibrairie.TraceXML)
                                    FFichePrincipale.Log("AVAILABLE = " + NouveauClient.Available.ToString() + Environment.NewLine);
                                int Disponible = NouveauClient.Client.Available;
                                // Example: 32000 bytes read and 1500 available makes 33500, more
                                // than 32768, so the array grows to 33500 and the next Receive
                                // writes at offset 32000. Receive may return fewer bytes than
                                // Available reported; the while condition then reads again.
                                if (BytesRead + Disponible > ReceiveBytes.Length)
                                    Array.Resize(ref ReceiveBytes, BytesRead + Disponible);
                                BytesRead += NouveauClient.Client.Receive(ReceiveBytes, BytesRead, Disponible, SocketFlags.None);
                            }
                            // Scans only the bytes actually received; the rest of the array is
                            // unused space from the allocation.
                            for (int i = 0; i < BytesRead; i++)
                            {
                                // on extrait un message sans le caractere 0
                                if (ReceiveBytes[i] != 0)
                                {
                                    // Convert.ToChar on a byte yields the character with the same
                                    // code, so each byte becomes one char and a multi-byte UTF-8
                                    // sequence becomes several characters rather than one.
                                    Message += Convert.ToChar(ReceiveBytes[i]);
                                }

                                // A NUL byte at any position but the first of the buffer closes
                                // the message collected so far. Runs of NUL bytes produce empty
                                // messages, which are skipped below.
                                if (i != 0 && ReceiveBytes[i] == 0)
                                {
                                    // fin d'un message
                                    // execution 
                                    if (TLibrairie.TraceXML)
                                    {
                                        FFichePrincipale.Log("TRAME A TRAITER  : " + Environment.NewLine + Message + Environment.NewLine);
                                    }

                                    // Each message gets its own parameter object carrying the text
                                    // and the client's stream. AnalyseCommandeRecu runs
                                    // synchronously on this thread, so the following bytes are not
                                    // examined until it returns.
                                    TParametreDelegate Client = new TParametreDelegate();
                                    Client.Message = Message;
                                    Client.ClientStream = ClientStream;
                                    if (Message != "")
                                        AnalyseCommandeRecu(Client);
                                    // Cleared after every NUL, even for an empty message, so
                                    // characters never carry into the next message.
                                    Message = "";
                                }
                            }
                        }
                        while (BytesRead > 0);
                    }
                    catch (Exception E)
                    {
                        // A read timeout or a reset connection lands here. It ends this client
                        // only; the outer loop then waits for the next connection unless
                        // StopEcouteur is set.
                        FFichePrincipale.Log("ECOUTE EVENEMENT - EXCEPTION : " + E.Message + " ETAT CONNEXION : " + NouveauClient.Connected.ToString() + Environment.NewLine);
                    }
                    // The stream is closed in every case. The socket itself is closed only while
                    // Connected still reports true, which reflects the last socket operation
                    // rather than a live check.
                    ClientStream.Close();
                    if (NouveauClient.Connected)
                    {
                        FFichePrincipale.Log("FERMETURE DE LA CONNEXION EVENEMENT " + Environment.NewLine);
                        NouveauClient.Close();
                        NouveauClient = null;
                    }
                    FFichePrincipale.Log("CLIENT EVENEMENT DECONNECTE" + Environment.NewLine);
                    NouveauClient = null;
                    // Stopping here and restarting at the top of the loop means no other
                    // connection is accepted while a client is being served.
                    Ecouteur.Stop();
                    FFichePrincipale.Log("ECOUTE EVENEMENT FERME" + Environment.NewLine);
                }


            }
            catch (Exception E)
            {
                // Reaching here ends ReceptionDonnees and so the thread. A later Initialisation
                // then creates a new thread because this one is Stopped.
                FFichePrincipale.Log("UNE EXCEPTION EST SURVENUE -> " + E.Message.ToString() + Environment.NewLine);
            }

        }

        //------------------------------------
        public void ArreterThread()
        //------------------------------------
        {
            // Expects Initialisation to have succeeded and the listener thread to have created
            // Ecouteur, since both Ecouteur and ClientUDP are used here without null checks.
            FFichePrincipale.Log("ARRET DU SERVEUR TCP D'EVENEMENTS EN COURS..." + Environment.NewLine);
            // The flag alone would not wake a thread blocked in AcceptTcpClient. Stopping the
            // listener makes that call throw, which ends the thread through its outer catch. A
            // thread in the middle of reading a client carries on until that client closes or
            // times out, then sees the flag and leaves its loop.
            StopEcouteur = true;
            Ecouteur.Stop();
            ThreadEcouteur = null;
            ClientUDP.Close();
            ClientUDP = null;
        }

        //-----------------------------------------
        public string Espace(int num)
        //-----------------------------------------
        {
            // Builds a string of num spaces by repeated concatenation. Espace(3) gives three
            // spaces, and any num of 0 or less gives an empty string.
            string S = "";
            for (int I = 0; I < num; I++)
                S += " ";
            return S;
        }
        //------------------------------------------------------------------------------
        private void AffecteEvenement(int Code, int DeviceID, int StatusID, string Message)
        //------------------------------------------------------------------------------
        {
            // Relies on AnalyseCommandeRecu having set CodeEvenement before the call. For
            // GlyCashier events the current AppareilCode is copied into
            // ReponsePermanente.StatusCode. The GlyCashierEvent branch does not set AppareilCode
            // itself, so the value is whatever ResultatEvenement held after Reinit and after any
            // earlier child of the same message.
            if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == __EVENEMENT_GLY_CASHIER)
            {
                FFichePrincipale.Glory.ReponsePermanente.StatusCode = FFichePrincipale.Glory.ResultatEvenement.AppareilCode;
            }

            // Only the exact RBW100 device ID selects the RBW fields; every other ID, including an
            // unknown one, is stored in the RCW fields.
            if (DeviceID == TLibrairie.__CID_RBW100)
            {
                // For a status response, StatusID carries the device state and the ID is fixed (the
                // RBW100 or RCW100 constant). For every other event, Code is the event
                // constant and StatusID is the position or door number from the event.
                if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == __EVENEMENT_STATUS_REPONSE)
                {
                    // Example: a StatusResponse whose DevStatus carries the RBW100 devid and st 5
                    // gives RBWCode 5, with RBWID equal to the RBW100 constant.
                    FFichePrincipale.Glory.ResultatEvenement.RBWCode = StatusID;
                    FFichePrincipale.Glory.ResultatEvenement.RBWID = TLibrairie.__CID_RBW100;
                    FFichePrincipale.Glory.ResultatEvenement.RBWMessage = Message;
                }
                else
                {
                    // Example: eventEmpty on this device with position p stores RBWCode 4
                    // (__STATUS_EVENEMENT_EMPTY) and RBWID p. The count events pass 0, so RBWID
                    // becomes 0 for them.
                    FFichePrincipale.Glory.ResultatEvenement.RBWCode = Code;
                    FFichePrincipale.Glory.ResultatEvenement.RBWID = StatusID;
                    FFichePrincipale.Glory.ResultatEvenement.RBWMessage = Message;
                }

                if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == __EVENEMENT_GLY_CASHIER)
                {
                    // Only GlyCashier events write ReponsePermanente in this class, and nothing
                    // here resets it, so it keeps the last such event code per device.
                    FFichePrincipale.Glory.ReponsePermanente.RBWCode = Code;
                }
            }
            else
            {
                if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == __EVENEMENT_STATUS_REPONSE)
                {
                    // Same rule as the RBW branch: the device state becomes the code and the fixed
                    // RCW100 constant becomes the ID.
                    FFichePrincipale.Glory.ResultatEvenement.RCWCode = StatusID;
                    FFichePrincipale.Glory.ResultatEvenement.RCWID = TLibrairie.__CID_RCW100;
                    FFichePrincipale.Glory.ResultatEvenement.RCWMessage = Message;
                }
                else
                {
                    // Example: eventOpened with door 2 on a non-RBW100 device stores RCWCode 22
                    // (__STATUS_EVENEMENT_OPENED) and RCWID 2.
                    FFichePrincipale.Glory.ResultatEvenement.RCWCode = Code;
                    FFichePrincipale.Glory.ResultatEvenement.RCWID = StatusID;
                    FFichePrincipale.Glory.ResultatEvenement.RCWMessage = Message;
                }
                if (FFichePrincipale.Glory.ResultatEvenement.CodeEvenement == __EVENEMENT_GLY_CASHIER)
                {
                    FFichePrincipale.Glory.ReponsePermanente.RCWCode = Code;
                }
            }
        }

        //--------------------------------------------------------
        private void AnalyseCommandeRecu(TParametreDelegate Client)
        //--------------------------------------------------------
        {
            // Set true by each recognised root child kind. When it stays false, for example when
            // the root is not BbxEventRequest, when its children have other names such as
            // HeartBeatEvent, or when it has no children, no UDP frame or event trace is produced.
            bool EnvoyerReponse = false;
            string XML;
            XmlDocument Document;
            XmlNodeList Nodes;
            string Name;
            XmlNode Error, Status, Amount, NodeEvent, ChildNode;
            String Info, CodeEvent, CodeID;

            TRequete Params;
            try
            {
                // Resetting first keeps fields from the previous message out of this one; the
                // reset happens even if parsing then fails.
                FFichePrincipale.Glory.ResultatEvenement.Reinit();
                XML = Client.Message;
                Document = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the message are not
                // fetched while loading.
                Document.XmlResolver = null;
                // Removing every n: prefix lets the plain XPath below match prefixed element
                // names; for example, <n:BbxEventRequest> becomes <BbxEventRequest>. The
                // replacement is textual, so n: inside attribute values or text is removed too.
                XML = XML.Replace("n:", "");
                // LoadXml throws XmlException on malformed text; the catch below then logs it and
                // may reset the device.
                Document.LoadXml(XML);
                // Only direct children of the BbxEventRequest root are processed, each in document
                // order by the loop below.
                Nodes = Document.SelectNodes("/BbxEventRequest/*");
                // Logs the raw XML at most once per message: the inner loop looks only at the
                // first child and breaks in every branch. When that first child is HeartBeatEvent
                // and NotTraceHeartBeat is set, nothing is logged.
                if (TLibrairie.TraceXML)
                {
                    foreach (XmlNode node1 in Nodes)
                    {
                        if (TLibrairie.TraceXML)
                        {
                            Name = node1.Name;
                            if (Name == "HeartBeatEvent")
                            {
                                if (TLibrairie.NotTraceHeartBeat)
                                    break;
                                else
                                {
                                    FFichePrincipale.Log("XML : " + Environment.NewLine + XML + Environment.NewLine);
                                    // on ne fait plus la boucle sup
                                    break;
                                }
                            }
                            else
                            {
                                FFichePrincipale.Log("XML : " + Environment.NewLine + XML + Environment.NewLine);
                                break;
                            }
                        }
                        else
                            break;
                    }
                }

                // Several children in one message all write into the same ResultatEvenement.
                // Envoyer runs once after the loop, so a field set by more than one child carries
                // the last child's value.
                foreach (XmlNode node in Nodes)
                {
                    Name = node.Name;
                    if (Name == "StatusChangeEvent")
                    {
                        EnvoyerReponse = true;
                        FFichePrincipale.Glory.ResultatEvenement.CodeEvenement = __EVENEMENT_STATUS_CHANGE;
                        // Status, Amount and Error are looked up directly under the event element.
                        // The Status text is parsed as the device code, and GetStatusString turns
                        // that same code into the text shown as the form's instruction.
                        Status = node.SelectSingleNode("./Status");
                        Amount = node.SelectSingleNode("./Amount");
                        Error = node.SelectSingleNode("./Error");
                        FFichePrincipale.Glory.ResultatEvenement.AppareilCode = Routine.Entier32(Routine.NodeText(Status));
                        Info = Routine.NodeText(Amount);
                        FFichePrincipale.Glory.ResultatEvenement.Info = Info;  // Montant Info
                        FFichePrincipale.Glory.ResultatEvenement.ErreurCode = Routine.NodeText(Error);
                        FFichePrincipale.Glory.ResultatEvenement.AppareilMessage = FFichePrincipale.Glory.GetStatusString(Routine.Entier32(Routine.NodeText(Status)));
                        FFichePrincipale.SetInstruction(FFichePrincipale.Glory.ResultatEvenement.AppareilMessage);
                    }
                    else
                        if (Name.Equals("GlyCashierEvent"))
                        {
                            EnvoyerReponse = true;
                            // CodeEvenement must be set before any AffecteEvenement call below,
                            // since that method chooses its branch and the ReponsePermanente
                            // update from it.
                            FFichePrincipale.Glory.ResultatEvenement.CodeEvenement = __EVENEMENT_GLY_CASHIER;
                            // devid selects whether the event is stored in the RBW or the RCW
                            // fields through AffecteEvenement.
                            CodeID = Routine.NodeAttributes(node, "devid");
                            // The event name is the first child element's name, and most handlers
                            // read that child's own first child as a position or door number. An
                            // empty GlyCashierEvent leaves NodeEvent null, so the Name access
                            // throws into the catch below.
                            NodeEvent = node.FirstChild;
                            CodeEvent = NodeEvent.Name;
                            // Position events: the same child text becomes a label through
                            // GetDevicePositionIDString for display and a number for the RBW or
                            // RCW ID. SetStatus then shows the label for the device selected by
                            // devid.
                            if (CodeEvent.Equals("eventWaitForRemoving"))
                            {
                                ChildNode = NodeEvent.FirstChild;
                                string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                AffecteEvenement(__STATUS_EVENEMENT_WAIT_FOR_REMOVING, Routine.Entier(CodeID), StatusID, "WaitForRemoving " + DeviceStatus);
                                FFichePrincipale.SetStatus(Routine.Entier(CodeID), "WaitForRemoving " + DeviceStatus);
                            }
                            else
                                if (CodeEvent.Equals("eventRemoved"))
                                {
                                    ChildNode = NodeEvent.FirstChild;
                                    string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                    int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                    AffecteEvenement(__STATUS_EVENEMENT_REMOVED, Routine.Entier(CodeID), StatusID, "Removed " + DeviceStatus);
                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Removed " + DeviceStatus);
                                }
                                else
                                    if (CodeEvent.Equals("eventStatusChange"))
                                    {
                                        ChildNode = NodeEvent.FirstChild;
                                        // eventStatusChange is the GlyCashier child whose number
                                        // is a device status, so it is labelled with
                                        // GetDeviceStatusIDString instead of the position table.
                                        string DeviceStatus = GetDeviceStatusIDString(Routine.NodeText(ChildNode));
                                        int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                        AffecteEvenement(__STATUS_EVENEMENT_STATUS_CHANGE, Routine.Entier(CodeID), StatusID, "StatusChange " + DeviceStatus);
                                        FFichePrincipale.SetStatus(Routine.Entier(CodeID), "StatusChange " + DeviceStatus);
                                    }
                                    else
                                        if (CodeEvent.Equals("eventEmpty"))
                                        {
                                            ChildNode = NodeEvent.FirstChild;
                                            string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                            int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                            AffecteEvenement(__STATUS_EVENEMENT_EMPTY, Routine.Entier(CodeID), StatusID, "Empty " + DeviceStatus);
                                            FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Empty " + DeviceStatus);
                                        }
                                        else
                                            if (CodeEvent.Equals("eventLow"))
                                            {
                                                ChildNode = NodeEvent.FirstChild;
                                                string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                AffecteEvenement(__STATUS_EVENEMENT_LOW, Routine.Entier(CodeID), StatusID, "Near Empty " + DeviceStatus);
                                                FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Near Empty " + DeviceStatus);
                                            }
                                            else
                                                if (CodeEvent.Equals("eventExist"))
                                                {
                                                    ChildNode = NodeEvent.FirstChild;
                                                    string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                    int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                    AffecteEvenement(__STATUS_EVENEMENT_EXIST, Routine.Entier(CodeID), StatusID, "Exist " + DeviceStatus);
                                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Exist " + DeviceStatus);
                                                }
                                                else
                                                    if (CodeEvent.Equals("eventHigh"))
                                                    {
                                                        ChildNode = NodeEvent.FirstChild;

                                                        string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                        int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                        AffecteEvenement(__STATUS_EVENEMENT_HIGH, Routine.Entier(CodeID), StatusID, "High " + DeviceStatus);
                                                        FFichePrincipale.SetStatus(Routine.Entier(CodeID), "High " + DeviceStatus);
                                                    }
                                                    else
                                                        if (CodeEvent.Equals("eventFull"))
                                                        {
                                                            ChildNode = NodeEvent.FirstChild;
                                                            string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                            int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                            AffecteEvenement(__STATUS_EVENEMENT_FULL, Routine.Entier(CodeID), StatusID, "Full " + DeviceStatus);
                                                            FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Full " + DeviceStatus);
                                                        }
                                                        else
                                                            if (CodeEvent.Equals("eventMissing"))
                                                            {
                                                                ChildNode = NodeEvent.FirstChild;
                                                                string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                                int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                AffecteEvenement(__STATUS_EVENEMENT_MISSING, Routine.Entier(CodeID), StatusID, "Missing " + DeviceStatus);
                                                                FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Missing " + DeviceStatus);
                                                            }
                                                            else
                                                                if (CodeEvent.Equals("eventDepositCountChange"))
                                                                {
                                                                    // Count events carry denominations rather than a
                                                                    // position, so StatusID is 0. When the event has any
                                                                    // child, its Denomination list is parsed by
                                                                    // SetEventDepositCountMonitor into the first drawer;
                                                                    // an event with no child skips that call.
                                                                    AffecteEvenement(__STATUS_EVENEMENT_DEPOSIT_COUNT_CHANGE, Routine.Entier(CodeID), 0, "Deposit count changer ");
                                                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Deposit count change ");
                                                                    if (NodeEvent.FirstChild != null)
                                                                    {
                                                                        SetEventDepositCountMonitor(NodeEvent);
                                                                    }
                                                                }
                                                                else
                                                                    if (CodeEvent.Equals("eventDepositCountMonitor"))
                                                                    {
                                                                        AffecteEvenement(__STATUS_EVENEMENT_DEPOSIT_COUNT_MONITOR, Routine.Entier(CodeID), 0, "Deposit count monitor ");
                                                                        FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Deposit count monitor ");
                                                                        if (NodeEvent.FirstChild != null)
                                                                        {
                                                                            SetEventDepositCountMonitor(NodeEvent);
                                                                        }
                                                                    }
                                                                    else
                                                                        if (CodeEvent.Equals("eventReplenishCountChange"))
                                                                        {
                                                                            // Replenish count changes reuse the deposit-count
                                                                            // parsing and the same first drawer.
                                                                            AffecteEvenement(__STATUS_EVENEMENT_REPLENISH_COUNT_CHANGE, Routine.Entier(CodeID), 0, "Replenish count change ");
                                                                            FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Replenish count change ");
                                                                            if (NodeEvent.FirstChild != null)
                                                                            {
                                                                                SetEventDepositCountMonitor(NodeEvent);
                                                                            }
                                                                        }
                                                                        else
                                                                            if (CodeEvent.Equals("eventError"))
                                                                            {
                                                                                // eventError: the first child holds the error code
                                                                                // and its next sibling a URL. Unlike the other
                                                                                // handled events, no SetStatus call is made here,
                                                                                // and ErreurCode and Url are filled only when the
                                                                                // URL text is non-empty.
                                                                                ChildNode = NodeEvent.FirstChild;
                                                                                AffecteEvenement(__STATUS_EVENEMENT_ERROR, Routine.Entier(CodeID), 0, "Error " + Routine.NodeText(ChildNode));
                                                                                XmlNode URLNode = ChildNode.NextSibling;
                                                                                // The code is rewritten as upper-case hexadecimal
                                                                                // and left-padded with zeros to four digits. 26
                                                                                // gives 1A, the loop runs twice and yields 001A;
                                                                                // 4660 gives 1234 unchanged; 70000 gives 11170,
                                                                                // already longer than four, so nothing is added. A
                                                                                // negative code prints as eight hex digits, for
                                                                                // example -1 gives FFFFFFFF.
                                                                                string CodeErreurHexa = Routine.Entier32(Routine.NodeText(ChildNode)).ToString("X");
                                                                                int LongueurCode = CodeErreurHexa.Length;
                                                                                for (int i = 1; i <= 4 - LongueurCode; i++)
                                                                                {
                                                                                    CodeErreurHexa = "0" + CodeErreurHexa;
                                                                                }
                                                                                if (!string.IsNullOrEmpty(Routine.NodeText(URLNode)))
                                                                                {
                                                                                    FFichePrincipale.Glory.ResultatEvenement.ErreurCode = CodeErreurHexa;
                                                                                    FFichePrincipale.Glory.ResultatEvenement.Url = Routine.NodeText(URLNode);
                                                                                }
                                                                            }
                                                                            else
                                                                                if (CodeEvent.Equals("eventCassetteInserted"))
                                                                                {
                                                                                    // The cassette text is shown as received, without
                                                                                    // any lookup table, and StatusID is 0.
                                                                                    ChildNode = NodeEvent.FirstChild;
                                                                                    AffecteEvenement(__STATUS_EVENEMENT_CASSETTE_INSERTED, Routine.Entier(CodeID), 0, "CassetteInserted " + Routine.NodeText(ChildNode));
                                                                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "CassetteInserted " + Routine.NodeText(ChildNode));
                                                                                }
                                                                                else
                                                                                    if (CodeEvent.Equals("eventPowerOffOnRequest")) { }
                                                                                    else
                                                                                        if (CodeEvent.Equals("eventDownloadProgress")) { }
                                                                                        else
                                                                                            if (CodeEvent.Equals("eventLogreadProgress")) { }
                                                                                            else
                                                                                                if (CodeEvent.Equals("eventRequireVerifyDenomination")) { }
                                                                                                else
                                                                                                    if (CodeEvent.Equals("eventRequireVerifyCollectionContainer")) { }
                                                                                                    else
                                                                                                        if (CodeEvent.Equals("eventExactDenomination")) { }
                                                                                                        else
                                                                                                            if (CodeEvent.Equals("eventExactCollectionContainer")) { }
                                                                                                            else
                                                                                                                if (CodeEvent.Equals("eventWaitForOpening"))
                                                                                                                {
                                                                                                                    // The event names tested just before this one lead
                                                                                                                    // to empty blocks, so for them only CodeEvenement
                                                                                                                    // and EnvoyerReponse are set and Envoyer still sends
                                                                                                                    // a frame; an unlisted name behaves the same way.
                                                                                                                    // Door events from here on label their number
                                                                                                                    // through GetDoorIDString.
                                                                                                                    ChildNode = NodeEvent.FirstChild;
                                                                                                                    string DeviceStatus = GetDoorIDString(Routine.NodeText(ChildNode));
                                                                                                                    int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                                                                    AffecteEvenement(__STATUS_EVENEMENT_WAIT_FOR_OPENING, Routine.Entier(CodeID), StatusID, "WaitForOpening " + DeviceStatus);
                                                                                                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "WaitForOpening " + DeviceStatus);
                                                                                                                }
                                                                                                                else
                                                                                                                    if (CodeEvent.Equals("eventOpened"))
                                                                                                                    {
                                                                                                                        ChildNode = NodeEvent.FirstChild;
                                                                                                                        string DeviceStatus = GetDoorIDString(Routine.NodeText(ChildNode));
                                                                                                                        int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                                                                        AffecteEvenement(__STATUS_EVENEMENT_OPENED, Routine.Entier(CodeID), StatusID, "Opened " + DeviceStatus);
                                                                                                                        FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Opened " + DeviceStatus);
                                                                                                                    }
                                                                                                                    else
                                                                                                                        if (CodeEvent.Equals("eventClosed"))
                                                                                                                        {
                                                                                                                            ChildNode = NodeEvent.FirstChild;
                                                                                                                            string DeviceStatus = GetDoorIDString(Routine.NodeText(ChildNode));
                                                                                                                            int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                                                                            AffecteEvenement(__STATUS_EVENEMENT_CLOSED, Routine.Entier(CodeID), StatusID, "Closed " + DeviceStatus);
                                                                                                                            FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Closed " + DeviceStatus);
                                                                                                                        }
                                                                                                                        else
                                                                                                                            if (CodeEvent.Equals("eventLocked"))
                                                                                                                            {
                                                                                                                                ChildNode = NodeEvent.FirstChild;
                                                                                                                                string DeviceStatus = GetDoorIDString(Routine.NodeText(ChildNode));
                                                                                                                                int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                                                                                AffecteEvenement(__STATUS_EVENEMENT_LOCKED, Routine.Entier(CodeID), StatusID, "Locked " + DeviceStatus);
                                                                                                                                FFichePrincipale.SetStatus(Routine.Entier(CodeID), "Locked " + DeviceStatus);
                                                                                                                            }
                                                                                                                            else
                                                                                                                                if (CodeEvent.Equals("eventWaitForInsertion"))
                                                                                                                                {
                                                                                                                                    // WaitForInsertion goes back to the position table,
                                                                                                                                    // unlike the door events just above.
                                                                                                                                    ChildNode = NodeEvent.FirstChild;
                                                                                                                                    string DeviceStatus = GetDevicePositionIDString(Routine.NodeText(ChildNode));
                                                                                                                                    int StatusID = Routine.Entier(Routine.NodeText(ChildNode));
                                                                                                                                    AffecteEvenement(__STATUS_EVENEMENT_WAIT_FOR_INSERTION, Routine.Entier(CodeID), StatusID, "WaitForInsertion " + DeviceStatus);
                                                                                                                                    FFichePrincipale.SetStatus(Routine.Entier(CodeID), "WaitForInsertion " + DeviceStatus);
                                                                                                                                }
                        }
                        else
                            if (Name == "InventoryResponse")
                            {
                                // InventoryResponse fills ResultatEvenement.Tiroir and Info
                                // through SetEventInventory; the RBW and RCW fields are left as
                                // Reinit set them.
                                EnvoyerReponse = true;
                                FFichePrincipale.Glory.ResultatEvenement.CodeEvenement = __EVENEMENT_INVENTAIRE_REPONSE;
                                SetEventInventory(node);
                            }
                            else
                                if (Name == "StatusResponse")
                                {
                                    EnvoyerReponse = true;
                                    // Set before the two AffecteEvenement calls so that they store
                                    // device states rather than event codes.
                                    FFichePrincipale.Glory.ResultatEvenement.CodeEvenement = __EVENEMENT_STATUS_REPONSE;
                                    // Status/Code gives the overall device code. The first
                                    // DevStatus element and the node right after it give the two
                                    // devices' states, and each is sent through AffecteEvenement,
                                    // where its devid picks the RBW or RCW fields.
                                    Status = node.SelectSingleNode("./Status");
                                    XmlNode Code = Status.SelectSingleNode("./Code");
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilCode = Routine.Entier32(Routine.NodeText(Code));
                                    XmlNode DevStatus = Status.SelectSingleNode("./DevStatus");
                                    string DevID = Routine.NodeAttributes(DevStatus, "devid");
                                    string StatusMessage = GetDeviceReponseStatus(Routine.NodeAttributes(DevStatus, "st"));
                                    int StatusID = Routine.Entier(Routine.NodeAttributes(DevStatus, "st"));
                                    AffecteEvenement(__EVENEMENT_STATUS_REPONSE, Routine.Entier(DevID), StatusID, "REPONSE STATUS " + StatusMessage);
                                    FFichePrincipale.SetStatus(Routine.Entier(DevID), "REPONSE STATUS " + StatusMessage);
                                    // The second device's status is taken by position, as the next
                                    // sibling, not by name; if both entries carry the same devid,
                                    // the second overwrites the first.
                                    XmlNode DevStatus2 = DevStatus.NextSibling;
                                    string DevID2 = Routine.NodeAttributes(DevStatus2, "devid");
                                    string StatusMessage2 = GetDeviceReponseStatus(Routine.NodeAttributes(DevStatus2, "st"));
                                    int StatusID2 = Routine.Entier(Routine.NodeAttributes(DevStatus2, "st"));
                                    AffecteEvenement(__EVENEMENT_STATUS_REPONSE, Routine.Entier(DevID2), StatusID2, "REPONSE STATUS " + StatusMessage2);
                                    FFichePrincipale.SetStatus(Routine.Entier(DevID2), "REPONSE STATUS " + StatusMessage2);

                                    // The readable message is computed after both devices, so
                                    // SetInstruction shows the overall code rather than a
                                    // per-device state.
                                    FFichePrincipale.Glory.ResultatEvenement.AppareilMessage = FFichePrincipale.Glory.GetStatusString(FFichePrincipale.Glory.ResultatEvenement.AppareilCode);
                                    FFichePrincipale.SetInstruction(FFichePrincipale.Glory.ResultatEvenement.AppareilMessage);
                                }
                                else  // evenement non traité
                                {
                                }
                }
                // Sending happens inside the try, so a failure in Envoyer, such as an unparsable
                // destination address, is logged by the catch below like a parse error.
                if (EnvoyerReponse)
                    Envoyer();
            }
            catch (Exception E)
            {
                FFichePrincipale.Log("Une Exception est survenue lors de l'analyse de la trame recue sur ecoute évènement Cash -> " + E.Message + Environment.NewLine);
                // An automatic reset is attempted only when no treatment is in progress
                // (TraitementEnCours 0) and ForcerReset is enabled, and the request uses fixed ID
                // and sequence values. ResultatEvenement keeps whatever was written before the
                // failure, and no frame is sent.
                if (TLibrairie.TraitementEnCours == 0)
                    if (TLibrairie.ForcerReset)
                    {
                        Params = new TRequete();
                        Params.ID = "TEST";
                        Params.NumSequence = "123456";
                        FFichePrincipale.Glory.ResetOperation(Params);
                    }
            }
        }
        //-----------------------------------
        private void Envoyer()
        //---------------------------------
        {
            string Trame = "";
            // The UDP summary is sent only when TransmetEvenementBritelor is enabled. The trace
            // logs below are written either way, and Trame stays empty when nothing is sent.
            if (TLibrairie.TransmetEvenementBritelor)
            {
                // The current treatment type is copied into the result just before the frame is
                // built, so the seventh field reflects the treatment active when the event was
                // processed.
                FFichePrincipale.Glory.ResultatEvenement.TypeTraitementEnCours = TLibrairie.TypeTraitementEnCours;
                // The order here is the frame layout: code, device code, RBW code, RCW code, RBW
                // ID, RCW ID, treatment, device message, RBW message, RCW message, Info, error
                // code, URL, then the drawer data formatted by FormateTrameTiroir. That makes 14
                // fields joined by 13 semicolons.
                Trame = FFichePrincipale.Glory.ResultatEvenement.CodeEvenement.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.AppareilCode.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RBWCode.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RCWCode.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RBWID.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RCWID.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.TypeTraitementEnCours + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.AppareilMessage + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RBWMessage + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.RCWMessage + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.Info.ToString() + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.ErreurCode + ";" +
                     FFichePrincipale.Glory.ResultatEvenement.Url + ";" +
                     TLibrairie.FormateTrameTiroir(FFichePrincipale.Glory.ResultatEvenement.Tiroir);
                // ASCII encoding turns every character outside 0 to 127 into a question mark, so
                // accented text in the messages does not survive in the datagram.
                byte[] SendByte = Encoding.ASCII.GetBytes(Trame);
                // Address and port are read from TLibrairie on every send, so a changed setting
                // applies to the next event; IPAddress.Parse throws on a malformed address.
                System.Net.IPAddress IPdest = System.Net.IPAddress.Parse(TLibrairie.AdresseIPBritelor);
                System.Net.IPEndPoint Self = new IPEndPoint(IPdest, TLibrairie.PortEvenementBritelor);
                // One datagram per processed message; nothing waits for an answer.
                ClientUDP.Send(SendByte, SendByte.Length, Self);
            }
            // When forwarding is off, TypeTraitementEnCours was not refreshed above, so this trace
            // shows the value the field already held.
            if (TLibrairie.TraceEvenement)
                FFichePrincipale.Log(Routine.JustifieD("EVENEMENT RECU", 20) + ":" + Environment.NewLine +
                    Routine.JustifieD("TRAITEMENT EN COURS", 20) + ":" + StrTraitementEnCours(FFichePrincipale.Glory.ResultatEvenement.TypeTraitementEnCours) + Environment.NewLine +
                    Routine.JustifieD("EVENEMENT", 20) + ":" + StrEvenement(FFichePrincipale.Glory.ResultatEvenement.CodeEvenement) + Environment.NewLine +
                    Routine.JustifieD("MESSAGE APPAREIL", 20) + ":" + FFichePrincipale.Glory.ResultatEvenement.AppareilMessage + Environment.NewLine +
                    Routine.JustifieD("MESSAGE RBW", 20) + ":" + FFichePrincipale.Glory.ResultatEvenement.RBWMessage + Environment.NewLine +
                    Routine.JustifieD("MESSAGE RCW", 20) + ":" + FFichePrincipale.Glory.ResultatEvenement.RCWMessage + Environment.NewLine +
                    Routine.JustifieD("ERREUR CODE", 20) + ":" + FFichePrincipale.Glory.ResultatEvenement.ErreurCode + Environment.NewLine +
                    Routine.JustifieD("URL", 20) + ":" + FFichePrincipale.Glory.ResultatEvenement.Url + Environment.NewLine);
            // Trame is still empty here when forwarding is off, so this trace then prints only its
            // label.
            if (TLibrairie.TraceTrameBritelor)
                FFichePrincipale.Log("TRAME EVENEMENT : " + Trame + Environment.NewLine);
        }

        //----------------------------------------
        public static string StrTraitementEnCours(int Traitement)
        //----------------------------------------
        {
            // Maps TLibrairie treatment constants to the labels used in the trace. Case labels
            // must be distinct constants, so two treatments cannot share a value without a compile
            // error. Any other value, including a treatment added to TLibrairie but not here,
            // gives TRAITEMENT INCONNU.
            switch (Traitement)
            {
                case TLibrairie.__TRAITEMENT_NONE:
                    return "AUCUN TRAITEMENT";
                case TLibrairie.__TRAITEMENT_TEST_CONNEXION:
                    return "TEST DE CONNEXION";
                case TLibrairie.__TRAITEMENT_GETSTATUS:
                    return "GETSTATUS";
                case TLibrairie.__TRAITEMENT_ETATINTERFACE:
                    return "ETAT INTERFACE";
                case TLibrairie.__TRAITEMENT_INVENTAIRE:
                    return "INVENTAIRE";
                case TLibrairie.__TRAITEMENT_ENCAISSEMENT:
                    return "ENCAISSEMENT";
                case TLibrairie.__TRAITEMENT_ANNULE_ENCAISSEMENT:
                    return "ANNULE ENCAISSEMENT";
                case TLibrairie.__TRAITEMENT_COLLECT:
                    return "COLLECT";
                case TLibrairie.__TRAITEMENT_COMMENCER_REMPLISSAGE_ENTRANCE:
                    return "COMMENCER REMPLISSAGE ENTRANCE";
                case TLibrairie.__TRAITEMENT_ARRETER_REMPLISSAGE_ENTRANCE:
                    return "ARRETER REMPLISSAGE ENTRANCE";
                case TLibrairie.__TRAITEMENT_ANNULER_REMPLISSAGE_ENTRANCE:
                    return "ANNULER REMPLISSAGE ENTRANCE";
                case TLibrairie.__TRAITEMENT_RESET:
                    return "RESET";
                case TLibrairie.__TRAITEMENT_DEMARRER_EVENEMENT:
                    return "DEMARRER EVENEMENT";
                case TLibrairie.__TRAITEMENT_ARRETER_EVENEMENT:
                    return "ARRETER EVENEMENT";
                case TLibrairie.__TRAITEMENT_COMMENCER_CASHIN:
                    return "COMMENCER CASHIN";
                case TLibrairie.__TRAITEMENT_ARRETER_CASHIN:
                    return "ARRETER CASHIN";
                case TLibrairie.__TRAITEMENT_ANNULER_CASHIN:
                    return "ANNULER CASHIN";
                case TLibrairie.__TRAITEMENT_CASHOUT:
                    return "CASHOUT";
                case TLibrairie.__TRAITEMENT_COMMENCER_REMPLISSAGE_CASSETTE:
                    return "COMMENCER REMPLISSAGE CASSETTE";
                case TLibrairie.__TRAITEMENT_ARRETER_REMPLISSAGE_CASSETTE:
                    return "ARRETER REMPLISSAGE CASSETTE";
                default:
                    return "TRAITEMENT INCONNU";
            }
        }
        //--------------------------------------------
        public string StrEvenement(int Evenement)
        //--------------------------------------------
        {
            // Labels the four event kinds of this class for the trace; any other CodeEvenement
            // value gives EVENEMENT INCONNU.
            switch (Evenement)
            {
                case __EVENEMENT_STATUS_CHANGE:
                    return "STATUS CHANGE";
                case __EVENEMENT_GLY_CASHIER:
                    return "GLY CASHIER";
                case __EVENEMENT_INVENTAIRE_REPONSE:
                    return "INVENTAIRE REPONSE";
                case __EVENEMENT_STATUS_REPONSE:
                    return "STATUS REPONSE";
                default:
                    return "EVENEMENT INCONNU";
            }

        }

        //-----------------------------------------------------------
        public string GetDeviceStatusIDString(string strID)
        //-----------------------------------------------------------
        {
            string strDeviceID;
            // The text is parsed by Routine.Entier32 and matched against TLibrairie status
            // constants. The default keeps the original text after Unknown:, so an unlisted status
            // stays visible in logs and on the form.
            switch (Routine.Entier32(strID))
            {
                case TLibrairie.__STATUS_INTERNAL_ERROR:
                    strDeviceID = "STATUS_INTERNAL_ERROR";
                    break;
                case TLibrairie.__STATUS_IDLE:
                    strDeviceID = "STATUS_IDLE";
                    break;
                case TLibrairie.__STATUS_COUNTING:
                    strDeviceID = "STATUS_COUNTING";
                    break;
                case TLibrairie.__STATUS_USING_OWN:
                    strDeviceID = "STATUS_USING_OWN";
                    break;
                case TLibrairie.__STATUS_BUSY:
                    strDeviceID = "STATUS_BUSY";
                    break;
                case TLibrairie.__STATUS_ERROR:
                    strDeviceID = "STATUS_ERROR";
                    break;
                case TLibrairie.__STATUS_ERROR_COMMUNICATION:
                    strDeviceID = "STATUS_ERROR_COMMUNICATION";
                    break;
                case TLibrairie.__STATUS_DLL_INITIALIZE_BUSY:
                    strDeviceID = "STATUS_DLL_INITIALIZE_BUSY";
                    break;
                default:
                    strDeviceID = "Unknown:" + strID;
                    break;
            }
            return strDeviceID;
        }

        //------------------------------------------------------
        public string GetDeviceReponseStatus(string strID)
        //------------------------------------------------------
        {
            string strDeviceID;
            // Labels the st attribute of a StatusResponse DevStatus with TGlory state names. The
            // idle case returns STATUS_IDLE without the __STATE_ prefix the other cases keep, and
            // the default uses the prefix Inconnue: rather than Unknown:.
            switch (Routine.Entier32(strID))
            {
                case TGlory.__STATE_IDLE:
                    strDeviceID = "STATUS_IDLE";
                    break;
                case TGlory.__STATE_IDLE_OCCUPY:
                    strDeviceID = "__STATE_IDLE_OCCUPY";
                    break;
                case TGlory.__STATE_DEPOSIT_BUSY:
                    strDeviceID = "__STATE_DEPOSIT_BUSY";
                    break;
                case TGlory.__STATE_DEPOSIT_COUNTING:
                    strDeviceID = "__STATE_DEPOSIT_COUNTING";
                    break;
                case TGlory.__STATE_WAIT_STORE:
                    strDeviceID = "__STATE_WAIT_STORE";
                    break;
                case TGlory.__STATE_STORE_BUSY:
                    strDeviceID = "__STATE_STORE_BUSY";
                    break;
                case TGlory.__STATE_DISPENSE_BUSY:
                    strDeviceID = "__STATE_DISPENSE_BUSY";
                    break;
                case TGlory.__STATE_RESET:
                    strDeviceID = "__STATE_RESET";
                    break;
                case TGlory.__STATE_COLLECT_BUSY:
                    strDeviceID = "__STATE_COLLECT_BUSY";
                    break;
                case TGlory.__STATE_CLEAR_CASH_UNITS:
                    strDeviceID = "__STATE_CLEAR_CASH_UNITS";
                    break;
                case TGlory.__STATE_BUSY:
                    strDeviceID = "__STATE_BUSY";
                    break;
                case TGlory.__STATE_ERROR:
                    strDeviceID = "__STATE_ERROR";
                    break;
                case TGlory.__STATE_COM_ERROR:
                    strDeviceID = "__STATE_COM_ERROR";
                    break;
                case TGlory.__STATE_WAIT_FOR_RESET:
                    strDeviceID = "__STATE_WAIT_FOR_RESET";
                    break;
                case TGlory.__STATE_LOCKED_BY_OTHER_SESSION:
                    strDeviceID = "__STATE_LOCKED_BY_OTHER_SESSION";
                    break;
                default:
                    strDeviceID = "Inconnue:" + strID;
                    break;
            }
            return strDeviceID;
        }
        //---------------------------------------------------------
        public string GetDevicePositionIDString(string strID)
        //---------------------------------------------------------
        {
            string strDeviceID;
            // Position lookup for GlyCashier events that name a place in the device. Each listed
            // constant maps to its own name without the __PID_ prefix, and anything unlisted gives
            // Unknown: plus the raw text.
            switch (Routine.Entier32(strID))
            {
                case TLibrairie.__PID_ENTRANCE:
                    strDeviceID = "ENTRANCE";
                    break;
                case TLibrairie.__PID_EXIT:
                    strDeviceID = "EXIT";
                    break;
                case TLibrairie.__PID_CPS1_COUNTER:
                    strDeviceID = "CPS1_COUNTER";
                    break;
                case TLibrairie.__PID_CPS2_COUNTER:
                    strDeviceID = "CPS2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS3_COUNTER:
                    strDeviceID = "CPS3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS4_COUNTER:
                    strDeviceID = "CPS4_COUNTER";
                    break;
                case TLibrairie.__PID_CPS5_COUNTER:
                    strDeviceID = "CPS5_COUNTER";
                    break;
                case TLibrairie.__PID_CPS6_COUNTER:
                    strDeviceID = "CPS6_COUNTER";
                    break;
                case TLibrairie.__PID_CPS7_COUNTER:
                    strDeviceID = "CPS7_COUNTER";
                    break;
                case TLibrairie.__PID_CPS8_COUNTER:
                    strDeviceID = "CPS8_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_C1_COUNTER:
                    strDeviceID = "CONTAINER_C1_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_C2_COUNTER:
                    strDeviceID = "CONTAINER_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_C3_COUNTER:
                    strDeviceID = "CONTAINER_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_C4A_COUNTER:
                    strDeviceID = "CONTAINER_C4A_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_C4B_COUNTER:
                    strDeviceID = "CONTAINER_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS1_C3_COUNTER:
                    strDeviceID = "CPS1_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS2_C3_COUNTER:
                    strDeviceID = "CPS2_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS3_C3_COUNTER:
                    strDeviceID = "CPS3_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CAPTUREBIN_COUNTER:
                    strDeviceID = "CAPTUREBIN_COUNTER";
                    break;
                case TLibrairie.__PID_CONTAINER_FIT_COUNTER:
                    strDeviceID = "CONTAINER_FIT_COUNTER";
                    break;
                case TLibrairie.__PID_COLLECTION_BOX:
                    strDeviceID = "COLLECTION_BOX";
                    break;
                case TLibrairie.__PID_CPS4_C3_COUNTER:
                    strDeviceID = "CPS4_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS5_C3_COUNTER:
                    strDeviceID = "CPS5_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS6_C3_COUNTER:
                    strDeviceID = "CPS6_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS7_C3_COUNTER:
                    strDeviceID = "CPS7_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS8_C3_COUNTER:
                    strDeviceID = "CPS8_C3_COUNTER";
                    break;
                case TLibrairie.__PID_ESCROW:
                    strDeviceID = "ESCROW";
                    break;
                case TLibrairie.__PID_CPS9_COUNTER:
                    strDeviceID = "CPS9_COUNTER";
                    break;
                case TLibrairie.__PID_CPS10_COUNTER:
                    strDeviceID = "CPS10_COUNTER";
                    break;
                case TLibrairie.__PID_CPS9_C3_COUNTER:
                    strDeviceID = "CPS9_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS10_C3_COUNTER:
                    strDeviceID = "CPS10_C3_COUNTER";
                    break;
                case TLibrairie.__PID_CPS1_C4B_COUNTER:
                    strDeviceID = "CPS1_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS2_C4B_COUNTER:
                    strDeviceID = "CPS2_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS3_C4B_COUNTER:
                    strDeviceID = "CPS3_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS4_C4B_COUNTER:
                    strDeviceID = "CPS4_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS5_C4B_COUNTER:
                    strDeviceID = "CPS5_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS6_C4B_COUNTER:
                    strDeviceID = "CPS6_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS7_C4B_COUNTER:
                    strDeviceID = "CPS7_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS8_C4B_COUNTER:
                    strDeviceID = "CPS8_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS9_C4B_COUNTER:
                    strDeviceID = "CPS9_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_CPS10_C4B_COUNTER:
                    strDeviceID = "CPS10_C4B_COUNTER";
                    break;
                case TLibrairie.__PID_RCW100_JAM_DOOR:
                    strDeviceID = "RCW100_JAM_DOOR";
                    break;
                case TLibrairie.__PID_RCW100_TRANSPORT_UNIT:
                    strDeviceID = "RCW100_TRANSPORT_UNIT";
                    break;
                case TLibrairie.__PID_RCW100_ENTRANCE_UNIT:
                    strDeviceID = "RCW100_ENTRANCE_UNIT";
                    break;
                case TLibrairie.__PID_RBW100_MAINTE_DOOR:
                    strDeviceID = "RBW100_MAINTE_DOOR";
                    break;
                case TLibrairie.__PID_RBW100_UPPER_DOOR:
                    strDeviceID = "RBW100_UPPER_DOOR";
                    break;
                case TLibrairie.__PID_RBW100_IF_CASETTE:
                    strDeviceID = "RBW100_IF_CASETTE";
                    break;
                case TLibrairie.__PID_RBW100_STACK_CASETTE:
                    strDeviceID = "RBW100_STACK_CASETTE";
                    break;
                case TLibrairie.__PID_CPS1_C2_COUNTER:
                    strDeviceID = "CPS1_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS2_C2_COUNTER:
                    strDeviceID = "CPS2_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS3_C2_COUNTER:
                    strDeviceID = "CPS3_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS4_C2_COUNTER:
                    strDeviceID = "CPS4_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS5_C2_COUNTER:
                    strDeviceID = "CPS5_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS6_C2_COUNTER:
                    strDeviceID = "CPS6_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS7_C2_COUNTER:
                    strDeviceID = "CPS7_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS8_C2_COUNTER:
                    strDeviceID = "CPS8_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS9_C2_COUNTER:
                    strDeviceID = "CPS9_C2_COUNTER";
                    break;
                case TLibrairie.__PID_CPS10_C2_COUNTER:
                    strDeviceID = "CPS10_C2_COUNTER";
                    break;
                case TLibrairie.__PID_UPPER_UNIT:
                    strDeviceID = "UPPER_UNIT";
                    break;
                case TLibrairie.__PID_LOWER_UNIT:
                    strDeviceID = "LOWER_UNIT";
                    break;
                case TLibrairie.__PID_COFB:
                    strDeviceID = "COFB";
                    break;
                default:
                    strDeviceID = "Unknown:" + strID;
                    break;
            }
            return strDeviceID;
        }
        //---------------------------------------------------------
        public string GetDoorIDString(string strID)
        //---------------------------------------------------------
        {
            string strDeviceID;
            // Door numbers 1 and 2 are matched as literals, and __PID_COFB is accepted as a third
            // door; because switch labels must differ, that constant cannot be 1 or 2. Any other
            // number gives Unknown: plus the raw text.
            switch (Routine.Entier32(strID))
            {
                case 1:
                    strDeviceID = "COLLECTION DOOR";
                    break;
                case 2:
                    strDeviceID = "MAINTENANCE DOOR";
                    break;
                case TLibrairie.__PID_COFB:
                    strDeviceID = "COFB";
                    break;
                default:
                    strDeviceID = "Unknown:" + strID;
                    break;
            }
            return strDeviceID;
        }
        // analyse d'un evenement inventaire
        //--------------------------------------
        public void SetEventInventory(XmlNode node)
        //--------------------------------------
        {
            // Builds an inventory object that mirrors the XML nesting: Cash elements with their
            // Denomination children, and CashUnits elements holding CashUnit elements that hold
            // Denomination children. Only Cash and CashUnits are passed on to AlimenteTiroir; Id,
            // SeqNo and User are stored in IR only.
            TORRIZO.BrueBox.InventoryResponseType IR = new TORRIZO.BrueBox.InventoryResponseType();
            IR.Id = Routine.NodeText(node.SelectSingleNode("./Id"));
            IR.SeqNo = Routine.NodeText(node.SelectSingleNode("./SeqNo"));
            IR.User = Routine.NodeText(node.SelectSingleNode("./User"));
            XmlNodeList Cashs = node.SelectNodes("./Cash");
            int CashsIndex = 0;
            // Each array is sized from its node count before filling, so the index cannot run past
            // the end. An element with no matching children gets an empty array, not null.
            BrueBox.CashType[] CashTypeTab = new BrueBox.CashType[Cashs.Count];
            foreach (XmlNode xnCash in Cashs)
            {
                BrueBox.CashType CashType = new BrueBox.CashType();
                // Attributes and child texts are kept as strings here; no numeric parsing happens
                // at this level.
                CashType.type = Routine.NodeAttributes(xnCash, "type");
                XmlNodeList Denominations = xnCash.SelectNodes("./Denomination");
                int DenominationIndex = 0;
                BrueBox.DenominationType[] DenominationTypeTab = new BrueBox.DenominationType[Denominations.Count];
                foreach (XmlNode xnDenomination in Denominations)
                {
                    BrueBox.DenominationType DenominationType = new BrueBox.DenominationType();
                    DenominationType.cc = Routine.NodeAttributes(xnDenomination, "cc");
                    DenominationType.fv = Routine.NodeAttributes(xnDenomination, "fv");
                    DenominationType.rev = Routine.NodeAttributes(xnDenomination, "rev");
                    DenominationType.devid = Routine.NodeAttributes(xnDenomination, "devid");
                    DenominationType.Piece = Routine.NodeText(xnDenomination.SelectSingleNode("./Piece"));
                    DenominationType.Status = Routine.NodeText(xnDenomination.SelectSingleNode("./Status"));
                    DenominationTypeTab[DenominationIndex] = DenominationType;
                    DenominationIndex++;
                }
                CashType.Denomination = DenominationTypeTab;
                CashTypeTab[CashsIndex] = CashType;
                CashsIndex++;
            }
            IR.Cash = CashTypeTab;
            // CashUnits are handled like Cash but one level deeper, and each CashUnits element
            // records its devid.
            XmlNodeList CashUnits = node.SelectNodes("./CashUnits");
            int CashUnitsIndex = 0;
            BrueBox.CashUnitsType[] CashUnitsTypeTab = new BrueBox.CashUnitsType[CashUnits.Count];
            foreach (XmlNode xnCashUnits in CashUnits)
            {
                BrueBox.CashUnitsType CashUnitsType = new BrueBox.CashUnitsType();
                CashUnitsType.devid = Routine.NodeAttributes(xnCashUnits, "devid");
                XmlNodeList CashUnit = xnCashUnits.SelectNodes("./CashUnit");
                int CashUnitIndex = 0;
                BrueBox.CashUnitType[] CashUnitTypeTab = new BrueBox.CashUnitType[CashUnit.Count];

                foreach (XmlNode xnCashUnit in CashUnit)
                {
                    BrueBox.CashUnitType CashUnitType = new BrueBox.CashUnitType();
                    // Per cash unit, the unitno, st, nf, ne and max attributes are copied as text.
                    CashUnitType.unitno = Routine.NodeAttributes(xnCashUnit, "unitno");
                    CashUnitType.st = Routine.NodeAttributes(xnCashUnit, "st");
                    CashUnitType.nf = Routine.NodeAttributes(xnCashUnit, "nf");
                    CashUnitType.ne = Routine.NodeAttributes(xnCashUnit, "ne");
                    CashUnitType.max = Routine.NodeAttributes(xnCashUnit, "max");

                    // Denomination elements inside a CashUnit are parsed with the same fields as
                    // the top-level ones.
                    XmlNodeList CashUnitDenominations = xnCashUnit.SelectNodes("./Denomination");
                    int CashUnitDenominationsIndex = 0;
                    BrueBox.DenominationType[] CashUnitDenominationsTypeTab = new BrueBox.DenominationType[CashUnitDenominations.Count];

                    foreach (XmlNode xnCashUnitDenominations in CashUnitDenominations)
                    {
                        BrueBox.DenominationType CashUnitDenominationsType = new BrueBox.DenominationType();
                        CashUnitDenominationsType.cc = Routine.NodeAttributes(xnCashUnitDenominations, "cc");
                        CashUnitDenominationsType.fv = Routine.NodeAttributes(xnCashUnitDenominations, "fv");
                        CashUnitDenominationsType.rev = Routine.NodeAttributes(xnCashUnitDenominations, "rev");
                        CashUnitDenominationsType.devid = Routine.NodeAttributes(xnCashUnitDenominations, "devid");
                        CashUnitDenominationsType.Piece = Routine.NodeText(xnCashUnitDenominations.SelectSingleNode("./Piece"));
                        CashUnitDenominationsType.Status = Routine.NodeText(xnCashUnitDenominations.SelectSingleNode("./Status"));
                        CashUnitDenominationsTypeTab[CashUnitDenominationsIndex] = CashUnitDenominationsType;
                        CashUnitDenominationsIndex++;
                    }
                    CashUnitType.Denomination = CashUnitDenominationsTypeTab;
                    CashUnitTypeTab[CashUnitIndex] = CashUnitType;
                    CashUnitIndex++;
                } // CashUnit
                CashUnitsType.CashUnit = CashUnitTypeTab;
                CashUnitsTypeTab[CashUnitsIndex] = CashUnitsType;
                CashUnitsIndex++;
            }// CashUnits
            IR.CashUnits = CashUnitsTypeTab;
            // Converts the collected inventory into the result's drawer data, using the inventory
            // bin and cassette numbers from TLibrairie, and updates ResultatEvenement.Info by
            // reference. Envoyer later formats that drawer data as the frame's last field.
            FFichePrincipale.Glory.AlimenteTiroir(IR.Cash, IR.CashUnits, FFichePrincipale.Glory.ResultatEvenement.Tiroir, TLibrairie.__NO_BAC_INVENTAIRE, TLibrairie.__NO_CASSETTE_INVENTAIRE, ref FFichePrincipale.Glory.ResultatEvenement.Info);
        }
        //--------------------------------------------
        public void SetEventDepositCountMonitor(XmlNode Node)
        //-------------------------------------------
        {
            // Reads only Denomination elements directly under the event node, in the same string
            // form as the inventory. The caller skips this method when the event has no child at
            // all, while an event whose children are not Denomination elements yields an empty
            // array.
            XmlNodeList Denominations = Node.SelectNodes("./Denomination");
            int DenominationIndex = 0;
            BrueBox.DenominationType[] DenominationTypeTab = new BrueBox.DenominationType[Denominations.Count];
            foreach (XmlNode xnDenomination in Denominations)
            {
                BrueBox.DenominationType DenominationType = new BrueBox.DenominationType();
                DenominationType.cc = Routine.NodeAttributes(xnDenomination, "cc");
                DenominationType.fv = Routine.NodeAttributes(xnDenomination, "fv");
                DenominationType.rev = Routine.NodeAttributes(xnDenomination, "rev");
                DenominationType.devid = Routine.NodeAttributes(xnDenomination, "devid");
                DenominationType.Piece = Routine.NodeText(xnDenomination.SelectSingleNode("./Piece"));
                DenominationType.Status = Routine.NodeText(xnDenomination.SelectSingleNode("./Status"));
                DenominationTypeTab[DenominationIndex] = DenominationType;
                DenominationIndex++;
            }
            // Only the first drawer of ResultatEvenement.Tiroir is passed, so count events never
            // touch the other drawers.
            FFichePrincipale.Glory.AlimenteUnTiroir(DenominationTypeTab, FFichePrincipale.Glory.ResultatEvenement.Tiroir[0]);
        }

        #endregion
    }
}
