/*
 * Declares a radio with identity, edit flags, channel and frequency settings, and a Scan
 * operation.
 */
using System;

namespace ALRINOR.Zeno.Devices
{
    internal interface IRadio
    {
        Guid ID { get; }

        bool CanDelete { get; set; }

        bool IsReadOnly { get; set; }

        int RadioChannel { get; set; }

        double Frequency { get; set; }

        void Scan();
    }
}
