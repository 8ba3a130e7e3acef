namespace TubeCastCore
{
    using Newtonsoft.Json;
    using TubeCastCore;
    
    
    /// <summary>
    /// A category's scheme and term, read as plain strings.
    /// </summary>
    public class Category
    {
        
        public Category()
        {
            return;
        }

        [JsonProperty("scheme")]
        public virtual string Scheme { get; set; }

        [JsonProperty("term")]
        public virtual string Term { get; set; }
    }
}
