/*
 * Tests the CompositUI managers. Modules are registered through the static ModulesManager, and
 * commands are invoked by name. Services are found by their exact registered type, and regions
 * raise change events. ModulesManager is shared static state, so the registration test unregisters
 * its module when it ends. CountingModule counts its Initilize calls in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.CompositUI;
using Xunit;

namespace Utils.Tests
{
    public class CountingModule : ModuleBase
    {
        /// <summary>
        /// Static, so the count lasts across tests in the process; only the registration test reads
        /// it.
        /// </summary>
        public static int Initilized;

        public CountingModule(CommandsManager commands, ServicesManager services, RegionManager regions)
            : base(commands, services, regions)
        {
        }

        /// <summary>
        /// Registration calls this once, and the command it adds to the shared Commands manager is
        /// what the test then queries through ModulesManager.CommandManager.
        /// </summary>
        public override void Initilize()
        {
            Initilized++;
            Commands.RegisterCommand(new RoutedCommand { CommandName = "Counting" });
        }
    }

    public class GreetingService : IService
    {
    }

    public class TextView : IView
    {
    }

    public class CompositUITests
    {
        [Fact]
        public void Register_BuildsTheModuleWithTheSharedManagersOnce()
        {
            ModulesManager.Register(typeof(CountingModule));
            Assert.Equal(1, CountingModule.Initilized);
            Assert.Equal("Counting", ModulesManager.CommandManager.QueryCommand<RoutedCommand>().CommandName);

            // A second Register of the same type throws and does not run Initilize again, so the
            // count stays 1.
            Assert.Throws<ArgumentException>(() => ModulesManager.Register(typeof(CountingModule)));
            Assert.Equal(1, CountingModule.Initilized);

            // Unregistering lets a later Register of this type succeed in the same process.
            ModulesManager.Unregister(typeof(CountingModule));
        }

        [Fact]
        public void InvokeCommand_RunsTheHandlersOfTheNamedCommand()
        {
            var commands = new CommandsManager();
            var command = new RoutedCommand { CommandName = "Save" };
            var calls = new List<string>();
            command.CommandAction += () => calls.Add("first");
            command.CommandAction += () => calls.Add("second");
            // The command is registered under the ICommand type, which is the type QueryCommand
            // asks for later.
            commands.RegisterCommand<ICommand>(command);

            commands.InvokeCommand("Save");

            // Handlers run in the order they were subscribed.
            Assert.Equal(new[] { "first", "second" }, calls);
            Assert.Same(command, commands.QueryCommand<ICommand>());
            Assert.Same(command, commands.Cast<object>().Single());
            Assert.Throws<KeyNotFoundException>(() => commands.InvokeCommand("Load"));
        }

        [Fact]
        public void Services_AreFoundByTheirRegisteredType()
        {
            var services = new ServicesManager();
            var service = new GreetingService();
            services.RegisterService(service);
            Assert.Same(service, services.QueryService<GreetingService>());
            // A second instance of an already registered type is refused.
            Assert.Throws<ArgumentException>(() => services.RegisterService(new GreetingService()));
            // The service was registered as GreetingService, so asking for its interface IService
            // finds nothing and throws.
            Assert.Throws<KeyNotFoundException>(() => services.QueryService<IService>());
        }

        [Fact]
        public void Regions_RaiseTheChangeWithRegionAndView()
        {
            var regions = new RegionManager();
            var view = new TextView();
            var seen = new List<RegionChangesEventArgs>();
            regions.RegionChanged += (s, e) => seen.Add(e);

            regions.SetView("Main", view);
            regions.AppendView("Side", view);
            regions.RemoveView("Main", view);

            Assert.Equal(new[] { RegionChange.Set, RegionChange.Append, RegionChange.Remove }, seen.Select(e => e.Change).ToArray());
            Assert.Equal(new[] { "Main", "Side", "Main" }, seen.Select(e => e.RegionName));
            // Each event carries the same view object in Control.
            Assert.All(seen, e => Assert.Same(view, e.Control));
        }
    }
}
