namespace mDNS
{
    /// <summary>
    /// Base of every DNS response, built on the server side or parsed on the client side
    /// </summary>
    public interface IResponse
    {
    }
}
