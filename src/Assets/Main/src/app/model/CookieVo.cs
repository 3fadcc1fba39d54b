/*
 * Serializable list of user ids; the one-argument constructor starts it with just that id, the
 * default one empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.model
{
	[Serializable]
	public class CookieVo
	{
		public List<string> UserIds = new List<string>();

		public CookieVo()
		{
		}

		public CookieVo(string lastUserId)
		{
			UserIds = new List<string>(){lastUserId};
		}
	}
}
