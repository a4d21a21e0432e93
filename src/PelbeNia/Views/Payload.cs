/*
 * Holds nine string properties with no serialization attributes, so Exp and Iat are kept as text
 * rather than as numbers or dates.
 */
namespace PelbeNia.Views
{
    public class Payload
    {
        public string Iss { get; set; }

        public string Sub { get; set; }

        public string Aud { get; set; }

        public string Exp { get; set; }

        public string Iat { get; set; }

        public string Nonce { get; set; }

        public string Name { get; set; }

        public string Picture { get; set; }

        public string Email { get; set; }
    }
}
