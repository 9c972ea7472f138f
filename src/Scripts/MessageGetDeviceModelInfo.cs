/*
 * Downloads barcode input settings for each device model and stores them in a dictionary keyed by
 * position in the reply. DeviceModelInfo holds the barcode_input_type parsed from each entry. The
 * public static GetDeviceModelInfo does the parsing and can be called on any reply dictionary that
 * holds a device_model_info array. A non-dictionary entry or a failed entry parse returns false
 * and leaves m_deviceModelInfo unchanged.
 */
using System.Collections.Generic;
using System.Collections;

[JsonSerializableAttribute]
public class DeviceModelInfo
{
	public int barcode_input_type;
}
namespace Network
{
	public class MessageGetDeviceModelInfo : Message
	{
		public Dictionary<long, DeviceModelInfo> m_deviceModelInfo { get; private set; }

		public MessageGetDeviceModelInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetDeviceModelInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			Dictionary<long, DeviceModelInfo> deviceModelInfo;
			if (!GetDeviceModelInfo(data, out deviceModelInfo))
			{
				return false;
			}
			// m_deviceModelInfo is assigned only after every entry parsed.
			m_deviceModelInfo = deviceModelInfo;
			return true;
		}

		public static bool GetDeviceModelInfo(IDictionary data, out Dictionary<long, DeviceModelInfo> deviceModelInfo)
		{
			deviceModelInfo = null;
			// デバイス毎のバーコードのInputタイプ
			List<object> deviceModelInfoSource;
			if (!GetData(data, "device_model_info", out deviceModelInfoSource))
			{
				return false;
			}
			
			// Keys run 0, 1, 2 and on in reply order as long values, e.g. the third entry is key
			// 2.
			long count = 0;
			Dictionary<long, DeviceModelInfo> sourceList = new Dictionary<long, DeviceModelInfo>();
			
			foreach (object _idata in deviceModelInfoSource)
			{
				IDictionary dicData = _idata as IDictionary;
				if (dicData == null)
				{
					return false;
				}

				DeviceModelInfo source;
				if (!JsonHelper.FromJson<DeviceModelInfo>(dicData, out source))
				{
					return false;
				}
				sourceList.Add(count, source);
				count++;
			}

			deviceModelInfo = sourceList;

			return true;
		}
	}
}
