/*
 * Contract for a named command whose InvokeAction runs its CommandAction handlers.
 */
using System;

namespace Utils.CompositUI
{
    public interface ICommand
    {
        String CommandName { get; set; }

        event Action CommandAction;

        void InvokeAction();
    }
}
