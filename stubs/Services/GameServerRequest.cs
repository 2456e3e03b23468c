// Stand-in for the game's server: the request the game's client (BGClientHandler) sends.
using System;

namespace GameServerStandIn
{
	/// <summary>
	/// One request: the login it is sent for, the command code and its string and int parameters.
	/// Codes are 10GGCCCC: GG the group (00 account, 01 buildings, 02 fields, 03 animals,
	/// 04 production, 05 mine, 06 roadside shop, 07 newspaper, 08 fortune cube, 09 purchases and
	/// storage, 12 orders, 18 crab and lily, 19 visiting neighbours), CCCC the command in it (see
	/// GameServer.Commands).
	/// </summary>
	public class ServerRequest
	{
		public string login;
		public int command;
		public string[] s;
		public int[] i;

		public ServerRequest(string login, int command, string[] s, int[] i)
		{
			this.login = login ?? string.Empty;
			this.command = command;
			this.s = s ?? new string[0];
			this.i = i ?? new int[0];
		}

		/// <summary>The n-th string parameter, empty when not sent.</summary>
		public string S(int n)
		{
			return n < s.Length && s[n] != null ? s[n] : string.Empty;
		}

		/// <summary>The n-th int parameter, 0 when not sent.</summary>
		public int I(int n)
		{
			return n < i.Length ? i[n] : 0;
		}

		public override string ToString()
		{
			return command + " [" + login + "] (" + string.Join(", ", s) + ") (" + string.Join(", ", Array.ConvertAll(i, v => v.ToString())) + ")";
		}
	}
}
