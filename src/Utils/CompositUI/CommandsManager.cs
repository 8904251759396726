/*
 * Stores command objects keyed by the type used at registration, returns them by that type, runs
 * one by its CommandName, and enumerates them. Lookups by type go straight to the dictionary key,
 * while InvokeCommand scans every entry and compares names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils.CompositUI
{
    public class CommandsManager : System.Collections.IEnumerable
    {
        private Dictionary<Type, object> _registeredCommands;

        public CommandsManager()
        {
            _registeredCommands = new Dictionary<Type, object>();
        }

        public void RegisterCommand<T>(T Command)
            where T : ICommand
        {
            // The key is T, not the runtime type: registering as ICommand and then querying
            // RoutedCommand throws KeyNotFoundException, and registering the same T twice throws
            // from Add.
            _registeredCommands.Add(typeof(T), Command);
        }

        public T QueryCommand<T>()
            where T : ICommand
        {
            return (T)_registeredCommands[typeof(T)];
        }

        public void InvokeCommand(string CommandName)
        {
            // Throws if two commands share a name, and KeyNotFoundException if none matches.
            KeyValuePair<Type, object> Cmd = _registeredCommands.SingleOrDefault(t => ((ICommand)t.Value).CommandName == CommandName);
            if (Cmd.Value == null)
                throw new KeyNotFoundException("Command not registered: " + CommandName);
            ((ICommand)Cmd.Value).InvokeAction();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _registeredCommands.Values.GetEnumerator();
        }
    }
}
