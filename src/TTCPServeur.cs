/*
 * Accepts TCP clients on one port on every interface and splits each client's bytes into ASCII
 * messages at a terminator byte. The constructor starts the listener and an accept thread polling
 * every 50 ms. Each accepted client runs on its own thread, which calls the supplied delegate with
 * every message and the client's stream. The StopEcouteur flag, set by Dispose, ends the accept
 * loop and every connection loop. With ConnexionPermanente false, a connection ends after the read
 * that completed its first message.
 */
namespace TORRIZO
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class TTCPServeur : IDisposable
    {
        protected TTCPServeur.TTCPServeurRunDelegate FunctionAExecuter;
        protected TcpListener EcouteurTCP;
        protected bool StopEcouteur;
        protected int CaractereFin;
        protected bool ConnexionPermanente;
        protected string NomObjet;
        private FichePrincipale FFichePrincipale;
        public TTCPServeur(int aPort, TTCPServeurRunDelegate aFunctionAExecuter, int LCaractereFin, bool LConnexionPermanente, string LNomObjet, FichePrincipale LFichePrincipale)
        {
            this.NomObjet = LNomObjet;
            this.FFichePrincipale = LFichePrincipale;
            this.StopEcouteur = false;
            this.CaractereFin = LCaractereFin;
            this.ConnexionPermanente = LConnexionPermanente;
            this.FunctionAExecuter = aFunctionAExecuter;
            this.EcouteurTCP = new TcpListener(IPAddress.Any, aPort);
            this.EcouteurTCP.Start();
            Thread thread = new Thread(new ThreadStart(this.EcouteurTCPExecute));
            thread.Start();
        }

        public void Dispose()
        {
            // The flag is set first and the 500 ms pause outlasts the accept loop's 50 ms sleep,
            // so that loop normally exits before the listener is stopped and cleared.
            this.StopEcouteur = true;
            Thread.Sleep(500);
            this.EcouteurTCP.Stop();
            Thread.Sleep(500);
            this.EcouteurTCP = null;
        }

        protected void EcouteurTCPExecute()
        {
            while (!this.StopEcouteur)
            {
                Thread.Sleep(50);
                // Checking Pending avoids blocking in AcceptTcpClient, so the loop keeps returning
                // to test the stop flag.
                if ((this.EcouteurTCP != null) && this.EcouteurTCP.Pending())
                {
                    TcpClient nouveauClient = this.EcouteurTCP.AcceptTcpClient();
                    nouveauClient.ReceiveBufferSize = 32768;
                    Thread thread = new Thread(new ParameterizedThreadStart(this.ConnexionThreadExecute));
                    thread.Start(nouveauClient);
                    GC.Collect();
                }
            }
        }

        protected void ConnexionThreadExecute(object Client)
        {
            int index;
            TcpClient client = (TcpClient) Client;
            NetworkStream flux = client.GetStream();
            int tailleRecue = 0;
            string aMessage = "";
            bool arreter = false;
            do
            {
                byte[] buffer = new byte[client.ReceiveBufferSize];
                Thread.Sleep(50);
                // A read poll also reports true once the peer has closed, so the following Read
                // returns 0 and ends the loop below.
                if (flux.DataAvailable || client.Client.Poll(0, SelectMode.SelectRead))
                {
                    try
                    {
                        tailleRecue = flux.Read(buffer, 0, client.ReceiveBufferSize);
                    }
                    catch (Exception exception)
                    {
                        if (!this.ConnexionPermanente)
                        {
                            arreter = true;
                        }
                        this.FFichePrincipale.Log(new string[] { this.NomObjet + ":EXCEPTION SUR FONCTION [TTCPServeur.ConnexionThreadExecute] -> " + exception.Message + Environment.NewLine });
                        // In a do-while, continue jumps to the loop condition, so a non-permanent
                        // connection ends here while a permanent one tries again.
                        continue;
                    }
                    if (tailleRecue == 0)
                    {
                        this.FFichePrincipale.Log(new string[] { this.NomObjet + ": ARRET DE LA BOUCLE ResSize=0 [TTCPServeur.ConnexionThreadExecute]" + Environment.NewLine });
                        break;
                    }
                    int debut = 0;
                    // With terminator '\n' and bytes "AB\nCD": at index 2 "AB" is dispatched and
                    // debut becomes 3; at the last index "CD" is kept in aMessage and prefixed to
                    // the next read. Every terminator in one read dispatches a message, even after
                    // arreter is set.
                    for (index = 0; index < tailleRecue; index++)
                    {
                        if (buffer[index] == this.CaractereFin)
                        {
                            aMessage = aMessage + Encoding.ASCII.GetString(buffer, debut, index - debut);
                            TParametreDelegate parametre = new TParametreDelegate {Message = aMessage, ClientStream = flux};
                            // The delegate runs on this connection thread, so no more bytes are
                            // read until it returns.
                            this.FunctionAExecuter(parametre);
                            if (!this.ConnexionPermanente)
                            {
                                arreter = true;
                            }
                            else
                            {
                                Thread.Sleep(50);
                            }
                            debut = index + 1;
                            aMessage = "";
                        }
                        else if (index == (tailleRecue - 1))
                        {
                            aMessage = aMessage + Encoding.ASCII.GetString(buffer, debut, (index - debut) + 1);
                        }
                    }
                }
            }
            while (!this.StopEcouteur && (client.Connected && !arreter));
            flux.Close();
            client.Close();
            flux.Dispose();
            flux = null;
            client = null;
            this.FFichePrincipale.Log(new string[] { this.NomObjet + ": CLIENT TCP BRITELOR DECONNECTE  " + Environment.NewLine });
        }

        /// <summary>
        /// Handlers receive the message text and the client's NetworkStream, which this class
        /// closes when the connection loop ends.
        /// </summary>
        public delegate void TTCPServeurRunDelegate(TParametreDelegate Client);
    }
}
