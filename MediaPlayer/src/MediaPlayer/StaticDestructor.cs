namespace MediaPlayer
{
    public partial class myMediaElement
    {
        /// <summary>
        /// Held by the static field Finalise for the whole life of the type: its finaliser, run
        /// when the process ends, stops the media server that the first player started.
        /// </summary>
        private sealed class StaticDestructor
        {
            ~StaticDestructor()
            {
                if (s_WebServer != null)
                    s_WebServer.Stop();
            }
        }
    }
}
