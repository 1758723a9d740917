/*
 * Pairs a network stream with a message string, starting as a null stream and empty text.
 */
using System;
using System.Net.Sockets;


namespace TORRIZO
{
    public class TParametreDelegate
    {
        public NetworkStream ClientStream;
        public String Message;

         public TParametreDelegate()
	     {
             ClientStream = null;
             Message ="";
	     }
    }
}
