namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// An integer wrapper read from "$t". It is 0 when the key is absent.
    /// </summary>
    public class IntegerValue
    {
        
        public IntegerValue()
        {
            return;
        }

        [JsonProperty("$t")]
        public virtual int Value { get; set; }

        [JsonProperty("type")]
        public virtual string Type { get; set; }
    }
}
