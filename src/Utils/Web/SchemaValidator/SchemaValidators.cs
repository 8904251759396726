/*
 * A static entry point that reads the SchemaValidator section from web configuration on each
 * property access and exposes its enabled flag and its instantiated providers.
 */
using System.Web.Configuration;

namespace Utils.Web.SchemaValidator
{
    public static class SchemaValidators
    {
        static private SchemaValidatorSection settings
        {
            get { return WebConfigurationManager.GetSection("SchemaValidator") as SchemaValidatorSection; }
        }

        public static SchemaValidatorProvider DefaultProvider
        {
            // Looks up the configured default name among the instantiated providers; an unknown
            // name gives null.
            get { return settings.ProvidersInternal[settings.DefaultProvider]; }
        }

        public static SchemaValidatorProviderCollection Providers
        {
            get { return settings.ProvidersInternal; }
        }

        public static bool Enabled
        {
            get { return settings.Enabled; }
        }
    }
}
