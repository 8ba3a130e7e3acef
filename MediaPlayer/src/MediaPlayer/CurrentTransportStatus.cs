namespace MediaPlayer
{
    /// <summary>
    /// Permet de savoir si le périphérique a rencontré une erreur ou pas sur la transition
    /// </summary>
  public  enum CurrentTransportStatus
    {
        /// <summary>
        /// ok l'ordre d'execution (play, pause...) à bien été lance
        /// </summary>
        OK=0,
        /// <summary>
        /// l'ordre d'execution (play, pause...) n'a pas pu être executer par le périphérique
        /// </summary>
        ERROR_OCCURRED =1
    }
}
