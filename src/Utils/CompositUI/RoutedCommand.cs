/*
 * Command whose invocation raises its CommandAction event, and does nothing when no handler is
 * attached.
 */
using System;

namespace Utils.CompositUI
{
    public class RoutedCommand : ICommand
    {
        public string CommandName { get; set; }

        public event Action CommandAction;

        public void InvokeAction()
        {
            if (CommandAction != null)
                CommandAction();
        }
    }
}
