/*
 * Event arguments with one flag, ReloadUI, which is fixed at construction because the property has
 * no setter.
 */
using System;

namespace SelvaRa.Objects.Events
{
    public class CrcFailureEventArgs : EventArgs
    {
        public CrcFailureEventArgs(bool reloadUI)
        {
            ReloadUI = reloadUI;
        }

        public bool ReloadUI
        {
            get;
        }
    }
}
