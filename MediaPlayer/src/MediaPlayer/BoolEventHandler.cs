namespace MediaPlayer
{
    /// <summary>
    /// An event handler that answers: true when it took the event in charge.
    /// </summary>
    public delegate bool BoolEventHandler<T>(object sender, T e);
}
