using System;
using System.Configuration.Provider;
using System.Collections.Specialized;

namespace Utils.Web.SchemaValidator
{
    /// <summary>
    /// Base for providers that supply named schemas, their fields and per-field validators, and
    /// validate a value for one field of one schema.
    /// </summary>
    public abstract class SchemaValidatorProvider : ProviderBase
    {
        public abstract SchemaNodeCollection GetSchemas();
        public abstract SchemaFieldNodeCollection GetFields(string schemaName);
        public abstract SchemaFieldValidatorNodeCollection GetValidators(string fieldName, string schemaName);
        public abstract string[] Validate(string fieldName, string schemaName, object obj);


        private bool _enabled = true;

        public virtual Boolean Enabled
        {
            get {return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// The base call takes the provider name from the configuration; "enabled" is then read
        /// from the same attribute collection, and a missing or unreadable value leaves it true.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            String value = config["enabled"];
            Boolean enabled = true;
            if (!Boolean.TryParse(value,out enabled))
                enabled = true;
            Enabled = enabled;
        }
    }
}
