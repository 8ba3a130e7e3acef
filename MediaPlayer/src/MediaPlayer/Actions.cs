using System;

namespace MediaPlayer
{
/// **************ACTIONS appeler depuis l'exterieur**********************************
    
    /// <summary>
    /// Evenement lance lors d'une reponse du peripherique afin de recuperer les informations de son etat actuel (Play, Pause,Stop...)
    /// </summary>

    public delegate void MyActionTransportState(bool vRet, CurrentTransportState ptCurrentTransportState, CurrentTransportStatus pCurrentTransportStatus);
    
    /// <summary>
    /// Evenement lance lors d'une reponse du peripherique (etat, volume,mute...)
    /// </summary>

    public delegate void MyAction(bool vRet);

    /// <summary>
    /// Evenement lance lors d'une reponse du peripherique afin de recuperer le volume actuel
    /// </summary>

    public delegate void MyActionVolume(bool vRet, int pVolume0To100);

    /// <summary>
    /// Evenement lance lors d'une reponse du peripherique afin de savoir si le son est coupe
    /// </summary>

    public delegate void MyActionMute(bool vRet, bool pIsMute);

    /// <summary>
    /// Raised when the device answers a position request; pPosition is the current playback point
    /// and pDuration the length of the current media.
    /// </summary>
    public delegate void MyActionPosition(bool vRet, TimeSpan pPosition, TimeSpan pDuration);

    /// <summary>
    /// Evenement lance lors d'une reponse du peripherique afin de récuperer AVTransportURI
    /// </summary>
    /// <param name="CurrentURI">correspond à l'URL courante en cours de lecture</param>
    public delegate void MyActionGetMediaInfo(bool vRet, string CurrentURI);

    /// <summary>
    /// Generic single-argument event; a delegate with the same name and shape also exists in the
    /// mDNS namespace, so files importing both namespaces must qualify it.
    /// </summary>
    public delegate void ObjectEvent<T>(T item);
}
