/*
 * Base for modules built by ModulesManager.Register, which passes the three shared managers into
 * this constructor and then calls Initilize.
 */
namespace Utils.CompositUI
{
    public abstract class ModuleBase
    {
        private CommandsManager _commandManager;
        private ServicesManager _serviceManager;
        private RegionManager _regionManager;

        /// <summary>
        /// Derived types need a public constructor with these three parameters in this order,
        /// because Register creates them through Activator.
        /// </summary>
        public ModuleBase(CommandsManager commands, ServicesManager services, RegionManager regions)
        {
            _commandManager = commands;
            _serviceManager = services;
            _regionManager = regions;
        }

        public abstract void Initilize();

        public CommandsManager Commands { get { return _commandManager; } }

        public ServicesManager Services { get { return _serviceManager; } }

        public RegionManager Regions { get { return _regionManager; } }
    }
}
