/*
 * Keeps the current server config in a Unity component and announces replacements through a
 * strange signal. Awake stores the component in the static Instance, which stays null until then.
 * InitConfig swaps the config without notice. UpdateConfig swaps it and then dispatches
 * SignalServerConfigChanged, so listeners see the new values.
 */
using System;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Newtonsoft.Json;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.model.server
{
	public class ServerModel : MonoBehaviour, IInspectable
	{
		public static ServerModel Instance;

		public ServerConfingVO CurrentServerConfig;

		public Signal SignalServerConfigChanged = new Signal();

		private void Awake()
		{
			Instance = this;
		}
		
		public void InitConfig(string jsonString)
		{
			// The defaults are set first, so an empty string or JSON that throws while parsing
			// leaves the built-in config in place.
			CurrentServerConfig = ServerConfingVO.GetDefaultConfig();
			if (!string.IsNullOrEmpty(jsonString))
			{
				try
				{
					// A successful parse replaces the defaults completely. Keys missing from the
					// JSON take the field initializers, not the GetDefaultConfig values.
					CurrentServerConfig = JsonConvert.DeserializeObject<ServerConfingVO>(jsonString);
				}
				catch (Exception ex)
				{
					AnalyticsWrapper.TrackException("ServerModel InitConfig:" + ex);
				}
			}
		}

		public void UpdateConfig(string jsonString)
		{
			InitConfig(jsonString);
			SignalServerConfigChanged.Dispatch();
		}

	}
}
