/*
 * Holds a user profile read from JSON, mapping the userId, displayName, pictureUrl and
 * statusMessage keys onto shorter property names.
 */
using Newtonsoft.Json;

namespace PelbeNia.Views
{
    [JsonObject]
    public class LineUser
    {
        [JsonProperty("userId")]
        public string Id { get; set; }

        [JsonProperty("displayName")]
        public string Name { get; set; }

        [JsonProperty("pictureUrl")]
        public string ProfileImage { get; set; }

        [JsonProperty("statusMessage")]
        public string StatusMessage { get; set; }
    }
}
