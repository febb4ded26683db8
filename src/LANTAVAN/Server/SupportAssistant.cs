/*
 * Records details of the running device and build into the current user's Support object, which is
 * reached through UserAssistant.User on every access. Because of that, the user must already be
 * loaded or generated before Login runs. Login writes the system info first and then the build
 * version. Devices are stored as serialized DeviceInfo strings, and a new entry is added only when
 * its model is not already present.
 */
#region Imports

using System.Collections.Generic;

using UnityEngine;

using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;

#endregion //Imports


namespace LANTAVAN.Server
{
	public static class SupportAssistant
	{
		#region Public properties

		public static Support Support
		{
			get { return UserAssistant.User.Support; }
		}

		#endregion //Public properties


		#region Public methods

		public static void Login(System.Action callback = null)
		{
			RecordSystemInfo();
			RecordVersion();
		}

		public static void Record(System.Action callback = null)
		{
		}

		#endregion //Public methods


		#region Private methods

		private static void RecordVersion()
		{
			Support.Version = Utilities.BuildVersion.Version.extended;
		}

		private static void RecordSystemInfo()
		{
			DeviceInfo currentDevice = new DeviceInfo
			{
				model = SystemInfo.deviceModel,
				cpu = SystemInfo.processorType,
				gpu = SystemInfo.graphicsDeviceName,
				operatingSystem = SystemInfo.operatingSystem
			};

            //in the case that the client was previously saved without the server being reachable, the old method of saving the user would create duplicate server support instances linked with a single client instance as well as duplicate device entries
            List<string> deviceModels = new List<string>();
            // Each stored entry is deserialized only to read its model, so two devices with the
            // same model but a different OS count as one.
            for (int i = 0; i < Support.Devices.Count; i++)
            {
                DeviceInfo oldDevice = FileIO.Deserialize<DeviceInfo>(Support.Devices[i]);
                deviceModels.Add(oldDevice.model);
            }

            if (!deviceModels.Contains(currentDevice.model))
            {
                // Adding a device marks Support as having new changes. The count event reports the
                // new total; for example, the second distinct model fires
                // Device:ConnectedDevice-2.
                Support.Devices.Add(FileIO.SerializeToString(currentDevice));
                UserAssistant.User.Support.NewChanges();
                AnalyticsMediator.FireEvent("Device:ConnectedDevice-" + Support.Devices.Count);
                AnalyticsMediator.FireEvent("Device:OS:" + currentDevice.operatingSystem);
            }
        }
        #endregion //Private methods
    }

    public class DeviceInfo
    {
        public string model;

        public string cpu;

        public string gpu;

        public string operatingSystem;
    }
}
