namespace MediaPlayer
{
    /// <summary>
    /// Indique si le périphérique est en train de jouer, ou en pause...etc
    /// </summary>
   public enum CurrentTransportState 
    {
        

        /// <summary>
        /// ok le périphérique est en pause
        /// </summary>
        PAUSED_PLAYBACK=1,

        

        /// <summary>
        /// ok le périphérique a mis en pause l'enregistrement de l'audio ou de la vidéo
        /// </summary>
       PAUSED_RECORDING = 2,

        /// <summary>
        /// ok le périphérique est en train de jouer l'audio ou la vidéo
        /// </summary>
        PLAYING = 3,
       

        /// <summary>
        /// Sits between PLAYING and TRANSITIONING; the numbers are explicit, so reordering members
        /// does not change stored or compared values.
        /// </summary>
        RECORDING = 4,
       


        /// <summary>
        /// ok le périphérique observe une transition
        /// </summary>
        TRANSITIONING = 5,

        /// <summary>
        /// ok le périphérique n'a pas de média installé
        /// </summary>
        NO_MEDIA_PRESENT = 6,

       

        /// <summary>
        /// Ok le périphérique est au stop
        /// </summary>
       STOPPED = 0

    }
}
