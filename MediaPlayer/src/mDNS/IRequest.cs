namespace mDNS
{
    /// <summary>
    /// Base of every DNS request, built on the client side or parsed on the server side
    /// </summary>
    public interface IRequest
    {
    }
}
