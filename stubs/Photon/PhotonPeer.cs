// Stand-in for the Photon client library's ExitGames.Client.Photon.PhotonPeer. The battle's
// traffic goes over the game's TCP layer, so this peer connects nowhere: it records each custom
// operation it is asked to send (in sent, in order), where tests read it.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Tcp = 1
    }

    public class PhotonPeer
    {
        internal sealed class Operation
        {
            internal byte code;
            internal Dictionary<byte, object> parameters;
            internal bool reliable;
        }

        internal readonly List<Operation> sent = new List<Operation>();

        public PhotonPeer(ConnectionProtocol protocolType) { }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            var parameters = customOpParameters == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(customOpParameters);
            lock (sent) sent.Add(new Operation { code = customOpCode, parameters = parameters, reliable = sendReliable });
            return true;
        }
    }
}
