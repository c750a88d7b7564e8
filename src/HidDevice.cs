/*
 * Pairs a native device handle with a report ID byte.
 */
using System;

namespace LiveUpdateUI
{
    public class HidDevice
    {
        public IntPtr hDevice;
        public byte bReportId;
    }
}
