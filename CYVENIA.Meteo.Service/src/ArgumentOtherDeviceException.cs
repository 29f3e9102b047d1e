/*
 * Exception raised when a packet belongs to another device: an ArgumentException that can also
 * carry a numeric device type. The type appears in Message only when it is non-zero. For runtime
 * serialization it is written as a hex string by GetObjectData and parsed back by the private
 * deserialization constructor.
 */
using System;
 
namespace CYVENIA.Meteo.Service
{
	[Serializable]
    public sealed class ArgumentOtherDeviceException : ArgumentException, System.Runtime.Serialization.ISerializable
	{
        /// <summary>
        /// Zero means no type was given; the constructors without a type argument leave it at zero.
        /// </summary>
        private int m_device_type;

		public int DeviceType
		{
			get
			{
				return m_device_type;
			}
		}
		
		public override string Message
		{
			get
			{
				// Example: type 98 appends " (Device Type = 0x62)" and a line break to the base
				// message; X2 pads to at least two hex digits.
				if (m_device_type == 0)
					return base.Message;
					
				System.Text.StringBuilder s = new System.Text.StringBuilder(base.Message);
				s.AppendFormat(" (Device Type = {0}){1}", "0x" + m_device_type.ToString("X2"), Environment.NewLine);
				return s.ToString();
			}
		}
		
		public ArgumentOtherDeviceException() : base("The packet is not appropriate.")
		{}
		public ArgumentOtherDeviceException(string message) : base(message)
		{}
		public ArgumentOtherDeviceException(string message, Exception innerException) : base(message, innerException)
		{}
		public ArgumentOtherDeviceException(string message, int type) : this(message)
		{
			m_device_type = type;
		}
		public ArgumentOtherDeviceException(string message, int type, Exception innerException) : this(message, innerException)
		{
			m_device_type = type;
		}

		/// <summary>
		/// Reverses GetObjectData by parsing the hex text with HexNumber, so both must keep the
		/// same key and format.
		/// </summary>
		private ArgumentOtherDeviceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			m_device_type = int.Parse(info.GetString("DeviceType"), System.Globalization.NumberStyles.HexNumber);
		}
		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("DeviceType", m_device_type.ToString("X2"));
		}
	}
	
}
