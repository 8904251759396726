/*
 * Holds one process-wide set of command, service and region managers and creates modules that
 * share them. Register builds the module by reflection, records it by its type, and only then runs
 * its Initilize.
 */
using System;
using System.Collections.Generic;

namespace Utils.CompositUI
{
    public static class ModulesManager
    {
        public static CommandsManager CommandManager { get; private set; }
        public static ServicesManager ServiceManager { get; private set; }
        public static RegionManager RegionManager { get; private set; }

        private static Dictionary<Type, ModuleBase> _modules;

        static ModulesManager()
        {
            _modules = new Dictionary<Type, ModuleBase>();
            CommandManager = new CommandsManager();
            ServiceManager = new ServicesManager();
            RegionManager = new RegionManager();
        }

        public static void Register(Type moduleType)
        {
            ModuleBase module = Activator.CreateInstance(moduleType, new object[] { CommandManager, ServiceManager, RegionManager }) as ModuleBase;
            // A type that is not a ModuleBase is dropped here after construction, without any
            // error.
            if (module == null)
                return;
            _modules.Add(moduleType, module);
            module.Initilize();
        }

        /// <summary>
        /// Only forgets the module; commands and services it registered stay in the shared
        /// managers.
        /// </summary>
        public static void Unregister(Type moduleType)
        {
            if (_modules.ContainsKey(moduleType))
                _modules.Remove(moduleType);
        }
    }
}
