// Stands in for the OpenUDID plugin: the device id is the DEVICE_ID setting.
using System;

public static class OpenUDIDBinding
{
	public static string getIdentifier()
	{
		return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-0001";
	}
}
