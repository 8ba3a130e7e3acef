namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// A date wrapper whose "$t" is deserialized by Json.NET directly into a DateTime.
    /// </summary>
    public class DateValue
    {
        
        public DateValue()
        {
            return;
        }

        [JsonProperty("$t")]
        public virtual DateTime Value { get; set; }
    }
}
