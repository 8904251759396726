/*
 * Restricts a ProviderCollection to SchemaValidatorProvider instances and gives a typed indexer by
 * provider name.
 */
using System;
using System.Configuration.Provider;

namespace Utils.Web.SchemaValidator
{
    public class SchemaValidatorProviderCollection : ProviderCollection
    {
        public override void Add(ProviderBase provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            // Any other ProviderBase is rejected with ArgumentException before it reaches the base
            // collection.
            if (!(provider is SchemaValidatorProvider))
                throw new ArgumentException("provider must be of type SchemaValidator", "provider");
            Add((SchemaValidatorProvider)provider);
        }

        public void Add(SchemaValidatorProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            base.Add(provider);
        }

        public void AddArray(SchemaValidatorProvider[] providerArray)
        {
            if (providerArray == null)
                throw new ArgumentNullException("providerArray");
            foreach (SchemaValidatorProvider provider in providerArray)
            {
                // Checked before each add, so a name repeated inside the array itself also throws,
                // after the earlier entries have already been added.
                if (this[provider.Name] != null)
                {
                    throw new ArgumentException("SchemaValidatorProvider cannot have Multiple Providers With Identical Name", provider.Name);
                }
                Add(provider);
            }
        }

        public new SchemaValidatorProvider this[string name]
        {
            get
            {
                // Returns null for an unknown name, which the duplicate check in AddArray relies
                // on.
                return ((SchemaValidatorProvider)base[name]);
            }
        }
    }
}
