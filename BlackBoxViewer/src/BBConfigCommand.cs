/*
 * Defines two configuration records as fixed byte layouts so they can be marshalled to and from
 * unmanaged memory, with the smaller record embedded as the last field of the larger one.
 */
namespace Lorvotro.BlackBox
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack=1 removes all padding, so each field sits right after the previous one: touch_cal
    /// starts at byte 15 (1+3+1+3+7 single bytes), and the struct spans 98 bytes.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct WBD20_Velteto
    {
        public byte break_voltage;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public byte[] reserv0;
        public byte front_led;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public byte[] reserv1;
        public byte normal_dir;
        public byte event_dir;
        public byte motion_dir;
        public byte reserved;
        public byte screen_save;
        public byte record_channel;
        public byte record_osd;
        /// <summary>
        /// The eight 8-byte longs take 64 bytes inline, bytes 15 to 78.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
        public long[] touch_cal;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public byte[] reserv2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x10)]
        public byte[] user;
    }

    /// <summary>
    /// Moving, adding or resizing any field here shifts the byte offset of every field after it.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct _BBoxConfigWBD20
    {
        public WBD20_KDevice DeviceInfo;
        public uint nDiskFlag;
        public byte nStatus;
        public byte reserved1;
        public byte reserved2;
        public Bitparse1 parseValue1;
        public byte nAudioInputVol;
        public byte nAudioOutputVol;
        public ushort fIspStatus;
        public ushort nScreenStatus;
        public ushort nAbnormal;
        public WBD20_KSystem System;
        /// <summary>
        /// Marshalling inlines each ByValArray as exactly SizeConst elements, five cameras here and
        /// ten HDD entries below.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public WBD20_KCamera[] Camera;
        public WBD20_KSensor Sensor;
        public WBD20_KRecMan RecMan;
        public WBD20_KNetwork Network;
        public WBD20_KDispmode DispChan;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
        public WBD20_KHDDInfo[] HDDInfo;
        public WBD20_Velteto VeltetoInfo;
    }
}
