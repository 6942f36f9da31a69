using ExitGames.Client.Photon;

/// <summary>
/// The Photon connection the battle's notices go out on (PS.nflPeer). The battle itself talks to
/// the server over the TCP layer (NetManager); this peer is only handed the custom operations of
/// Wars_SceneManage's Photon senders.
/// </summary>
public class PhotonGlobal
{
    public static readonly PhotonGlobal PS = new PhotonGlobal();

    public PhotonPeer nflPeer = new PhotonPeer(ConnectionProtocol.Tcp);
}
