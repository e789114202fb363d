// Stand-in for the Facebook sign-in service: answers with the user that the setting GAME_USER names ("id,name,gender"; unset: a guest) and the friends that GAME_FRIENDS lists ("id,name;id,name").
using System;
using System.Collections;
using System.Collections.Generic;

namespace Facebook
{
	public static class SignIn
	{
		/// <summary>
		/// The signed-in user's id, name and gender, or null for a guest.
		/// </summary>
		public static IDictionary LogIn()
		{
			string user = Environment.GetEnvironmentVariable("GAME_USER");
			if (string.IsNullOrEmpty(user))
			{
				return null;
			}
			string[] parts = user.Split(',');
			return new Dictionary<string, object> { { "id", parts[0] }, { "name", parts.Length > 1 ? parts[1] : parts[0] }, { "gender", parts.Length > 2 ? parts[2] : "0" } };
		}

		/// <summary>
		/// The friends as the graph answers them: "data", a list of objects with "id" and "name".
		/// </summary>
		public static IDictionary Friends()
		{
			List<object> data = new List<object>();
			foreach (string friend in (Environment.GetEnvironmentVariable("GAME_FRIENDS") ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = friend.Split(',');
				data.Add(new Dictionary<string, object> { { "id", parts[0] }, { "name", parts.Length > 1 ? parts[1] : parts[0] } });
			}
			return new Dictionary<string, object> { { "data", data } };
		}
	}
}
