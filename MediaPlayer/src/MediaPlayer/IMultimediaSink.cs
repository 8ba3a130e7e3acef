using System;

namespace MediaPlayer
{
    /// <summary>
    /// Contract for a remote renderer: each command returns true once the order has been sent, and
    /// the device's reply arrives later through the callback.
    /// </summary>
    public interface IMultimediaSink
    {
        /// <summary>
        /// The device this sink drives; commands are addressed to it, so set it before calling any
        /// action.
        /// </summary>
        UPNPDevice Device {get;set;}


        #region Lecture d'un media

        /// Send to a TV  a specific image /video /audio / text
        /// <param name="sUrlOrId">Url (image or video or audio) or idRessource (for example an Id of radio)_optional</param>
        /// <param name="pTitleOptional">for the future_optional</param>
        /// <param name="pArtistOptional">for the future_optional</param>
        /// <param name="pSeek">temps exprime en minutes:seconde optionnel. si '\0',la lecture commencera à la position '00:00:00'</param>
        /// <param name="IsAudio">true: lecture d'un contenu audio false lecture d'une video ou d'une image </param>
        /// <param name="sThumbnailURL">optionnel</param>
        /// <param name="sUrlOrIdAudio">fait office d'identifiant pour les lecture audio pour les streams vidéo(correspond au paramètre 'pUrlOrId') '\0' si vide</param>
        /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
        /// <returns>ok l'ordre d'execution a été envoyé </returns>

        bool SendToTV(string sUrlOrId, string pTitleOptional, string pArtistOptional, TimeSpan pSeek, bool IsAudio, string sThumbnailURL,string sUrlOrIdAudio, MyAction a);
        #endregion

        #region Information sur le matériel UPNP branché
        /// <summary>
        /// Asks the device for its transport state and status; the result comes back through the
        /// callback, not the return value.
        /// </summary>
        bool GetTransportInfo( MyActionTransportState a);

        /// <summary>
        /// The caller passes the transport state it already knows; the position and duration are
        /// delivered through the callback.
        /// </summary>
        bool GetPositionInfo(CurrentTransportState pCurrentTransportState, MyActionPosition a);


        #endregion

        #region les actions
        /// <summary>
        /// Moves playback to the given offset from the start of the media; the callback's flag
        /// reports whether the device accepted it.
        /// </summary>
        bool Seek(TimeSpan pTimeSpan, MyAction a);

        /// <summary>
        /// These three getters return cached values from earlier replies, with no round trip to the
        /// device, so they can lag behind the device.
        /// </summary>
        TimeSpan GetLastKnownSeek();
        TimeSpan GetLastKnownDuration();
        CurrentTransportState GetLastKnownTransportState();
      
        /// <summary>
        /// Permet de lancer la lecture
        /// </summary>
        /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
        /// <returns>ok l'ordre d'execution a été envoyé</returns>
        bool Play(MyAction a);
           /// <summary>
           /// Permet d'arreter la lecture
           /// </summary>
           /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
           /// <returns>ok l'ordre d'execution a été envoyé</returns>
  
        bool Stop(MyAction a);
           /// <summary>
           /// Met en pause la lecture
           /// </summary>
           /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
           /// <returns>ok l'ordre d'execution a été envoyé</returns>
         
        bool Pause(MyAction a);
        #endregion


        #region notion de volume
          /// <summary>
        /// Permet de changer le volume du media en cours de lecture
        /// </summary>
        /// <param name="volume0To100">Nombre entier allant de 0 (min) à 100 (max)</param>
        /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
        /// <returns>ok l'ordre d'execution a été envoyé</returns>

        bool SetVolume( int volume0To100,MyAction a);

         /// <summary>
           /// Permet de récupérer le volume du media en cours de lecture
           /// </summary>
           /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
           /// <returns>ok l'ordre d'execution a été envoyé</returns>
            
        bool GetVolume(MyActionVolume a);

        #endregion

        #region notion de 

        /// <summary>
        /// Permet de couper le son(mute) du media en cours de lecture
        /// </summary>
        /// <param name="bIsMute">true le son était coupe false le son ne l'etait pas</param>
        /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
        /// <returns>ok l'ordre d'execution a été envoyé</returns>

        bool SetMute(bool bIsMute,MyAction a);


        /// <summary>
        /// Permet de savoir si le son suis coupe ou pas
        /// </summary>
        /// <param name="a">Evenement lance dans son intégralité une fois que l'appareil a executé l'action</param>
        /// <returns>ok l'ordre d'execution a été envoyé</returns>

        bool GetMute(MyActionMute a);

        #endregion
    }
}
