/*
 * Fixes the generic relay command to object parameters; the one-argument constructor passes a null
 * can-execute predicate.
 */
using System;

namespace SelvaRa.Library
{
    public class RelayCommand : RelayCommand<object> {
        public RelayCommand(Action<object> execute) : base(execute, null) { }
        public RelayCommand(Action<object> execute, Predicate<object> canExecute) : base(execute, canExecute) { }
    }
}
