/*
 * Stores service objects keyed by the registration type T and returns them by that same type.
 */
using System;
using System.Collections.Generic;

namespace Utils.CompositUI
{
    public class ServicesManager
    {
        private Dictionary<Type, object> _registeredServices;

        public ServicesManager()
        {
            _registeredServices = new Dictionary<Type, object>();
        }

        public void RegisterService<T>(T service)
            where T : IService
        {
            _registeredServices.Add(typeof(T), service);
        }

        /// <summary>
        /// An unregistered T throws KeyNotFoundException, and unlike RegisterService, T has no
        /// constraint here.
        /// </summary>
        public T QueryService<T>()
        {
            return (T)_registeredServices[typeof(T)];
        }
    }
}
