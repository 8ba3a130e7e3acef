namespace mDNS
{
    /// <summary>
    /// Same name and signature as the MediaPlayer delegate but a separate type, so the two cannot
    /// be assigned to each other.
    /// </summary>
    public delegate void ObjectEvent<T>(T item);
}
