/*
 * Maps the SchemaValidator configuration section, which holds a defaultProvider name, an enabled
 * flag and a providers list. Its ConfigurationProperty objects are built in static fields and
 * registered in a static constructor, and the Properties override hands that collection to the
 * configuration system. ProvidersInternal turns the provider settings into live
 * SchemaValidatorProvider objects the first time it is read and keeps them for this section
 * instance.
 */
using System;
using System.Configuration;
using System.Web.Configuration;

namespace Utils.Web.SchemaValidator
{
    /// <summary>
    /// SchemaValidatorSection deriva de ConfigurationSection e é utilizado para repesentar
    /// a seção SchemaValidator no arquivo de configurações
    /// </summary>
    public class SchemaValidatorSection : ConfigurationSection
    {

        #region Propriedades do tipo ConfigurationProperty
        /// <summary>
        /// Defaults are used when an attribute is absent: provider name
        /// "XmlSchemaValidatorProvider" and enabled true.
        /// </summary>
        static readonly ConfigurationProperty _propDefaultProvider =
            new ConfigurationProperty("defaultProvider", typeof(string), "XmlSchemaValidatorProvider");
        static readonly ConfigurationProperty _propEnabled =
            new ConfigurationProperty("enabled", typeof(bool), true, ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propProviders =
            new ConfigurationProperty("providers", typeof(ProviderSettingsCollection), null, ConfigurationPropertyOptions.None);
        #endregion

        /// <summary>
        /// construtor
        /// </summary>
        static SchemaValidatorSection()
        {
            // Static field initializers run before this body, so the three property objects exist
            // when they are added.
            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_propDefaultProvider);
            _properties.Add(_propEnabled);
            _properties.Add(_propProviders);
        }

        public SchemaValidatorSection() { }

        private static ConfigurationPropertyCollection _properties;
        private SchemaValidatorProviderCollection _schemaValidatorProviders;

        internal void ValidateDefaultProvider()
        {
            // An empty default name skips the check; otherwise the name must match a configured
            // provider entry, not an instantiated provider.
            if (!String.IsNullOrEmpty(DefaultProvider) && (this.Providers[this.DefaultProvider] == null))
            {
                throw new ConfigurationErrorsException("SchemaValidator default provider must exist");
            }
        }

        internal SchemaValidatorProviderCollection ProvidersInternal
        {
            get
            {
                if (_schemaValidatorProviders == null)
                {
                    // A double-checked lock on the section, so concurrent first reads instantiate
                    // the providers only once.
                    lock (this)
                    {
                        if (_schemaValidatorProviders == null)
                        {
                            var providers = new SchemaValidatorProviderCollection();
                            // ProvidersHelper creates each configured type, requires it to derive
                            // from SchemaValidatorProvider, and calls its Initialize with the
                            // entry's name and attributes.
                            ProvidersHelper.InstantiateProviders(Providers, providers, typeof(SchemaValidatorProvider));
                            // Assigned only after the collection is filled, so the outer null test
                            // holds until the collection is complete.
                            _schemaValidatorProviders = providers;
                        }
                    }
                }
                return _schemaValidatorProviders;
            }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// repesenta a propriedade defaultProvider
        /// </summary>
        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("defaultProvider", DefaultValue = "XmlSchemaValidatorProvider")]
        public String DefaultProvider
        {
            get { return (string)this[_propDefaultProvider]; }
            set { this[_propDefaultProvider] = value; }
        }

        [ConfigurationProperty("enabled", DefaultValue = true)]
        public Boolean Enabled
        {
            get { return (Boolean)(this[_propEnabled]); }
            set { this[_propEnabled] = value; }
        }

        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers
        {
            get { return (ProviderSettingsCollection)this[_propProviders]; }
        }
    }
}
