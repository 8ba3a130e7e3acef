// Stand-in for the player's media server, which hands the phone's videos to the renderers over
// HTTP: a server for other machines is not rebuilt. It opens no socket, so listen and Stop have
// nothing to do.
namespace HttpHelperLib
{
    public class HttpServer
    {
        /// <summary>
        /// pPort is the port to listen on; 0 lets the system choose one.
        /// </summary>
        public HttpServer(int pPort)
        {
        }

        public void listen()
        {
        }

        public void Stop()
        {
        }
    }
}
