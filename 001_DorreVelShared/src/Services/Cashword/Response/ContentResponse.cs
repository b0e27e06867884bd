/*
 * Holds the id and content fields read from the content fetch JSON; CashwordService reads only
 * Content.
 */
using Newtonsoft.Json;

namespace DorreVel.Shared.Services.Cashword.Response
{
    public class ContentResponse
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }
    }
}
